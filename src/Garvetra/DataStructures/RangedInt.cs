namespace Garvetra.DataStructures
{
	/// <summary>
	/// A range of integers, both ends included.
	/// </summary>
	public class RangedInt
	{
		readonly int _min;
		readonly int _max;

		public RangedInt(int min, int max)
		{
			_min = min;
			_max = max;
		}

		/// <summary>
		/// A value of the range, picked at random.
		/// </summary>
		public int GetValue()
		{
			return UnityEngine.Random.Range(_min, _max + 1);
		}
	}
}
