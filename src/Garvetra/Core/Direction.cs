using System;

namespace Garvetra.Core
{
	/// <summary>
	/// The four directions of the grid, combinable.
	/// </summary>
	[Flags]
	public enum Direction
	{
		DontCare = 0,
		Top = 1,
		Left = 2,
		Right = 4,
		Bottom = 8
	}
}
