namespace Garvetra.Pathfinding.Core
{
	/// <summary>
	/// An edge of a graph between two vertices, carrying data of type <typeparamref name="E"/>.
	/// </summary>
	public abstract class Edge<E, V>
	{
		public readonly Vertex<V> BaseVertex;
		public readonly Vertex<V> TargetVertex;
		public readonly int Weight;
		public E Data { get; set; }

		protected Edge(Vertex<V> baseVertex, Vertex<V> targetVertex, int weight)
		{
			BaseVertex = baseVertex;
			TargetVertex = targetVertex;
			Weight = weight;
		}
	}
}
