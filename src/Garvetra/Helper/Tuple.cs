using System.Collections.Generic;

namespace Garvetra.Helper
{
	/// <summary>
	/// A pair of values, equal to another pair with equal items (usable as a dictionary key).
	/// </summary>
	public class Tuple<T1, T2>
	{
		public readonly T1 Item1;
		public readonly T2 Item2;

		public Tuple(T1 item1, T2 item2)
		{
			Item1 = item1;
			Item2 = item2;
		}

		public override bool Equals(object obj)
		{
			var other = obj as Tuple<T1, T2>;
			return other != null
				&& EqualityComparer<T1>.Default.Equals(Item1, other.Item1)
				&& EqualityComparer<T2>.Default.Equals(Item2, other.Item2);
		}

		public override int GetHashCode()
		{
			return EqualityComparer<T1>.Default.GetHashCode(Item1) * 397 ^ EqualityComparer<T2>.Default.GetHashCode(Item2);
		}
	}
}
