namespace Garvetra.Pathfinding.Core
{
	/// <summary>
	/// Tells whether an edge is blocked (true) or may be walked (false).
	/// </summary>
	public delegate bool FilterEdges<E, V>(Edge<E, V> edge);
}
