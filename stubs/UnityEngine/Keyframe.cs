// Stands in for the Unity engine: UnityEngine.Keyframe, a value at a time of an AnimationCurve.
namespace UnityEngine
{
	/// <summary>
	/// No tangents, unlike Unity's Keyframe.
	/// </summary>
	public struct Keyframe
	{
		public float time;
		public float value;
	}
}
