using System;
using System.Collections.Generic;

namespace Garvetra.Helper
{
	public static class EnumUtil
	{
		/// <summary>
		/// All declared values of the enumeration, in the order of their values.
		/// </summary>
		public static IEnumerable<T> GetValues<T>() where T : struct, Enum
		{
			return (T[]) Enum.GetValues(typeof (T));
		}

		/// <summary>
		/// The value declared after <paramref name="value"/>; the first one after the last.
		/// </summary>
		public static T Next<T>(this T value) where T : struct, Enum
		{
			var values = (T[]) Enum.GetValues(typeof (T));
			int index = Array.IndexOf(values, value) + 1;
			return values[index % values.Length];
		}

		/// <summary>
		/// A declared value of the enumeration, picked at random.
		/// </summary>
		public static T RandomEnumValue<T>() where T : struct, Enum
		{
			var values = (T[]) Enum.GetValues(typeof (T));
			return values[UnityEngine.Random.Range(0, values.Length)];
		}
	}
}
