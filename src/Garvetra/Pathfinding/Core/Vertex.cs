namespace Garvetra.Pathfinding.Core
{
	/// <summary>
	/// A vertex of a graph, carrying data of type <typeparamref name="T"/>.
	/// </summary>
	public class Vertex<T>
	{
		public T data;

		/// <summary>
		/// A free number for the user of the graph.
		/// </summary>
		public int Tag;

		public readonly string Name;

		public Vertex(T data, string name)
		{
			this.data = data;
			Name = name;
		}
	}
}
