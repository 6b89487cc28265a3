using System;

namespace Garvetra.Helper
{
	/// <summary>
	/// The axes of a vector, combinable.
	/// </summary>
	[Flags]
	public enum Axis
	{
		X = 1,
		Y = 2,
		Z = 4
	}
}
