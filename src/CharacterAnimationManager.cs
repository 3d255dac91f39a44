using System;
using UnityEngine;

/// <summary>
/// Plays a character's animations by name on its tk2dSpriteAnimator (when it has one) or its
/// Spine SkeletonAnimation, and raises animationComplete_Event when a played non-looping
/// animation ends. Both sit on the "animation_data" child, animation_data_obj.
/// </summary>
public class CharacterAnimationManager : MonoBehaviour
{
	public enum List_animations { Idle, Walk, Attack, CastSkill1, CastSkill2, Dead }

	public tk2dSpriteAnimator animatedSprite;
	public SkeletonAnimation spineAnim;
	public GameObject animation_data_obj;
	internal Vector3 original_animationScale;

	public event EventHandler animationComplete_Event;

	private string currentAnimation;
	private bool _isWaitingComplete;

	private void Awake()
	{
		original_animationScale = animation_data_obj.transform.localScale;
	}

	/// <summary>Idle and Walk loop, the others play once.</summary>
	public void PlayAnimationByName(List_animations anim)
	{
		PlayAnimationByName(anim, anim == List_animations.Idle || anim == List_animations.Walk, 1f);
	}

	public void PlayAnimationByName(List_animations anim, bool loop)
	{
		PlayAnimationByName(anim, loop, 1f);
	}

	/// <summary>speed scales the Spine playback (a speed of 2 plays twice as fast).</summary>
	public void PlayAnimationByName(List_animations anim, bool loop, float speed)
	{
		// A caller may replay as soon as it sees the last animation complete: report it first.
		CheckComplete();
		currentAnimation = anim.ToString();
		_isWaitingComplete = !loop;
		if (animatedSprite) {
			animatedSprite.Play(currentAnimation);
		} else if (spineAnim) {
			spineAnim.timeScale = speed > 0 ? speed : 1f;
			spineAnim.state.SetAnimation(currentAnimation, loop);
		}
	}

	public void StopAnimation()
	{
		_isWaitingComplete = false;
		if (animatedSprite)
			animatedSprite.Stop();
	}

	private void Update()
	{
		CheckComplete();
	}

	private void CheckComplete()
	{
		if (!_isWaitingComplete)
			return;
		bool complete = animatedSprite ? !animatedSprite.IsPlaying(currentAnimation)
			: (spineAnim == null || spineAnim.state.IsComplete());
		if (complete) {
			_isWaitingComplete = false;
			if (animationComplete_Event != null)
				animationComplete_Event(this, EventArgs.Empty);
		}
	}
}
