using UnityEngine;

namespace Garvetra.Helper
{
	public static class Math
	{
		/// <summary>
		/// Rounds <paramref name="value"/> down (towards minus infinity) to a multiple of <paramref name="multiple"/>.
		/// </summary>
		public static float FloorToMultiple(float value, float multiple)
		{
			return Mathf.Floor(value / multiple) * multiple;
		}

		/// <summary>
		/// Rounds <paramref name="value"/> to the nearest multiple of <paramref name="multiple"/>.
		/// </summary>
		public static float RoundToMultiple(this float value, float multiple)
		{
			return Mathf.Round(value / multiple) * multiple;
		}

		/// <summary>
		/// Cuts the fractional part off the components named by <paramref name="axes"/>.
		/// </summary>
		public static Vector3 TruncVector(Vector3 vector, Axis axes)
		{
			if ((axes & Axis.X) != 0)
				vector.x = (int) vector.x;
			if ((axes & Axis.Y) != 0)
				vector.y = (int) vector.y;
			if ((axes & Axis.Z) != 0)
				vector.z = (int) vector.z;
			return vector;
		}
	}
}
