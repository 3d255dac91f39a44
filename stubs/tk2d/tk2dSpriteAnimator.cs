// Stand-in for 2D Toolkit: sprite animation clips and the animator (blank art, game time).
using System.Collections.Generic;
using UnityEngine;

public class tk2dSpriteAnimationFrame
{
	public bool triggerEvent;
	public int eventInt;
}

public class tk2dSpriteAnimationClip
{
	public enum WrapMode { Loop, Once }

	public string name;
	public tk2dSpriteAnimationFrame[] frames;
	public float fps = 30;
	public WrapMode wrapMode = WrapMode.Loop;

	public tk2dSpriteAnimationFrame GetFrame(int frame) { return frames[frame]; }
}

public class tk2dSpriteAnimator : MonoBehaviour
{
	public bool playAutomatically;
	public System.Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip> AnimationCompleted;
	public System.Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip, int> AnimationEventTriggered;

	public tk2dSpriteAnimationClip CurrentClip { get; private set; }
	public bool Playing { get; private set; }
	float clipTime;
	int lastFrame;
	Dictionary<string, tk2dSpriteAnimationClip> madeClips = new Dictionary<string, tk2dSpriteAnimationClip>();

	public tk2dBaseSprite Sprite { get { return GetComponent<tk2dBaseSprite>(); } }

	public tk2dSpriteAnimationClip DefaultClip
	{
		get { return GetClip("Default"); }
	}

	// A clip is made with a plain length: 6 frames at 12 fps; Idle/Walk loop,
	// others play once with event frames 2 and 4 (eventInt 1).
	tk2dSpriteAnimationClip GetClip(string name)
	{
		tk2dSpriteAnimationClip clip;
		if (madeClips.TryGetValue(name, out clip)) return clip;
		bool loop = name == "Idle" || name == "Walk" || name == "idle" || name == "walk";
		clip = new tk2dSpriteAnimationClip { name = name, fps = 12, frames = new tk2dSpriteAnimationFrame[6],
			wrapMode = loop ? tk2dSpriteAnimationClip.WrapMode.Loop : tk2dSpriteAnimationClip.WrapMode.Once };
		for (int i = 0; i < 6; i++)
			clip.frames[i] = new tk2dSpriteAnimationFrame { triggerEvent = !loop && (i == 2 || i == 4), eventInt = !loop && (i == 2 || i == 4) ? 1 : 0 };
		madeClips[name] = clip;
		return clip;
	}

	void Start()
	{
		if (playAutomatically) Play(DefaultClip);
	}

	public void Play() { Play(CurrentClip ?? DefaultClip); }

	public void Play(string name) { Play(GetClip(name)); }

	public void Play(tk2dSpriteAnimationClip clip)
	{
		CurrentClip = clip;
		Playing = true;
		clipTime = 0;
		lastFrame = -1;
		Advance(0);
	}

	public void Stop() { Playing = false; }

	public bool IsPlaying(string name) { return Playing && CurrentClip != null && CurrentClip.name == name; }

	void Update()
	{
		if (Playing) Advance(Time.deltaTime * CurrentClip.fps);
	}

	// Moves the clip on by some frames, sets the sprite of each frame reached and raises its event;
	// a clip that plays once stops on its last frame and raises AnimationCompleted.
	void Advance(float frames)
	{
		tk2dSpriteAnimationClip clip = CurrentClip;
		int count = clip.frames.Length;
		bool once = clip.wrapMode != tk2dSpriteAnimationClip.WrapMode.Loop;
		clipTime += frames;
		int frame = once ? Mathf.Min((int)clipTime, count - 1) : (int)clipTime;
		for (int f = lastFrame + 1; f <= frame; f++) {
			lastFrame = f;
			tk2dSpriteAnimationFrame data = clip.frames[f % count];
			if (data.triggerEvent && AnimationEventTriggered != null) AnimationEventTriggered(this, clip, f % count);
			if (CurrentClip != clip || !Playing) return;
		}
		if (!once && lastFrame >= count) { clipTime -= count; lastFrame -= count; }
		if (once && clipTime >= count) {
			Playing = false;
			if (AnimationCompleted != null) AnimationCompleted(this, clip);
		}
	}
}
