namespace Garvetra.Pathfinding.Core
{
	/// <summary>
	/// A graph whose edges can be walked in both directions.
	/// </summary>
	public class UndirectedGraph<E, V> : Graph<E, V>
	{
		public override Edge<E, V> AddEdge(Vertex<V> v1, Vertex<V> v2, int weight)
		{
			if (FindEdge(v1, v2) != null)
				throw new DuplicateEdgeException("Vertices " + v1.Name + " and " + v2.Name + " are already joined");
			var edge = new UndirectedEdge<E, V>(v1, v2, weight);
			Connect(edge);
			return edge;
		}

		/// <summary>
		/// The edge joining the two vertices in either orientation, or null.
		/// </summary>
		public Edge<E, V> FindEdge(Vertex<V> v1, Vertex<V> v2)
		{
			foreach (var edge in GetConnectedEdges(v1))
			{
				if (edge.BaseVertex == v2 || edge.TargetVertex == v2)
					return edge;
			}
			return null;
		}
	}
}
