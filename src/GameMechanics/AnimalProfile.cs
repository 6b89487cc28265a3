using UnityEngine;
using Selnotor.Ghostcontrol.Management;
using Garvetra.Helper;
using Garvetra.Pathfinding.Core;

namespace Selnotor.Ghostcontrol.GameMechanics
{
	/// <summary>
	/// Stats and movement of an animal, the cut-down counterpart of the GhostProfile
	/// </summary>
	public class AnimalProfile : MonoBehaviour
	{
		#region Properties

		public AnimalType animalType;
		public int _movementPoints = 3;
		public float MovementSpeed = 0.3f;

		public int CurrentAPs;
		public int CurrentMPs;
		public bool IsSighted;

		/// <summary>
		/// Hunter the animal follows (-1: none) and where it has last been seen
		/// </summary>
		public int targetHunterIndex = -1;
		public Vector2i targetPosition;

		public BasicAnimal animal;

		private Path<Vertex<VertexData>> _path;
		private int _currentNodeIndex;

		#endregion

		#region Methods

		public void RefreshAP()
		{
			// Animals get exactly one action point per round.
			CurrentAPs = 1;
		}

		public void RefreshMP()
		{
			CurrentMPs = _movementPoints;
		}

		public bool CanConsumeAP()
		{
			return CurrentAPs > 0;
		}

		public void ConsumeAP()
		{
			// Never goes below zero.
			if (CurrentAPs > 0)
				CurrentAPs--;
		}

		public void ResetRound()
		{
			RefreshAP();
			RefreshMP();
		}

		/// <summary>
		/// Walks as far as his movement points reach on the way to the target
		/// </summary>
		/// <returns>false if there is no way</returns>
		public bool MoveToField(Vector2i start, Vector2i target, FilterEdges<EdgeData, VertexData> edgeFilter,
		                        FilterVertex<VertexData> vertexFilter, bool stopBeforeTarget = false)
		{
			// The path includes the start node; walking is capped to CurrentMPs steps.
			Vertex<VertexData> v1;
			Vertex<VertexData> v2;
			if (!GameManager.Pathfinding.FieldPositionToVertex(start, out v1) || !GameManager.Pathfinding.FieldPositionToVertex(target, out v2))
				return false;

			try
			{
				_path = GameManager.Pathfinding.Graph.AStar(v1, v2, 99, edgeFilter, vertexFilter, GameManager.Pathfinding.ManhattanHeuristic);
			}
			catch (PathNotFoundException)
			{
				return false;
			}

			// Drops the target node so the animal ends next to an occupied field.
			if (stopBeforeTarget)
				_path.RemoveAt(_path.Count - 1);
			// Keeps CurrentMPs + 1 nodes, e.g. 3 MPs keep the start plus 3 steps.
			while (_path.Count > CurrentMPs + 1)
				_path.RemoveAt(_path.Count - 1);
			// Fewer than two nodes means no step can be taken.
			if (_path.Count < 2)
				return false;

			_currentNodeIndex = 0;
			// The first call places the animal on the start node and starts the tween to node 1.
			OnNodeFinished();
			return true;
		}

		void OnNodeFinished()
		{
			animal.FieldPosition = _path[_currentNodeIndex].data.GridPosition;
			_currentNodeIndex++;
			if (_currentNodeIndex >= _path.Count)
			{
				// The last node reached ends the NPC turn.
				GameManager.RemoveState(GameManager.GameState.NPCActive);
				return;
			}

			CurrentMPs--;
			// iTween calls OnNodeFinished by name when each tween completes, so renaming the
			// method breaks the chain.
			iTween.MoveTo(gameObject, iTween.Hash("position", GameManager.Pathfinding.FieldToPosition(_path[_currentNodeIndex].data.GridPosition),
			                                      "time", MovementSpeed, "oncomplete", "OnNodeFinished", "easetype", iTween.EaseType.linear));
		}

		#endregion
	}
}
