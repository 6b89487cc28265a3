namespace Garvetra.Pathfinding.Core
{
	/// <summary>
	/// An edge that can be walked in both directions.
	/// </summary>
	public class UndirectedEdge<E, V> : Edge<E, V>
	{
		public UndirectedEdge(Vertex<V> baseVertex, Vertex<V> targetVertex, int weight)
			: base(baseVertex, targetVertex, weight)
		{
		}
	}
}
