/*
 * Predicates over the pathfinding graph's vertex and edge data. Each one returns true when the
 * vertex or edge is to be blocked. The variants differ only in which recorded marks they honour:
 * ghost IDs, hunter indices, decoration, closed doors or walls. The vertex variants that let some
 * ghosts pass look the ghost up by ID in the battle manager's ghost list.
 */
using System.Linq;
using Selnotor.Ghostcontrol.Entities;
using Selnotor.Ghostcontrol.Management;
using Garvetra.Pathfinding.Core;
using UnityEngine;

namespace Selnotor.Ghostcontrol.GameMechanics
{
    public static class PathFindingFilter
    {
        /// <summary>
        /// Blocks a vertex that holds any ghost ID, hunter index or decoration mark.
        /// </summary>
        public static bool VertexFilterBlockAll(Vertex<VertexData> vertex)
        {
            if (vertex.data.BlockedByEntity.Any())
                return true;

            if (vertex.data.BlockedByHunter.Any())
                return true;

            if (vertex.data.BlockedByDecoration.Any())
                return true;

            return false;
        }

        /// <summary>
        /// Like VertexFilterBlockAll, but a ghost mark blocks only when the ghost with the first
        /// enumerated ID is sighted; an ID missing from the battle manager's list does not block.
        /// </summary>
        public static bool VertexFilterBlockAllButIgnoreNotSighted(Vertex<VertexData> vertex)
        {
            if (vertex.data.BlockedByEntity.Any())
            {
                // A field is expected to hold at most one entity; more than one is logged, and
                // only the first ID is checked.
                if (vertex.data.BlockedByEntity.Count > 1)
                    Debug.Log("mehr als eine entität auf einem feld! Fehler!");

                int block = vertex.data.BlockedByEntity.First();
                var ghost = GameManager.BattleManager.Ghosts.Where(g => g.ID == block).ToList();

                foreach (BasicGhost g in ghost)
                {
                    if (g.Profile.IsSighted)
                        return true;
                }
            }

            if (vertex.data.BlockedByHunter.Any())
                return true;

            if (vertex.data.BlockedByDecoration.Any())
                return true;

            return false;
        }

        /// <summary>
        /// Ignores ghost marks entirely; hunters and decoration still block.
        /// </summary>
        public static bool VertexFilterBlockAllButIgnoreGhosts(Vertex<VertexData> vertex)
        {
            if (vertex.data.BlockedByHunter.Any())
                return true;

            if (vertex.data.BlockedByDecoration.Any())
                return true;

            return false;
        }

        /// <summary>
        /// Ghosts other than TeaRex and TeaRexling block. Single throws InvalidOperationException
        /// when more than one ghost ID is on the field.
        /// </summary>
        public static bool VertexFilterBlockAllButIgnoreTrex(Vertex<VertexData> vertex)
        {
            if (vertex.data.BlockedByEntity.Any())
            {
                int block = vertex.data.BlockedByEntity.Single();
                var ghost = GameManager.BattleManager.Ghosts.Where(g => g.ID == block).ToList();

                foreach (BasicGhost g in ghost)
                {
                    if (g.Profile.ghostType != GhostType.TeaRex && g.Profile.ghostType != GhostType.TeaRexling)
                        return true;
                }
            }

            if (vertex.data.BlockedByHunter.Any())
                return true;

            if (vertex.data.BlockedByDecoration.Any())
                return true;

            return false;
        }

        /// <summary>
        /// Hunter marks are ignored; any ghost ID or decoration blocks.
        /// </summary>
        public static bool VertexFilterBlockAllButHunter(Vertex<VertexData> vertex)
        {
            if (vertex.data.BlockedByEntity.Count > 0)
                return true;

            if (vertex.data.BlockedByDecoration.Any())
                return true;

            return false;
        }

        /// <summary>
        /// Only decoration blocks; ghosts and hunters can be passed.
        /// </summary>
        public static bool VertexFilterBlockDecoration(Vertex<VertexData> vertex)
        {
            if (vertex.data.BlockedByDecoration.Any())
                return true;

            return false;
        }

        public static bool VertexFilterBlockNothing(Vertex<VertexData> vertex)
        {
            return false;
        }

        /// <summary>
        /// Blocks only fields held by a hunter other than the current one; the current hunter's
        /// field and fields with ghosts or decoration stay open.
        /// </summary>
        public static bool VertexFilterAttackByHunter(Vertex<VertexData> vertex)
        {
            if (vertex.data.BlockedByHunter.Any(i => i != GameManager.BattleManager.CurrentHunter.Index))
                return true;

            return false;
        }

        /// <summary>
        /// Blocks an edge that has a closed door, any wall or any decoration; open doors pass.
        /// </summary>
        public static bool EdgeFilterBlockAll(Edge<EdgeData, VertexData> edge)
        {
            if (edge.Data.AffectedDoors.Any(d => d.Open == false))
                return true;

            if (edge.Data.ConnectedWalls.Count > 0)
                return true;

            if (edge.Data.BlockedByDecoration.Any())
                return true;

            return false;
        }

        public static bool EdgeFilterBlockNothing(Edge<EdgeData, VertexData> edge)
        {
            return false;
        }

        /// <summary>
        /// Same as EdgeFilterBlockAll, but without the decoration check.
        /// </summary>
        public static bool EdgeFilterBlockWallsAndDoors(Edge<EdgeData, VertexData> edge)
        {
            if (edge.Data.AffectedDoors.Any(d => d.Open == false))
                return true;

            if (edge.Data.ConnectedWalls.Count > 0)
                return true;

            return false;
        }

        /// <summary>
        /// Walls and decoration block; doors are ignored, whether open or closed.
        /// </summary>
        public static bool EdgeFilterBlockWallsAndDecoration(Edge<EdgeData, VertexData> edge)
        {
            if (edge.Data.ConnectedWalls.Count > 0)
                return true;

            if (edge.Data.BlockedByDecoration.Any())
                return true;

            return false;

        }

        /// <summary>
        /// Only walls block.
        /// </summary>
        public static bool EdgeFilterBlockWalls(Edge<EdgeData, VertexData> edge)
        {
            if (edge.Data.ConnectedWalls.Count > 0)
                return true;

            return false;
        }
    }
}
