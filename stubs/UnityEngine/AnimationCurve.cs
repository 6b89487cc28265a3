// Stands in for the Unity engine: UnityEngine.AnimationCurve, values interpolated linearly between keys.
using System;

namespace UnityEngine
{
	[Serializable]
	public sealed class AnimationCurve
	{
		public Keyframe[] keys;

		public AnimationCurve()
		{
			keys = new Keyframe[0];
		}

		public float Evaluate(float time)
		{
			if (keys.Length == 0)
				return 0f;
			if (time <= keys[0].time)
				return keys[0].value;
			for (int i = 1; i < keys.Length; i++)
			{
				// Draws a straight line between keys, whereas Unity interpolates along the keys'
				// tangents.
				if (time <= keys[i].time)
					return Mathf.Lerp(keys[i - 1].value, keys[i].value, (time - keys[i - 1].time) / (keys[i].time - keys[i - 1].time));
			}
			return keys[keys.Length - 1].value;
		}
	}
}
