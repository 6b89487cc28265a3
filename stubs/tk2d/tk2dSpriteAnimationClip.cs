// Stands in for 2D Toolkit's tk2dSpriteAnimationClip: a named clip of frames played at a frame rate, once or in a loop.
[System.Serializable]
public class tk2dSpriteAnimationClip
{
	public enum WrapMode
	{
		Loop,
		Once,
	}

	public string name;
	public int frameCount = 15;
	public float fps = 30f;
	public WrapMode wrapMode = WrapMode.Once;

	/// <summary>Seconds a clip played once lasts.</summary>
	public float Duration
	{
		get { return fps > 0f ? frameCount / fps : 0f; }
	}
}
