// Stands in for the Unity engine: UnityEngine.Random, seedable.
namespace UnityEngine
{
	public static class Random
	{
		static System.Random generator = new System.Random();
		static int _seed;

		public static int seed
		{
			get { return _seed; }
			set
			{
				_seed = value;
				generator = new System.Random(value);
			}
		}

		// In [0, 1], both ends included.
		public static float value
		{
			get { return (float)(generator.Next(0x1000001) / (double)0x1000000); }
		}

		// The top is excluded; an empty range gives min.
		public static int Range(int min, int max)
		{
			return max <= min ? min : generator.Next(min, max);
		}

		public static float Range(float min, float max)
		{
			return min + (max - min) * value;
		}
	}
}
