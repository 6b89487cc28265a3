// Stands in for 2D Toolkit's tk2dSpriteAnimator: plays clips by name and calls AnimationCompleted when a clip that plays once has run its length.
using System;
using UnityEngine;

public class tk2dSpriteAnimator : MonoBehaviour
{
	[SerializeField] tk2dSpriteAnimation library;
	[SerializeField] tk2dSpriteAnimationClip currentClip;

	bool playing;
	float clipTime;

	/// <summary>Called when a clip that plays once ends.</summary>
	public Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip> AnimationCompleted;

	public tk2dSpriteAnimation Library
	{
		get { return library; }
		set { library = value; }
	}

	public tk2dSpriteAnimationClip CurrentClip
	{
		get { return currentClip; }
		set { currentClip = value; }
	}

	/// <summary>Plays the clip of that name: the library's clip, or a short clip played once when the library has none of that name.</summary>
	public void Play(string name)
	{
		tk2dSpriteAnimationClip clip = library != null ? library.GetClipByName(name) : null;
		Play(clip ?? new tk2dSpriteAnimationClip { name = name });
	}

	public void Play(tk2dSpriteAnimationClip clip)
	{
		currentClip = clip;
		clipTime = 0f;
		playing = clip != null;
	}

	/// <summary>Plays the current clip again, or else the library's first clip.</summary>
	public void Play()
	{
		if (currentClip == null && library != null && library.clips.Length > 0) currentClip = library.clips[0];
		Play(currentClip);
	}

	public void Stop()
	{
		playing = false;
	}

	void Update()
	{
		if (!playing || currentClip.wrapMode == tk2dSpriteAnimationClip.WrapMode.Loop) return;
		clipTime += Time.deltaTime;
		if (clipTime < currentClip.Duration) return;
		playing = false;
		if (AnimationCompleted != null) AnimationCompleted(this, currentClip);
	}
}
