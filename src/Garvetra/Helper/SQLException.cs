/*
 * Plain Exception subclass with a parameterless constructor and one taking a message.
 */
using System;

namespace Garvetra.Helper
{
	public class SQLException : Exception
	{
		public SQLException()
		{
		}

		public SQLException(string message) : base(message)
		{
		}
	}
}
