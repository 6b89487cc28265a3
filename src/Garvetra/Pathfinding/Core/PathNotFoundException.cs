using System;

namespace Garvetra.Pathfinding.Core
{
	/// <summary>
	/// Thrown when no path joins the start and the finish.
	/// </summary>
	public class PathNotFoundException : Exception
	{
		public PathNotFoundException(string message)
			: base(message)
		{
		}
	}
}
