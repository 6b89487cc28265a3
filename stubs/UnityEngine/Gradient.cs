// Stands in for the Unity engine: UnityEngine.Gradient, colours blended linearly between keys.
using System;

namespace UnityEngine
{
	[Serializable]
	public class Gradient
	{
		public GradientColorKey[] colorKeys = { new GradientColorKey(Color.white, 0f), new GradientColorKey(Color.white, 1f) };

		public Color Evaluate(float time)
		{
			GradientColorKey[] keys = colorKeys;
			if (time <= keys[0].time)
				return keys[0].color;
			for (int i = 1; i < keys.Length; i++)
			{
				// Alpha is blended from the colour keys; Unity takes it from separate alpha keys.
				if (time <= keys[i].time)
					return Color.Lerp(keys[i - 1].color, keys[i].color, (time - keys[i - 1].time) / (keys[i].time - keys[i - 1].time));
			}
			return keys[keys.Length - 1].color;
		}
	}
}
