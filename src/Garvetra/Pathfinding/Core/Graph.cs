using System.Collections.Generic;

namespace Garvetra.Pathfinding.Core
{
	/// <summary>
	/// A graph with vertex data of type <typeparamref name="V"/> and edge data of type <typeparamref name="E"/>.
	/// Vertices are found by name, and the edges of a vertex are kept with it.
	/// </summary>
	public abstract class Graph<E, V>
	{
		readonly List<Vertex<V>> _vertices = new List<Vertex<V>>();
		readonly Dictionary<string, Vertex<V>> _verticesByName = new Dictionary<string, Vertex<V>>();
		readonly List<Edge<E, V>> _edges = new List<Edge<E, V>>();
		readonly Dictionary<Vertex<V>, List<Edge<E, V>>> _connectedEdges = new Dictionary<Vertex<V>, List<Edge<E, V>>>();

		public Vertex<V> CreateVertex(V data, string name)
		{
			var vertex = new Vertex<V>(data, name);
			_vertices.Add(vertex);
			_connectedEdges.Add(vertex, new List<Edge<E, V>>());
			if (!_verticesByName.ContainsKey(name))
				_verticesByName.Add(name, vertex);
			return vertex;
		}

		/// <summary>
		/// The first vertex created with that name, or null.
		/// </summary>
		public Vertex<V> FindFirst(string name)
		{
			Vertex<V> vertex;
			return _verticesByName.TryGetValue(name, out vertex) ? vertex : null;
		}

		/// <summary>
		/// Joins two vertices by a new edge.
		/// </summary>
		/// <exception cref="DuplicateEdgeException">The vertices are already joined.</exception>
		public abstract Edge<E, V> AddEdge(Vertex<V> v1, Vertex<V> v2, int weight);

		/// <summary>
		/// Adds the edge to the graph and to the edges of both its vertices.
		/// </summary>
		protected void Connect(Edge<E, V> edge)
		{
			_edges.Add(edge);
			_connectedEdges[edge.BaseVertex].Add(edge);
			_connectedEdges[edge.TargetVertex].Add(edge);
		}

		public bool RemoveEdge(Edge<E, V> edge)
		{
			if (!_edges.Remove(edge))
				return false;
			_connectedEdges[edge.BaseVertex].Remove(edge);
			_connectedEdges[edge.TargetVertex].Remove(edge);
			return true;
		}

		public List<Edge<E, V>> GetEdges()
		{
			return new List<Edge<E, V>>(_edges);
		}

		public List<Vertex<V>> GetVertices()
		{
			return new List<Vertex<V>>(_vertices);
		}

		/// <summary>
		/// A copy of the list of the edges that touch <paramref name="vertex"/>.
		/// </summary>
		public List<Edge<E, V>> GetConnectedEdges(Vertex<V> vertex)
		{
			return new List<Edge<E, V>>(_connectedEdges[vertex]);
		}

		/// <summary>
		/// The vertices joined to <paramref name="vertex"/> by an edge that <paramref name="edgeFilter"/> doesn't block.
		/// </summary>
		public List<Vertex<V>> GetNeighbourVertices(Vertex<V> vertex, FilterEdges<E, V> edgeFilter = null)
		{
			var neighbours = new List<Vertex<V>>();
			foreach (var edge in _connectedEdges[vertex])
			{
				if (edgeFilter == null || !edgeFilter(edge))
					neighbours.Add(Opposite(edge, vertex));
			}
			return neighbours;
		}

		/// <summary>
		/// The vertices at most <paramref name="depth"/> edges away from <paramref name="root"/>, walking only over edges and
		/// into vertices that the filters don't block: the root first, then the nearer before the farther ones.
		/// </summary>
		public List<Vertex<V>> BreadthFirstSearch(Vertex<V> root, int depth, FilterEdges<E, V> edgeFilter, FilterVertex<V> vertexFilter)
		{
			var found = new List<Vertex<V>> { root };
			var distance = new Dictionary<Vertex<V>, int> { { root, 0 } };

			for (int i = 0; i < found.Count; i++)
			{
				var vertex = found[i];
				if (distance[vertex] >= depth)
					continue;

				foreach (var edge in _connectedEdges[vertex])
				{
					var next = Opposite(edge, vertex);
					if (distance.ContainsKey(next) || edgeFilter != null && edgeFilter(edge) || vertexFilter != null && vertexFilter(next))
						continue;
					distance.Add(next, distance[vertex] + 1);
					found.Add(next);
				}
			}
			return found;
		}

		/// <summary>
		/// Finds a cheapest path (by the sum of the edge weights) from <paramref name="start"/> to <paramref name="finish"/>.
		/// Edges heavier than <paramref name="maxWeight"/> and edges or vertices that the filters block are not walked;
		/// the vertex filter applies to the finish, not to the start.
		/// </summary>
		/// <exception cref="PathNotFoundException">No path joins them, or one of them is null.</exception>
		public Path<Vertex<V>> AStar(Vertex<V> start, Vertex<V> finish, int maxWeight, FilterEdges<E, V> edgeFilter, FilterVertex<V> vertexFilter, HeuristicDelegate<E, V> heuristic)
		{
			if (start == null || finish == null)
				throw new PathNotFoundException("Start or finish is missing");

			var cost = new Dictionary<Vertex<V>, int> { { start, 0 } };
			var previous = new Dictionary<Vertex<V>, Vertex<V>>();
			var open = new PriorityQueue<Vertex<V>, int>();
			open.Enqueue(start, heuristic(start, finish, this));

			Vertex<V> vertex;
			int estimate;
			while (open.TryDequeue(out vertex, out estimate))
			{
				if (vertex == finish)
					return BuildPath(previous, finish);
				if (estimate > cost[vertex] + heuristic(vertex, finish, this))
					continue; // outdated entry: the vertex was queued again with a lower cost

				foreach (var edge in _connectedEdges[vertex])
				{
					if (edge.Weight > maxWeight || edgeFilter != null && edgeFilter(edge))
						continue;
					var next = Opposite(edge, vertex);
					int nextCost = cost[vertex] + edge.Weight;
					int knownCost;
					if (cost.TryGetValue(next, out knownCost) && knownCost <= nextCost || vertexFilter != null && vertexFilter(next))
						continue;
					cost[next] = nextCost;
					previous[next] = vertex;
					open.Enqueue(next, nextCost + heuristic(next, finish, this));
				}
			}
			throw new PathNotFoundException("No path from " + start.Name + " to " + finish.Name);
		}

		static Path<Vertex<V>> BuildPath(Dictionary<Vertex<V>, Vertex<V>> previous, Vertex<V> finish)
		{
			var path = new Path<Vertex<V>>();
			for (var vertex = finish; vertex != null; previous.TryGetValue(vertex, out vertex))
				path.Add(vertex);
			path.Reverse();
			return path;
		}

		static Vertex<V> Opposite(Edge<E, V> edge, Vertex<V> vertex)
		{
			return edge.BaseVertex == vertex ? edge.TargetVertex : edge.BaseVertex;
		}

		public void Clear()
		{
			_vertices.Clear();
			_verticesByName.Clear();
			_edges.Clear();
			_connectedEdges.Clear();
		}
	}
}
