namespace Garvetra.Core
{
	public static class DirectionHelper
	{
		/// <summary>
		/// Whether <paramref name="a"/> and <paramref name="b"/> point in opposite directions (Top and Bottom, Left and Right).
		/// </summary>
		public static bool IsOpposite(Direction a, Direction b)
		{
			switch (a)
			{
				case Direction.Top:
					return b == Direction.Bottom;
				case Direction.Bottom:
					return b == Direction.Top;
				case Direction.Left:
					return b == Direction.Right;
				case Direction.Right:
					return b == Direction.Left;
				default:
					return false;
			}
		}
	}
}
