using System.Linq;
using UnityEngine;
using Selnotor.Ghostcontrol.Management;
using Garvetra.Helper;
using Garvetra.Pathfinding.Core;

namespace Selnotor.Ghostcontrol.GameMechanics
{
	/// <summary>
	/// An animal that roams the level during the ghost turn, a cut-down ghost
	/// </summary>
	public abstract class BasicAnimal
	{
		#region Properties

		/// <summary>
		/// Gameobject that can be instantiated
		/// </summary>
		public GameObject GameObject;

		/// <summary>
		/// Field the animal is standing on
		/// </summary>
		public Vector2i FieldPosition;

		/// <summary>
		/// Profile gives him his stats
		/// </summary>
		public AnimalProfile Profile;

		#endregion

		#region Methods
		protected BasicAnimal() { }

		/// <summary>
		/// Main action function, called once for every action point
		/// </summary>
		public abstract void Act();

		/// <summary>
		/// Get ready for the battle
		/// </summary>
		public virtual void Prepare()
		{
			// Back-link the profile uses to update FieldPosition while walking.
			Profile.animal = this;
			Profile.targetHunterIndex = -1;
		}

		/// <summary>
		/// Walks to a random field in reach
		/// </summary>
		protected void Wander()
		{
			// The action point is spent even when no move happens.
			Profile.ConsumeAP();
			Vertex<VertexData> currentNode;
			if (GameManager.Pathfinding.FieldPositionToVertex(FieldPosition, out currentNode))
			{
				var edgeFilter = new FilterEdges<EdgeData, VertexData>(PathFindingFilter.EdgeFilterBlockAll);
				var vertexFilter = new FilterVertex<VertexData>(PathFindingFilter.VertexFilterBlockAll);
				// Fields within CurrentMPs steps, excluding the current one, so any pick means
				// movement.
				var fields = GameManager.Pathfinding.Graph.BreadthFirstSearch(currentNode, Profile.CurrentMPs, edgeFilter, vertexFilter)
					.Where(v => v != currentNode).ToList();
				if (fields.Count > 0 && Profile.MoveToField(FieldPosition, fields[Random.Range(0, fields.Count)].data.GridPosition, edgeFilter, vertexFilter))
				{
					return;
				}
			}
			// No field or no path ends the turn here; a successful move ends it at its last node.
			GameManager.RemoveState(GameManager.GameState.NPCActive);
		}

		/// <summary>
		/// Walks towards the hunter he follows and stops next to him
		/// </summary>
		protected void Follow()
		{
			Profile.ConsumeAP();
			var edgeFilter = new FilterEdges<EdgeData, VertexData>(PathFindingFilter.EdgeFilterBlockAll);
			var vertexFilter = new FilterVertex<VertexData>(PathFindingFilter.VertexFilterBlockAllButHunter);
			// The animal stops next to the hunter; the vertex filter allows the hunter's field as
			// the path end.
			if (!Profile.MoveToField(FieldPosition, Profile.targetPosition, edgeFilter, vertexFilter, true))
			{
				GameManager.RemoveState(GameManager.GameState.NPCActive);
			}
		}
		#endregion
	}
}
