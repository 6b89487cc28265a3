using UnityEngine;

namespace Garvetra.Core
{
	/// <summary>
	/// An integer kept between a minimum and a changeable maximum.
	/// </summary>
	public class LimitedInt
	{
		public readonly int Min;
		public int Max;
		int _value;

		public LimitedInt(int min, int max, int value)
		{
			Min = min;
			Max = max;
			Value = value;
		}

		/// <summary>
		/// The value; setting it clamps it to [Min, Max]. Lowering Max leaves the value as it is.
		/// </summary>
		public int Value
		{
			get { return _value; }
			set { _value = Mathf.Clamp(value, Min, Max); }
		}
	}
}
