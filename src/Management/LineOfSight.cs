/*
 * Decides whether one grid cell can see another. GetLineOfSight samples the straight segment
 * between the two cells' floor objects with physics raycasts and returns the floor cells it
 * crosses. FillGaps inserts a connecting cell wherever two consecutive cells sit two steps apart.
 * PathIsFree checks that each consecutive pair is joined in the pathfinding graph under the given
 * edge filter. Both HasLineOfSight overloads first derive a maximum cell count from lighting, then
 * run those three in that order; the class holds no state and reads everything from
 * GameManager.Pathfinding and GameManager.Level.
 */
#region

using System.Collections.Generic;
using Selnotor.Ghostcontrol.Entities;
using Selnotor.Ghostcontrol.GameMechanics;
using Selnotor.Ghostcontrol.Management;
using Garvetra.Helper;
using Garvetra.Pathfinding.Core;
using UnityEngine;

#endregion

namespace Selnotor.Ghostcontrol.Management
{
    public class LineOfSight
    {
        /// <summary>
        /// Returns the distinct floor cells hit along the segment, in the order they are first hit;
        /// the grid is indexed row first, so Y selects the row and X the column.
        /// </summary>
        public List<Vector2i> GetLineOfSight(Vector2i from, Vector2i to)
        {
            GameObject startObj = GameManager.Pathfinding.Grid[from.Y][from.X];
            GameObject targetObj = GameManager.Pathfinding.Grid[to.Y][to.X];
            var result = new List<Vector2i>();

            // A missing object at either end yields an empty list, which both HasLineOfSight
            // overloads log and treat as no sight.
            if (startObj == null || targetObj == null)
            {
                Debug.Log("LOS FEHLER!");
                return result;
            }

            Vector3 dir = targetObj.transform.position - startObj.transform.position;
            // With z forced to -10, sample origins move toward negative z in proportion to the
            // fraction, reaching 10 units at the target end, while x and y follow the segment
            // between the two objects.
            dir.z = -10;

            Debug.DrawLine(startObj.transform.position, targetObj.transform.position, Color.magenta);

            // Walks the segment in steps of 0.025 of its length; for example at i = 0.5 the origin
            // is halfway across in x and y and 5 units toward negative z.
            for (float i = 0; i <= 1.0f; i += 0.025f)
            {
                Vector3 pos = dir*i;
                RaycastHit hit;
                // Only colliders on the Floor layer count, and each hit is turned back into a grid
                // cell from the position of the collider's object.
                if (Physics.Raycast(startObj.transform.position + pos, Vector3.forward, out hit, Mathf.Infinity,
                    (1 << LayerMask.NameToLayer("Floor"))))
                {
                    Debug.DrawRay(startObj.transform.position + pos, Vector3.forward*10000f, Color.green, 10);

                    Vector2i currentObj = GameManager.Pathfinding.PositionToField(hit.collider.gameObject.transform.position);
                    // Consecutive samples landing on the same tile add it only once, so the list
                    // keeps first-hit order without repeats.
                    if (!result.Contains(currentObj))
                    {
                        result.Add(currentObj);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Works on the list in place. For each consecutive pair that is not joined in the graph
        /// and lies exactly two steps apart in a straight line, it inserts one cell diagonal to the
        /// first that is a neighbour of both, trying two candidates in a fixed order. The straight
        /// midpoint itself is never tried. Pairs matching no pattern, or with no shared candidate,
        /// are left unchanged and are later rejected by PathIsFree.
        /// </summary>
        public void FillGaps(ref List<Vector2i> path, FilterEdges<EdgeData, VertexData> edgeFilter)
        {
            // path.Count is read on each pass, so inserted cells extend the loop; after an
            // insertion i advances onto the new cell, which is then checked against the old next
            // cell.
            for (int i = 0; i < path.Count - 1; i++)
            {
                // Vertices are looked up by the key "X,Y", so cell (3,4) becomes "3,4".
                Vertex<VertexData> vertex = GameManager.Pathfinding.Graph.FindFirst(path[i].X + "," + path[i].Y);
                Vertex<VertexData> nextVertex = GameManager.Pathfinding.Graph.FindFirst(path[i + 1].X + "," + path[i + 1].Y);
                if (!GameManager.Pathfinding.Graph.GetNeighbourVertices(vertex, edgeFilter).Contains(nextVertex))
                {
                    //left-up gap?
                    if (vertex.data.GridPosition.X == nextVertex.data.GridPosition.X &&
                        vertex.data.GridPosition.Y == nextVertex.data.GridPosition.Y - 2)
                    {
                        // Next cell two rows higher: candidates are (X-1,Y+1) then (X+1,Y+1); from
                        // (3,4) to (3,6) it tries (2,5) before (4,5).
                        Vector2i nLeft = new Vector2i(vertex.data.GridPosition.X - 1, vertex.data.GridPosition.Y + 1);
                        Vector2i nRight = new Vector2i(vertex.data.GridPosition.X + 1, vertex.data.GridPosition.Y + 1);

                        Vertex<VertexData> upLeft = GameManager.Pathfinding.Graph.FindFirst(nLeft.X + "," + nLeft.Y);
                        Vertex<VertexData> upRight = GameManager.Pathfinding.Graph.FindFirst(nRight.X + "," + nRight.Y);
                        if (GameManager.Pathfinding.Graph.GetNeighbourVertices(vertex, edgeFilter).Contains(upLeft) &&
                            GameManager.Pathfinding.Graph.GetNeighbourVertices(nextVertex, edgeFilter).Contains(upLeft))
                        {
                            // Inserting at i + 1 places the new cell between the pair; continue
                            // skips the remaining pattern tests, which are mutually exclusive with
                            // this one.
                            path.Insert(i + 1, vertex.data.GridPosition + new Vector2i(-1, 1));
                            continue;
                        }
                        if (
                            GameManager.Pathfinding.Graph.GetNeighbourVertices(vertex, edgeFilter)
                                .Contains(upRight) &&
                            GameManager.Pathfinding.Graph.GetNeighbourVertices(nextVertex, edgeFilter).Contains(upRight))
                        {
                            path.Insert(i + 1, vertex.data.GridPosition + new Vector2i(1, 1));
                            continue;
                        }
                    }
                    //down-right gap?
                    if (vertex.data.GridPosition.X == nextVertex.data.GridPosition.X &&
                        vertex.data.GridPosition.Y == nextVertex.data.GridPosition.Y + 2)
                    {
                        // Next cell two rows lower: candidates are (X+1,Y-1) then (X-1,Y-1); from
                        // (3,6) to (3,4) it tries (4,5) before (2,5).
                        Vector2i nLeft = new Vector2i(vertex.data.GridPosition.X + 1, vertex.data.GridPosition.Y - 1);
                        Vector2i nRight = new Vector2i(vertex.data.GridPosition.X - 1, vertex.data.GridPosition.Y - 1);

                        Vertex<VertexData> upLeft = GameManager.Pathfinding.Graph.FindFirst(nLeft.X + "," + nLeft.Y);
                        Vertex<VertexData> upRight = GameManager.Pathfinding.Graph.FindFirst(nRight.X + "," + nRight.Y);
                        if (GameManager.Pathfinding.Graph.GetNeighbourVertices(vertex, edgeFilter).Contains(upLeft) &&
                            GameManager.Pathfinding.Graph.GetNeighbourVertices(nextVertex, edgeFilter).Contains(upLeft))
                        {
                            path.Insert(i + 1, vertex.data.GridPosition + new Vector2i(1, -1));
                            continue;
                        }
                        if (
                            GameManager.Pathfinding.Graph.GetNeighbourVertices(vertex, edgeFilter)
                                .Contains(upRight) &&
                            GameManager.Pathfinding.Graph.GetNeighbourVertices(nextVertex, edgeFilter).Contains(upRight))
                        {
                            path.Insert(i + 1, vertex.data.GridPosition + new Vector2i(-1, -1));
                            continue;
                        }
                    }
                    //left-right
                    if (vertex.data.GridPosition.Y == nextVertex.data.GridPosition.Y &&
                        vertex.data.GridPosition.X == nextVertex.data.GridPosition.X - 2)
                    {
                        // Next cell two columns right: candidates are (X+1,Y-1) then (X+1,Y+1);
                        // from (3,4) to (5,4) it tries (4,3) before (4,5).
                        Vector2i nLeft = new Vector2i(vertex.data.GridPosition.X + 1, vertex.data.GridPosition.Y - 1);
                        Vector2i nRight = new Vector2i(vertex.data.GridPosition.X + 1, vertex.data.GridPosition.Y + 1);

                        Vertex<VertexData> upLeft = GameManager.Pathfinding.Graph.FindFirst(nLeft.X + "," + nLeft.Y);
                        Vertex<VertexData> upRight = GameManager.Pathfinding.Graph.FindFirst(nRight.X + "," + nRight.Y);
                        if (GameManager.Pathfinding.Graph.GetNeighbourVertices(vertex, edgeFilter).Contains(upLeft) &&
                            GameManager.Pathfinding.Graph.GetNeighbourVertices(nextVertex, edgeFilter).Contains(upLeft))
                        {
                            path.Insert(i + 1, vertex.data.GridPosition + new Vector2i(1, -1));
                            continue;
                        }
                        if (
                            GameManager.Pathfinding.Graph.GetNeighbourVertices(vertex, edgeFilter)
                                .Contains(upRight) &&
                            GameManager.Pathfinding.Graph.GetNeighbourVertices(nextVertex, edgeFilter).Contains(upRight))
                        {
                            path.Insert(i + 1, vertex.data.GridPosition + new Vector2i(1, 1));
                            continue;
                        }
                    }
                    //right-left
                    if (vertex.data.GridPosition.Y == nextVertex.data.GridPosition.Y &&
                        vertex.data.GridPosition.X == nextVertex.data.GridPosition.X + 2)
                    {
                        // Next cell two columns left: candidates are (X-1,Y+1) then (X-1,Y-1); as
                        // the last pattern it needs no continue because the loop body ends right
                        // after it.
                        Vector2i nLeft = new Vector2i(vertex.data.GridPosition.X - 1, vertex.data.GridPosition.Y + 1);
                        Vector2i nRight = new Vector2i(vertex.data.GridPosition.X - 1, vertex.data.GridPosition.Y - 1);

                        Vertex<VertexData> upLeft = GameManager.Pathfinding.Graph.FindFirst(nLeft.X + "," + nLeft.Y);
                        Vertex<VertexData> upRight = GameManager.Pathfinding.Graph.FindFirst(nRight.X + "," + nRight.Y);
                        if (GameManager.Pathfinding.Graph.GetNeighbourVertices(vertex, edgeFilter).Contains(upLeft) &&
                            GameManager.Pathfinding.Graph.GetNeighbourVertices(nextVertex, edgeFilter).Contains(upLeft))
                        {
                            path.Insert(i + 1, vertex.data.GridPosition + new Vector2i(-1, 1));
                        }
                        else if (
                            GameManager.Pathfinding.Graph.GetNeighbourVertices(vertex, edgeFilter)
                                .Contains(upRight) &&
                            GameManager.Pathfinding.Graph.GetNeighbourVertices(nextVertex, edgeFilter).Contains(upRight))
                        {
                            path.Insert(i + 1, vertex.data.GridPosition + new Vector2i(-1, -1));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns true when every consecutive pair is a graph neighbour under edgeFilter. A
        /// non-adjacent pair is accepted only if it matches one of the four two-step patterns
        /// FillGaps handles and has a shared diagonal neighbour; each pattern met adds 1 to
        /// AdditionalDistance. Any other non-adjacent pair returns false at once. The path itself
        /// is not changed.
        /// </summary>
        public bool PathIsFree(List<Vector2i> path, out int AdditionalDistance, FilterEdges<EdgeData, VertexData> edgeFilter)
        {
            // Set first so the out value is defined on every return, including an early false.
            AdditionalDistance = 0;
            for (int i = 0; i < path.Count - 1; i++)
            {
                Vertex<VertexData> vertex = GameManager.Pathfinding.Graph.FindFirst(path[i].X + "," + path[i].Y);
                Vertex<VertexData> nextVertex = GameManager.Pathfinding.Graph.FindFirst(path[i + 1].X + "," + path[i + 1].Y);
                if (!GameManager.Pathfinding.Graph.GetNeighbourVertices(vertex, edgeFilter).Contains(nextVertex))
                {
                    //left-up gap?
                    if (vertex.data.GridPosition.X == nextVertex.data.GridPosition.X &&
                        vertex.data.GridPosition.Y == nextVertex.data.GridPosition.Y - 2)
                    {
                        Vector2i nLeft = new Vector2i(vertex.data.GridPosition.X - 1, vertex.data.GridPosition.Y + 1);
                        Vector2i nRight = new Vector2i(vertex.data.GridPosition.X + 1, vertex.data.GridPosition.Y + 1);

                        Vertex<VertexData> upLeft = GameManager.Pathfinding.Graph.FindFirst(nLeft.X + "," + nLeft.Y);
                        Vertex<VertexData> upRight = GameManager.Pathfinding.Graph.FindFirst(nRight.X + "," + nRight.Y);

                        // Counted before the neighbour test, so a pattern that then finds no
                        // shared cell still adds 1 before false is returned.
                        AdditionalDistance += 1;

                        if (GameManager.Pathfinding.Graph.GetNeighbourVertices(vertex, edgeFilter).Contains(upLeft) &&
                            GameManager.Pathfinding.Graph.GetNeighbourVertices(nextVertex, edgeFilter).Contains(upLeft))
                        {
                            // The bridging cell exists, so move on to the next pair with the extra
                            // step already counted.
                            continue;
                        }
                        if (
                            GameManager.Pathfinding.Graph.GetNeighbourVertices(vertex, edgeFilter)
                                .Contains(upRight) &&
                            GameManager.Pathfinding.Graph.GetNeighbourVertices(nextVertex, edgeFilter).Contains(upRight))
                        {
                            continue;
                        }
                    }
                    //down-right gap?
                    if (vertex.data.GridPosition.X == nextVertex.data.GridPosition.X &&
                        vertex.data.GridPosition.Y == nextVertex.data.GridPosition.Y + 2)
                    {
                        Vector2i nLeft = new Vector2i(vertex.data.GridPosition.X + 1, vertex.data.GridPosition.Y - 1);
                        Vector2i nRight = new Vector2i(vertex.data.GridPosition.X - 1, vertex.data.GridPosition.Y - 1);

                        Vertex<VertexData> upLeft = GameManager.Pathfinding.Graph.FindFirst(nLeft.X + "," + nLeft.Y);
                        Vertex<VertexData> upRight = GameManager.Pathfinding.Graph.FindFirst(nRight.X + "," + nRight.Y);

                        AdditionalDistance += 1;

                        if (GameManager.Pathfinding.Graph.GetNeighbourVertices(vertex, edgeFilter).Contains(upLeft) &&
                            GameManager.Pathfinding.Graph.GetNeighbourVertices(nextVertex, edgeFilter).Contains(upLeft))
                        {
                            continue;
                        }
                        if (
                            GameManager.Pathfinding.Graph.GetNeighbourVertices(vertex, edgeFilter)
                                .Contains(upRight) &&
                            GameManager.Pathfinding.Graph.GetNeighbourVertices(nextVertex, edgeFilter).Contains(upRight))
                        {
                            continue;
                        }
                    }
                    //left-right
                    if (vertex.data.GridPosition.Y == nextVertex.data.GridPosition.Y &&
                        vertex.data.GridPosition.X == nextVertex.data.GridPosition.X - 2)
                    {
                        Vector2i nLeft = new Vector2i(vertex.data.GridPosition.X + 1, vertex.data.GridPosition.Y - 1);
                        Vector2i nRight = new Vector2i(vertex.data.GridPosition.X + 1, vertex.data.GridPosition.Y + 1);

                        Vertex<VertexData> upLeft = GameManager.Pathfinding.Graph.FindFirst(nLeft.X + "," + nLeft.Y);
                        Vertex<VertexData> upRight = GameManager.Pathfinding.Graph.FindFirst(nRight.X + "," + nRight.Y);

                        AdditionalDistance += 1;

                        if (GameManager.Pathfinding.Graph.GetNeighbourVertices(vertex, edgeFilter).Contains(upLeft) &&
                            GameManager.Pathfinding.Graph.GetNeighbourVertices(nextVertex, edgeFilter).Contains(upLeft))
                        {
                            continue;
                        }
                        if (
                            GameManager.Pathfinding.Graph.GetNeighbourVertices(vertex, edgeFilter)
                                .Contains(upRight) &&
                            GameManager.Pathfinding.Graph.GetNeighbourVertices(nextVertex, edgeFilter).Contains(upRight))
                        {
                            continue;
                        }
                    }
                    //right-left
                    if (vertex.data.GridPosition.Y == nextVertex.data.GridPosition.Y &&
                        vertex.data.GridPosition.X == nextVertex.data.GridPosition.X + 2)
                    {
                        Vector2i nLeft = new Vector2i(vertex.data.GridPosition.X - 1, vertex.data.GridPosition.Y + 1);
                        Vector2i nRight = new Vector2i(vertex.data.GridPosition.X - 1, vertex.data.GridPosition.Y - 1);

                        Vertex<VertexData> upLeft = GameManager.Pathfinding.Graph.FindFirst(nLeft.X + "," + nLeft.Y);
                        Vertex<VertexData> upRight = GameManager.Pathfinding.Graph.FindFirst(nRight.X + "," + nRight.Y);

                        AdditionalDistance += 1;

                        if (GameManager.Pathfinding.Graph.GetNeighbourVertices(vertex, edgeFilter).Contains(upLeft) &&
                            GameManager.Pathfinding.Graph.GetNeighbourVertices(nextVertex, edgeFilter).Contains(upLeft))
                        {
                            continue;
                        }
                        if (
                            GameManager.Pathfinding.Graph.GetNeighbourVertices(vertex, edgeFilter)
                                .Contains(upRight) &&
                            GameManager.Pathfinding.Graph.GetNeighbourVertices(nextVertex, edgeFilter).Contains(upRight))
                        {
                            continue;
                        }
                    }
                    // Reached when a pair is not adjacent and either matches no pattern or has no
                    // shared neighbour for the pattern it matches.
                    return false;
                }
            }
            // Also returned for an empty or single-cell path, since the loop body never runs.
            return true;
        }

        /// <summary>
        /// Runs room lookup, lighting limit, ray sampling, gap filling and connectivity check in
        /// that order. Returns false if either cell has no room, the filled cell list exceeds the
        /// limit, no floor cell was hit, or the path is not free.
        /// </summary>
        public bool HasLineOfSight(Vector2i from, Vector2i to, FilterEdges<EdgeData, VertexData> edgeFilter, bool nightVision = false)
        {

            RoomEntity fromRoom;
            if (!GameManager.Level.GetRoom(from, out fromRoom))
            {
                return false;
            }
            RoomEntity toR;
            if (!GameManager.Level.GetRoom(to, out toR))
            {
                return false;
            }

            // Acts as no limit unless the darkness rules below lower it.
            int pathMaxCount = 99999;

            // Darkness rules apply at night without nightVision, and always on level 37.
            if ((!nightVision && GameManager.GameTimeSimulator.IsNighttime) || GameManager.Level.LevelID == 37)
            {
                // In effect the limit applies whenever the target room is unlit: a shared unlit
                // room takes this branch, and a shared lit room also fails the next test. A window
                // in the target room raises the limit from 2 cells to 3.
                if (fromRoom.Equals(toR) && !fromRoom.Data.IsLit)
                {
                    if (toR.Data.HasAnyWindow())
                    {
                        pathMaxCount = 3;
                    }
                    else
                    {
                        pathMaxCount = 2;
                    }
                }
                else if (!toR.Data.IsLit)
                {
                    if (toR.Data.HasAnyWindow())
                    {
                        pathMaxCount = 3;
                    }
                    else
                    {
                        pathMaxCount = 2;
                    }
                }
            }

            List<Vector2i> fields = GetLineOfSight(from, to);
            // Gaps are filled before the count check, so inserted cells count toward the limit; at
            // night into an unlit windowless room (limit 2), two sampled cells that gain one
            // inserted cell make 3 and are rejected.
            FillGaps(ref fields, edgeFilter);
            if (fields.Count > 0)
            {
                // For example, with a limit of 3, four cells return false here without checking
                // connectivity.
                if(fields.Count > pathMaxCount)
                {
                    return false;
                }
                else
                {
                    int additionalDist;
                    if (PathIsFree(fields, out additionalDist, edgeFilter))
                    {
                        return true;
                    }
                }
            }
            else
            {
                Debug.Log("FEHLER im LoS!");
            }

            return false;
        }

        /// <summary>
        /// Same decision as the other overload, but also hands back the filled cell list and a
        /// distance equal to the cell count plus the extra steps counted by PathIsFree. Both out
        /// values are set first, so a failed room lookup returns dist 0 and an empty list.
        /// </summary>
        public bool HasLineOfSight(Vector2i from, Vector2i to, out int dist, out List<Vector2i> fields, FilterEdges<EdgeData, VertexData> edgeFilter, bool nightVision = false)
        {
            dist = 0;
            fields = new List<Vector2i>();
            RoomEntity fromRoom;
            if (!GameManager.Level.GetRoom(from, out fromRoom))
            {
                return false;
            }
            RoomEntity toR;
            if (!GameManager.Level.GetRoom(to, out toR))
            {
                return false;
            }

            int pathMaxCount = 99999;

            if ((!nightVision && GameManager.GameTimeSimulator.IsNighttime) || GameManager.Level.LevelID == 37)
            {
                if (fromRoom.Equals(toR) && !fromRoom.Data.IsLit)
                {
                    if (toR.Data.HasAnyWindow())
                    {
                        pathMaxCount = 3;
                    }
                    else
                    {
                        pathMaxCount = 2;
                    }
                }
                else if (!toR.Data.IsLit)
                {
                    if (toR.Data.HasAnyWindow())
                    {
                        pathMaxCount = 3;
                    }
                    else
                    {
                        pathMaxCount = 2;
                    }
                }
            }

            // Replaces the empty list set above; on every later return fields holds the sampled
            // and gap-filled cells.
            fields = GetLineOfSight(from, to);
            FillGaps(ref fields, edgeFilter);
            if (fields.Count > 0)
            {
                if (fields.Count > pathMaxCount)
                {
                    // Exceeding the limit reports distance 0 rather than the cell count.
                    dist = 0; 
                    return false;
                }
                else
                {
                    int additionalDist;
                    bool res = (PathIsFree(fields, out additionalDist, edgeFilter));
                    // dist is set whether or not the path is free; four cells with one counted
                    // two-step gap give 5. When PathIsFree stops early, only the extra steps
                    // counted up to that point are included.
                    dist = additionalDist + fields.Count;
                    return res;
                }
            }
            // Reached only when no floor cell was hit; dist stays 0.
            Debug.Log("FEHLER im LoS!");

            return false;
        }
    }
}
