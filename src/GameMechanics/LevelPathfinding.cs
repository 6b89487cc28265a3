/*
 * Keeps a 72-column by 96-row array of field GameObjects and builds from it an undirected graph
 * whose vertices are keyed by "x,y" strings. UpdateLevelGrid first creates a vertex for each
 * non-null field, then links each one to its existing diagonal neighbours in the array.
 * GetNeighbour records doors, walls, ghost occupants and active decoration on the neighbour
 * vertex, and AddAllNeighbours copies those marks onto the shared edge. Fields must be filled
 * through SetField before the rebuild, and DetectBlockingDecoration then removes edges from the
 * rebuilt graph. It also converts between world positions and field coordinates and places
 * highlight objects on fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selnotor.Ghostcontrol.Entities;
using Selnotor.Ghostcontrol.Management;
using Garvetra.Core;
using Garvetra.Helper;
using Garvetra.Pathfinding.Core;
using UnityEngine;
using Collections = Garvetra.Helper.Collections;
using Math = Garvetra.Helper.Math;

namespace Selnotor.Ghostcontrol.GameMechanics
{
    /// <summary>
    /// Per-field blocking and boundary marks. The entity set holds ghost IDs added by GetNeighbour;
    /// the door and wall maps are keyed by the direction in which a neighbouring field, not this
    /// one, faces them.
    /// </summary>
    public class VertexData
    {
        public HashSet<int> BlockedByEntity = new HashSet<int>();
        public HashSet<int> BlockedByHunter = new HashSet<int>();
        public HashSet<Decoration> BlockedByDecoration = new HashSet<Decoration>();
        public Vector2i GridPosition;
        public Dictionary<Direction, Door> AffectedDoor = new Dictionary<Direction, Door>();
        public Dictionary<Direction, GameObject> ConnectedWalls = new Dictionary<Direction, GameObject>();

        public static VertexData Create(Vector2i gridPosition)
        {
            return new VertexData { GridPosition = gridPosition };
        }
    }

    /// <summary>
    /// Marks for one undirected edge, merged from both endpoint vertices by AddAllNeighbours; the
    /// edge filters treat a closed door, any wall or any decoration here as blocking.
    /// </summary>
    public class EdgeData
    {
        public HashSet<GameObject> BlockedByEntity = new HashSet<GameObject>();
        public HashSet<Door> AffectedDoors = new HashSet<Door>();
        public HashSet<GameObject> ConnectedWalls = new HashSet<GameObject>();
        public HashSet<Decoration> BlockedByDecoration = new HashSet<Decoration>();

        public static EdgeData Create(Vector2i gridPosition)
        {
            return new EdgeData();
        }
    }

    public class LevelPathfinding
    {
        /// <summary>
        /// Grid size in fields: 72 columns (X) and 96 rows (Y), with Grid indexed [y][x]. GridSize
        /// is the world width of one column, while one row is 12 world units high (see
        /// PositionToField).
        /// </summary>
        public const int LevelWidth = 72;
        public const int LevelHeight = 96;
        public const int GridSize = 24;

        public UndirectedGraph<EdgeData, VertexData> Graph = new UndirectedGraph<EdgeData, VertexData>();
        /// <summary>
        /// Fields recorded by HighlightField; emptied by DisableHighlights.
        /// </summary>
        public Dictionary<Vector2i, int> HighlightedFields = new Dictionary<Vector2i, int>();
        public GameObject[][] Grid;
        /// <summary>
        /// Active decoration of all rooms, gathered by UpdateLevelGrid and read by GetNeighbour, so
        /// later neighbour checks such as MarkFieldAsFree see the list from the last rebuild.
        /// </summary>
        private List<Decoration> _decoration = new List<Decoration>();

        protected int lastState = -1;
        private Vector2i OwnerField;

        public LevelPathfinding()
        {
            Grid = new GameObject[LevelHeight][];

            for (int i = 0; i < Grid.Length; i++)
                Grid[i] = new GameObject[LevelWidth];
        }

        public int getGridSize()
        {
            return GridSize;
        }

        public int getLevelWidth()
        {
            return LevelWidth;
        }

        public int getLevelHeight()
        {
            return LevelHeight;
        }

        /// <summary>
        /// Uses the same "x,y" key that UpdateLevelGrid assigns; returns false when the field had
        /// no GameObject at the last rebuild.
        /// </summary>
        public bool FieldPositionToVertex(Vector2i fieldPosition, out Vertex<VertexData> node)
        {
            node = Graph.FindFirst(fieldPosition.X + "," + fieldPosition.Y);
            return node != null;
        }

        public void UpdateLevelGrid()
        {
            // Outside play mode the level is found by the scene object name "Level", so the graph
            // can also be built in the editor.
            Level level = Application.isPlaying ? GameManager.Level : GameObject.Find("Level").GetComponent<Level>();
            // The decoration list and the graph are rebuilt from scratch, which also brings back
            // edges removed by earlier blocking.
            _decoration.Clear();
            Graph.Clear();

            foreach (RoomEntity r in level.GetRooms())
                _decoration.AddRange(level.GetAllActiveDecoration(r));

            // The first pass creates every vertex, so that neighbour lookups in the second pass
            // also find fields later in the array.
            for (int y = 0; y < Grid.Length; y++)
            {
                for (int x = 0; x < Grid[y].Length; x++)
                {
                    if (Grid[y][x] != null)
                        Graph.CreateVertex(VertexData.Create(new Vector2i(x, y)), x + "," + y);
                }
            }

            for (int y = 0; y < Grid.Length; y++)
            {
                for (int x = 0; x < Grid[y].Length; x++)
                {
                    if (Grid[y][x] != null)
                    {
                        Vertex<VertexData> v = Graph.FindFirst(x + "," + y);

                        AddAllNeighbours(x, y, v);
                    }
                }
            }

            DrawGizmos();
        }

        /// <summary>
        /// Cuts every edge of each field listed in BlockedFields of enabled decoration in any room.
        /// It works on the current graph, so it must run after UpdateLevelGrid; a later rebuild
        /// restores those edges.
        /// </summary>
        public void DetectBlockingDecoration()
        {
            Level level = GameManager.Level;
            RoomEntity[] rooms = level.GetRooms();

            foreach (RoomEntity r in rooms)
            {
                List<Decoration> decoration = level.GetAllActiveDecoration(r);
                foreach (Decoration de in decoration.Where(p => p.enabled))
                {
                    foreach (GameObject go in de.BlockedFields)
                    {

                        Debug.Log("Marking Field " + go.name + " as blocked");
                        Vector2i blockedField = PositionToField(go.transform.position);

                        MarkFieldAsBlocked(blockedField);
                    }
                }
            }
        }

        /// <summary>
        /// Shows each edge as a debug line between the two field objects, red for weight 10 and
        /// green otherwise; both endpoint fields must still be non-null in Grid.
        /// </summary>
        public void DrawGizmos()
        {
            foreach (UndirectedEdge<EdgeData, VertexData> e in Graph.GetEdges())
            {
                Vector3 basePos =
                    Grid[e.BaseVertex.data.GridPosition.Y][e.BaseVertex.data.GridPosition.X].transform.position;
                Vector3 targetPos =
                    Grid[e.TargetVertex.data.GridPosition.Y][e.TargetVertex.data.GridPosition.X].transform.position;

                Debug.DrawLine(basePos, targetPos, e.Weight == 10 ? Color.red : Color.green);
            }
        }

        /// <summary>
        /// Connects v to each diagonal neighbour found by GetNeighbour. An edge that already joins
        /// the pair in either direction is reused, since each field is visited both as v and as a
        /// neighbour and would otherwise get two edges. Decoration, door and wall marks are then
        /// merged into that edge.
        /// </summary>
        private void AddAllNeighbours(int x, int y, Vertex<VertexData> v)
        {
            Dictionary<Direction, Vertex<VertexData>> neighbours = new Dictionary<Direction, Vertex<VertexData>>();
            // Check neighbours and set them up if they exist
            foreach (Direction d in EnumUtil.GetValues<Direction>().Where(dir => dir != Direction.DontCare))
            {
                Vertex<VertexData> neighbour;
                if (GetNeighbour(x, y, d, out neighbour))
                    neighbours.Add(d, neighbour);
            }

            foreach (KeyValuePair<Direction, Vertex<VertexData>> neighbour in neighbours)
            {
                Edge<EdgeData, VertexData> edge;
                List<Edge<EdgeData, VertexData>> edges = Graph.GetEdges();
                if (edges.Any(e => e.BaseVertex == v && e.TargetVertex == neighbour.Value ||
                                   e.BaseVertex == neighbour.Value && e.TargetVertex == v))
                {
                    edge = edges.Single(e => e.BaseVertex == v && e.TargetVertex == neighbour.Value ||
                                             e.BaseVertex == neighbour.Value && e.TargetVertex == v);
                }
                else
                {
                    // GetNeighbour has just set the neighbour's Tag to 10, so a new edge weighs at
                    // least 10.
                    edge = Graph.AddEdge(v, neighbour.Value, Mathf.RoundToInt(Mathf.Max(v.Tag, neighbour.Value.Tag)));
                    edge.Data = new EdgeData();
                }

                foreach (Decoration d in v.data.BlockedByDecoration)
                {
                    edge.Data.BlockedByDecoration.Add(d);
                }

                foreach (Decoration d in neighbour.Value.data.BlockedByDecoration)
                {
                    edge.Data.BlockedByDecoration.Add(d);
                }

                // A door is recorded only when both ends carry a door mark, and then only the
                // first entry of v's door map is used. Walls on v were recorded when another field
                // looked toward v, keyed by that field's direction, so in the loop below a wall
                // joins the edge whose direction from v is the opposite one.
                if (v.data.AffectedDoor.Count > 0 && neighbour.Value.data.AffectedDoor.Count > 0) // Neighbour has door
                    edge.Data.AffectedDoors.Add(v.data.AffectedDoor.ToList()[0].Value);

                // Does this vertex have walls?
                foreach (KeyValuePair<Direction, GameObject> wall in v.data.ConnectedWalls)
                    if (DirectionHelper.IsOpposite(neighbour.Key, wall.Key)) // add the wall to the edge
                        edge.Data.ConnectedWalls.Add(wall.Value);
            }
        }

        /// <summary>
        /// Finds the vertex by scanning for its GridPosition and removes every edge that touches
        /// it; the vertex and its marks stay in the graph.
        /// </summary>
        public void MarkFieldAsBlocked(Vector2i pos)
        {
            Vertex<VertexData> vertex =
                Graph.GetVertices().FirstOrDefault(p => Equals(p.data.GridPosition, pos));
            List<Edge<EdgeData, VertexData>> edges = Graph.GetConnectedEdges(vertex);
            foreach (Edge<EdgeData, VertexData> edge in edges)
            {
                Graph.RemoveEdge(edge);
            }
        }

        /// <summary>
        /// Re-links the field through AddAllNeighbours, which also re-runs the door, wall, ghost
        /// and decoration checks; the field's own block sets are left as they are.
        /// </summary>
        public void MarkFieldAsFree(Vector2i field)
        {
            Vertex<VertexData> vertex = Graph.FindFirst(field.X + "," + field.Y);

            AddAllNeighbours(field.X, field.Y, vertex);
        }

        /// <summary>
        /// Finds the vertex one diagonal step from (x, y) in the given direction. As a side effect
        /// it marks that neighbour with the door or wall of (x, y) facing that way, the ID of a
        /// ghost on it, and any active decoration covering it. Returns false when the step leaves
        /// the array or finds no vertex.
        /// </summary>
        private bool GetNeighbour(int x, int y, Direction direction, out Vertex<VertexData> node)
        {
            Vector2i neighbourField = new Vector2i(x, y);
            node = null;

            Door d = null;

            // Adapt direction to depthness of the pathfinder (Left and Right)
            switch (direction)
            {
                // Each direction is one diagonal step in the array: Top (+1,+1), Left (-1,+1),
                // Right (+1,-1), Bottom (-1,-1). For example, from (5,5) Left gives (4,6).
                case Direction.Top:
                    neighbourField = new Vector2i(x + 1, y + 1);
                    break;
                case Direction.Left:
                    neighbourField = new Vector2i(x - 1, y + 1);
                    break;
                case Direction.Right:
                    neighbourField = new Vector2i(x + 1, y - 1);
                    break;
                case Direction.Bottom:
                    neighbourField = new Vector2i(x - 1, y - 1);
                    break;
                default:
                    // Any other direction, such as DontCare, throws; AddAllNeighbours skips
                    // DontCare before calling.
                    throw new ArgumentOutOfRangeException("direction");
            }

            if (neighbourField.Y < 0 || neighbourField.Y >= Grid.Length) // Outside of array
                return false;

            if (neighbourField.X < 0 || neighbourField.X >= Grid[neighbourField.Y].Length) // Outside of array
                return false;

            node = Graph.FindFirst(neighbourField.X + "," + neighbourField.Y);

            if (node == null) // no vertex for this field
                return false;

            // A door takes precedence, and the wall is only looked up when there is no door. Both
            // go on the neighbour's vertex, keyed by the direction from (x, y).
            if (Room.FieldHasDoor(Grid[y][x], direction, out d))
                node.data.AffectedDoor[direction] = d;
            else
            {
                GameObject wall;
                if (Room.FieldHasWall(Grid[y][x], direction, out wall))
                    node.data.ConnectedWalls[direction] = wall;
            }

            BasicGhost ghost;
            // Adds the ID of a ghost that the battle manager reports on the neighbour field;
            // because it is a set, repeated checks add the ID once.
            if (GameManager.BattleManager.FieldOccuppiedByGhost(neighbourField, out ghost))
            {
                node.data.BlockedByEntity.Add(ghost.ID);
            }

            // Only decoration whose GameObject is active in the hierarchy counts. It blocks the
            // neighbour when any of its BlockedFields converts to the same field.
            foreach (Decoration de in _decoration.Where(de => de.gameObject.activeInHierarchy == true))
            {
                foreach (GameObject p in de.BlockedFields)
                {
                    if (neighbourField.Y == PositionToField(p.transform.position).Y &&
                        neighbourField.X == PositionToField(p.transform.position).X)
                    {
                        node.data.BlockedByDecoration.Add(de);
                    }
                }
            }

            // Vertices exist only for fields that were non-null at the last rebuild, so this fails
            // only if the field was cleared with SetField since then; the marks set above remain
            // either way.
            if (Grid[neighbourField.Y][neighbourField.X] != null)
            {
                node.Tag = 10;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Floors the world position to the field grid at 24 world units per column and 12 per row.
        /// It then shifts by 36 and 48, half of LevelWidth and LevelHeight, so the world origin
        /// lands in the middle of the grid. This is the inverse of FieldToPosition apart from the
        /// flooring and z.
        /// </summary>
        public Vector2i PositionToField(Vector3 position)
        {
            int x = Mathf.FloorToInt(Math.FloorToMultiple(position.x, 24));
            int y = Mathf.FloorToInt(Math.FloorToMultiple(position.y, 12));

            x /= GridSize;
            y /= 12;

            x += 36;
            y += 48;

            return new Vector2i(x, y);
        }

        /// <summary>
        /// Returns a field's world position, with z taken from the field's GameObject plus the
        /// HunterZOffset setting; with trex, z comes from the field two rows down (y - 2). A
        /// missing field, or an index outside Grid that the catch swallows, leaves z at 0.
        /// </summary>
        public Vector3 FieldToPosition(Vector2i field, bool trex = false)
        {
            int x = field.X;
            int y = field.Y;

            float z = 0;
            try
            {
                if (trex)
                {
                    z = Grid[y - 2][x] != null
                        ? Grid[y - 2][x].transform.position.z + GameManager.Settings.GetFloat("HunterZOffset")
                        : 0;
                }
                else
                {
                    z = Grid[y][x] != null
                        ? Grid[y][x].transform.position.z + GameManager.Settings.GetFloat("HunterZOffset")
                        : 0;
                }
            }
            catch (Exception)
            {
            }
            // Example: field (38, 45) gives x = (38 - 36) * 24 = 48 and y = (45 - 48) * 12 = -36.
            y -= 48;
            x -= 36;

            y *= 12;
            x *= GridSize;

            return new Vector3(x, y, z);
        }

        /// <summary>
        /// Y is checked first, so Grid[field.Y] is only read for a valid row.
        /// </summary>
        public bool InBounds(Vector2i field)
        {
            return field.Y >= 0 && field.X >= 0 && field.Y < Grid.Length && field.X < Grid[field.Y].Length;
        }

        public GameObject GetField(int x, int y)
        {
            return Grid[y][x];
        }

        public void SetField(int x, int y, GameObject field)
        {
            Grid[y][x] = field;
        }

        /// <summary>
        /// Sum of the absolute X and Y differences in field units. Each neighbour step changes both
        /// X and Y by one, so going from (0,0) to (2,2) estimates 4 for two steps.
        /// </summary>
        public int ManhattanHeuristic(Vertex<VertexData> start, Vertex<VertexData> finish, Graph<EdgeData, VertexData> graph)
        {
            return Mathf.RoundToInt(Mathf.Abs(start.data.GridPosition.X - finish.data.GridPosition.X) +
                                    Mathf.Abs(start.data.GridPosition.Y - finish.data.GridPosition.Y));
        }

        /// <summary>
        /// Destroys every object tagged "Highlighter" in the scene, including ones never added to
        /// HighlightedFields, then empties the dictionary.
        /// </summary>
        public void DisableHighlights()
        {
            GameObject[] objs = GameObject.FindGameObjectsWithTag("Highlighter");
            foreach (GameObject obj in objs)
                UnityEngine.Object.Destroy(obj);

            HighlightedFields.Clear();
        }

        /// <summary>
        /// Spawns a tinted FloorHighlighter copy and parents it to the field's GameObject, which
        /// must exist in GameManager.Pathfinding's grid. With addFieldToList false, the highlight
        /// is drawn but not recorded.
        /// </summary>
        public void HighlightField(Vector2i data, Color color, bool addFieldToList = true)
        {
            if (addFieldToList)
            {
                Collections.TryAdd(HighlightedFields, data, 0);
            }

            Vector3 position = GameManager.Pathfinding.FieldToPosition(data);

            GameObject obj = (GameObject) UnityEngine.Object.Instantiate(GameManager.FloorHighlighter, position,
                Quaternion.identity);
            // This tag is how DisableHighlights finds the object and destroys it.
            obj.tag = "Highlighter";

            obj.transform.parent = GameManager.Pathfinding.Grid[data.Y][data.X].transform;
            obj.gameObject.GetComponent<tk2dSprite>().color = color;
            // Set after parenting, so the highlight sits on the field, moved 0.001 toward negative
            // local z.
            obj.transform.localPosition = new Vector3(0, 0, -0.001f);
        }

    }
}
