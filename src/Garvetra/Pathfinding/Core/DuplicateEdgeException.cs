using System;

namespace Garvetra.Pathfinding.Core
{
	/// <summary>
	/// Thrown when two vertices that are already joined get another edge.
	/// </summary>
	public class DuplicateEdgeException : Exception
	{
		public DuplicateEdgeException(string message)
			: base(message)
		{
		}
	}
}
