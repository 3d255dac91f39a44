// Stand-in for the Spine runtime: skeleton animations by name, each a plain 1 s long, on game time.
using UnityEngine;

namespace Spine
{
	public class Animation
	{
		public string Name { get; private set; }
		public float Duration { get; private set; }

		public Animation(string name, float duration) { Name = name; Duration = duration; }
	}

	public class AnimationState
	{
		public Animation Animation { get; private set; }
		public float Time { get; set; }
		public bool Loop { get; set; }

		public void SetAnimation(string animationName, bool loop)
		{
			Animation = new Animation(animationName, 1f);
			Loop = loop;
			Time = 0;
		}

		public void ClearAnimation() { Animation = null; }

		public void Update(float delta) { Time += delta; }

		public bool IsComplete() { return Animation == null || Time >= Animation.Duration; }
	}
}

public class SkeletonAnimation : MonoBehaviour
{
	public string animationName;
	public bool loop;
	public float timeScale = 1;
	public Spine.AnimationState state;
	string appliedName;

	// Sets the animation at once with the current loop flag.
	public string AnimationName
	{
		get { return state.Animation == null ? null : state.Animation.Name; }
		set { animationName = appliedName = value; if (string.IsNullOrEmpty(value)) state.ClearAnimation(); else state.SetAnimation(value, loop); }
	}

	void Awake() { Initialize(); }

	// Back to the start: a fresh state; animationName is applied again.
	public void Initialize()
	{
		state = new Spine.AnimationState();
		appliedName = null;
	}

	void Update()
	{
		if (animationName != appliedName) AnimationName = animationName;
		state.Update(Time.deltaTime * timeScale);
	}
}
