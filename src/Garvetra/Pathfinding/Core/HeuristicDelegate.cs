namespace Garvetra.Pathfinding.Core
{
	/// <summary>
	/// Estimates the cost of the cheapest path from <paramref name="start"/> to <paramref name="finish"/>; for A* to
	/// find a cheapest path, the estimate must never exceed the real cost.
	/// </summary>
	public delegate int HeuristicDelegate<E, V>(Vertex<V> start, Vertex<V> finish, Graph<E, V> graph);
}
