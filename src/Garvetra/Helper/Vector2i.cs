/*
 * An integer pair with value equality: == compares both components, and Equals and GetHashCode
 * follow it, so equal vectors act as the same dictionary key.
 */
using System;

namespace Garvetra.Helper
{
	/// <summary>
	/// A two-dimensional integer vector, e.g. a field position on the level grid.
	/// </summary>
	[Serializable]
	public struct Vector2i : IEquatable<Vector2i>
	{
		public int X;
		public int Y;

		public Vector2i(int x, int y)
		{
			X = x;
			Y = y;
		}

		public static Vector2i operator +(Vector2i a, Vector2i b)
		{
			return new Vector2i(a.X + b.X, a.Y + b.Y);
		}

		/// <summary>
		/// Adds the scalar to both components, e.g. 2 + (3,4) gives (5,6).
		/// </summary>
		public static Vector2i operator +(int scalar, Vector2i v)
		{
			return new Vector2i(scalar + v.X, scalar + v.Y);
		}

		public static Vector2i operator -(Vector2i a, Vector2i b)
		{
			return new Vector2i(a.X - b.X, a.Y - b.Y);
		}

		public static bool operator ==(Vector2i a, Vector2i b)
		{
			return a.X == b.X && a.Y == b.Y;
		}

		public static bool operator !=(Vector2i a, Vector2i b)
		{
			return !(a == b);
		}

		public bool Equals(Vector2i other)
		{
			return this == other;
		}

		public override bool Equals(object obj)
		{
			// Null or any other boxed type gives false.
			return obj is Vector2i && this == (Vector2i) obj;
		}

		public override int GetHashCode()
		{
			// Computed as (X * 397) ^ Y, e.g. (1,2) gives 397 ^ 2 = 399.
			return X * 397 ^ Y;
		}

		public override string ToString()
		{
			return X + "," + Y;
		}
	}
}
