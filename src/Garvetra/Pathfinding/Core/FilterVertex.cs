namespace Garvetra.Pathfinding.Core
{
	/// <summary>
	/// Tells whether a vertex is blocked (true) or may be entered (false).
	/// </summary>
	public delegate bool FilterVertex<V>(Vertex<V> vertex);
}
