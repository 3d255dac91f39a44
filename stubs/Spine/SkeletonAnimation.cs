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

		public void SetAnimation(string animationName, bool loop)
		{
			Animation = new Animation(animationName, 1f);
			Time = 0;
		}

		public void Update(float delta) { Time += delta; }

		public bool IsComplete() { return Animation == null || Time >= Animation.Duration; }
	}
}

public class SkeletonAnimation : MonoBehaviour
{
	public float timeScale = 1;
	public Spine.AnimationState state;

	void Awake() { Initialize(); }

	// Back to the start: a fresh state.
	public void Initialize()
	{
		state = new Spine.AnimationState();
	}

	void Update()
	{
		state.Update(Time.deltaTime * timeScale);
	}
}
