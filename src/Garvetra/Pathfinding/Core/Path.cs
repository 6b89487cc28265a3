using System.Collections.Generic;

namespace Garvetra.Pathfinding.Core
{
	/// <summary>
	/// A path through a graph, from its start to its finish, both included.
	/// </summary>
	public class Path<T> : List<T>
	{
	}
}
