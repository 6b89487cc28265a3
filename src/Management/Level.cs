/*
 * Stores one level's layout in the game database and rebuilds it in the scene, then sets up the
 * battle that runs on it. Save writes or updates the Levels row and replaces every LevelContents
 * row with the rooms currently below this object. Load does the reverse: it clears the rooms,
 * reads the Levels row, moves the spawn and entry markers, and instantiates each room prefab,
 * registering its floor fields in the shared pathfinding grid. LoadLevel drives a mission start:
 * it loads the level, refreshes walls and grid, places the exit beside the entry, spawns hunters,
 * lights and reveals rooms, and finally spawns ghosts and animals through loadNPCs. Several steps
 * reach the level through GameManager.Level rather than this, so the instance has to be registered
 * by Start before LoadLevel runs.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using Selnotor.Ghostcontrol.Entities;
using Selnotor.Ghostcontrol.GameMechanics;
using Selnotor.Ghostcontrol.Interface;
using SimpleSQL;
using Garvetra.Core;
using Garvetra.DataStructures;
using Garvetra.Helper;
using UnityEngine;
using Random = UnityEngine.Random;
using Vector2i = Garvetra.Helper.Vector2i;

#endregion

namespace Selnotor.Ghostcontrol.Management
{
    /// <summary>
    /// Sits on the object whose children are the room instances; GetComponentsInChildren on this
    /// object is how every method here finds the rooms.
    /// </summary>
    public class Level : MonoBehaviour
    {
        #region Fields

        /// <summary>
        /// Key shared by the Levels, LevelContents and GhostSpawns tables; Load overwrites it with
        /// the loaded id, and the ids 16, 17 and 37 select the fixed boss and tutorial setups
        /// below.
        /// </summary>
        public int LevelID;
        public string LevelSetting;
        public NotifyEvent OnSelectField;
        /// <summary>
        /// Field coordinates of the three spawn points and the entry; saved as separate X and Y
        /// columns and shown in the scene by ReplaceMarker. Entry also decides where LoadLevel
        /// places the exit.
        /// </summary>
        public Vector2i Spawn1;
        public Vector2i Spawn2;
        public Vector2i Spawn3;
        public Vector2i Entry;
        /// <summary>
        /// Backing value for InteriorDamage; set it through the property so the damage meter
        /// follows.
        /// </summary>
        private int _interiorDamage;

        #endregion

        #region Delegates

        public delegate void NotifyEvent(Vector2i fieldIdx);

        #endregion

        #region Properties

        public int InteriorDamage
        {
            get { return _interiorDamage; }
            set
            {
                _interiorDamage = value;
                // The float cast avoids integer division, and the meter runs at twice the
                // damage-to-steps ratio: with numberOfSteps 10, a damage of 3 gives 3/10*2 = 0.6
                // and a damage of 5 reaches 1.0.
                GameManager.GuiReference.BattleGui.DamageMeter.Slider.sliderValue = value/
                                                                                    ((float)
                                                                                     GameManager.GuiReference.BattleGui.
                                                                                         DamageMeter.Slider.
                                                                                         numberOfSteps)*2;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Called before each level load, so the meter starts empty.
        /// </summary>
        public void ResetDamage()
        {
            InteriorDamage = 0;
        }

        /// <summary>
        /// Registers this as the level that other code reaches through GameManager.Level; the
        /// static BuildLevelContents and LoadLevel both work on that reference.
        /// </summary>
        private void Start()
        {
            GameManager.Level = this;
        }

        private void OnDrawGizmos()
        {
            // Grid fields (0,0), (0,96), (72,0) and (72,96) are converted to world positions, and
            // the four lines below outline that rectangle. Gizmos are drawn outside play mode too,
            // so GameManager.Pathfinding has to exist then.
            Vector3 p1 = GameManager.Pathfinding.FieldToPosition(new Vector2i(0, 0), false);
            Vector3 p2 = GameManager.Pathfinding.FieldToPosition(new Vector2i(0, 96), false);
            Vector3 p3 = GameManager.Pathfinding.FieldToPosition(new Vector2i(72, 0), false);
            Vector3 p4 = GameManager.Pathfinding.FieldToPosition(new Vector2i(72, 96), false);

            Gizmos.DrawLine(p1, p3);
            Gizmos.DrawLine(p3, p4);
            Gizmos.DrawLine(p4, p2);
            Gizmos.DrawLine(p2, p1);


            //draw path if available
            if (Application.isPlaying)
            {
                // The pathfinding overlay is drawn only in play mode.
                GameManager.Pathfinding.DrawGizmos();
            }
        }

        /// <summary>
        /// Updates the row when the id is already stored and inserts it otherwise; in both cases
        /// the rooms are then rewritten from the scene.
        /// </summary>
        public void Save()
        {
            if (DBLevelExists(LevelID))
            {
                GameManager.GameDb.Execute(
                    "UPDATE Levels SET LevelSetting = ?, Spawn1X = ?, Spawn1Y = ?, Spawn2X = ?, Spawn2Y = ?, Spawn3X = ?, Spawn3Y = ?, EntryX = ?, EntryY = ? WHERE LevelID = ?",
                    LevelSetting, Spawn1.X, Spawn1.Y, Spawn2.X, Spawn2.Y, Spawn3.X, Spawn3.Y, Entry.X, Entry.Y, LevelID);
            }
            else
            {
                GameManager.GameDb.Execute(
                    "INSERT INTO Levels(LevelID, LevelSetting, Spawn1X, Spawn1Y, Spawn2X, Spawn2Y, Spawn3X, Spawn3Y, EntryX, EntryY) VALUES (?,?,?,?,?,?,?,?,?,?)",
                    LevelID, LevelSetting, Spawn1.X, Spawn1.Y, Spawn2.X, Spawn2.Y, Spawn3.X, Spawn3.Y, Entry.X, Entry.Y);
            }

            SaveRooms();
        }

        /// <summary>
        /// Deletes before inserting, so rooms removed from the scene also leave the table and no
        /// room row is stored twice.
        /// </summary>
        private void SaveRooms()
        {
            RemoveContents();
            SaveContents();
        }

        /// <summary>
        /// Grid rows are indexed by Y, then X. From the field's object, the loop climbs through the
        /// parents, starting with the object itself, and returns the first RoomEntity it meets. A
        /// null grid cell, or a field with no RoomEntity above it, gives false and a null room.
        /// </summary>
        public bool GetRoom(Vector2i fieldIndex, out RoomEntity room)
        {
            GameObject k = GameManager.Pathfinding.Grid[fieldIndex.Y][fieldIndex.X];
            if (k == null)
            {
                Debug.Log("[Grid] Could not load level at " + fieldIndex);
                room = null;
                return false;
            }

            for (Transform c = k.transform; c != null; c = c.parent)
            {
                room = c.GetComponent<RoomEntity>();
                if (room != null)
                    return true;
            }

            room = null;
            return false;
        }

        private void SaveContents()
        {
            // Finds rooms at any depth below the level object.
            RoomEntity[] containers = GetComponentsInChildren<RoomEntity>();

            foreach (RoomEntity c in containers)
            {
                // One row per room: the room's data ID plus its position relative to the level,
                // which LoadRoom later applies as localPosition.
                DatabaseHelper.QueryInsert(GameManager.GameDb, "LevelContents",
                    new[] {"LevelID", "RoomID", "X", "Y", "Z"},
                    new object[] {LevelID, c.Data.ID, c.transform.localPosition.x, c.transform.localPosition.y, c.transform.localPosition.z});
            }
        }

        private void RemoveContents()
        {
            // Removes every room row of this level; the Levels row itself stays unless Remove is
            // called.
            DatabaseHelper.QueryDelete(GameManager.GameDb, "LevelContents", new[] {"LevelID"}, new object[] {LevelID});
        }

        /// <summary>
        /// Content rows go first, then the level row itself.
        /// </summary>
        public void Remove()
        {
            RemoveContents();
            DatabaseHelper.QueryDelete(GameManager.GameDb, "Levels", new[] {"LevelID"}, new object[] {LevelID});
        }

        public static bool DBLevelExists(int id)
        {
            // Counts the matching rows under the alias Anzahl. The result is true only when that
            // count is exactly 1, so zero rows gives false and Save inserts a new row.
            SimpleDataTable result = GameManager.GameDb.QueryGeneric("SELECT COUNT(*) Anzahl FROM Levels WHERE LevelID = ?",
                id);
            return DatabaseHelper.Get<int>(result.rows[0], "Anzahl") == 1;
        }

        public RoomEntity[] GetRooms()
        {
            return GetComponentsInChildren<RoomEntity>();
        }

        /// <summary>
        /// Searches the room's whole subtree, inactive children included; callers filter by active
        /// state themselves.
        /// </summary>
        public List<Decoration> GetAllActiveDecoration(RoomEntity room)
        {
            var deco = new List<Decoration>();
            TraverseDecoration(room.transform, ref deco);
            return deco;
        }

        /// <summary>
        /// Maps every field covered by an active decoration that carries DecorationValue to that
        /// decoration, and sums those decorations' values into levelValue.
        /// </summary>
        public Dictionary<Vector2i, DecorationValue> GetDestroyableDecoration(out int levelValue)
        {
            var dic = new Dictionary<Vector2i, DecorationValue>();
            levelValue = 0;

            RoomEntity[] rooms = GetRooms();
            foreach (RoomEntity r in rooms)
            {
                List<DecorationValue> states =
                    GetAllActiveDecoration(r)
                        .Where(d => d.GetComponent<DecorationValue>() != null)
                        .Where(d => d.gameObject.activeInHierarchy)
                        .Select(d => d.GetComponent<DecorationValue>())
                        .ToList();

                foreach (DecorationValue s in states)
                {
                    // Added once per decoration, however many fields it covers.
                    levelValue += s.GetValue();

                    foreach (GameObject go in s.Fields)
                    {
                        Vector2i f = GameManager.Pathfinding.PositionToField(go.transform.position);
                        try
                        {
                            // A field claimed by two decorations throws on the duplicate key; the
                            // error is logged and the first decoration keeps the field.
                            dic.Add(f, s);
                        }
                        catch (ArgumentException)
                        {
                            Debug.LogError("Error with " + s.name + " in " + r.name);
                        }
                    }
                }
            }

            // Integer halving, so a total of 7 yields 3.
            levelValue /= 2;
            return dic;
        }

        /// <summary>
        /// Depth-first: each child is checked and then its own children before the next sibling, so
        /// results come out in hierarchy order.
        /// </summary>
        private static void TraverseDecoration(Transform parent, ref List<Decoration> deco)
        {
            for (int i = 0; i < parent.childCount; i++)
            {
                Decoration d = parent.GetChild(i).GetComponent<Decoration>();
                if (d != null)
                {
                    deco.Add(d);
                }
                TraverseDecoration(parent.GetChild(i), ref deco);
            }
        }

        /// <summary>
        /// DestroyImmediate removes the rooms at once. It also works in the editor and keeps a
        /// following Load from finding the old rooms among the children.
        /// </summary>
        public void Clear()
        {
            RoomEntity[] containers = GetComponentsInChildren<RoomEntity>();

            foreach (RoomEntity h in containers)
            {
                DestroyImmediate(h.gameObject);
            }
        }

        /// <summary>
        /// Order matters: the old rooms go first, then the Levels row sets the id, spawns, entry
        /// and markers, and then each LevelContents row becomes a room instance.
        /// </summary>
        public void Load(int levelID)
        {
            Clear();
            LoadLevelData(levelID);
            SimpleDataTable result = GameManager.GameDb.QueryGeneric("SELECT * FROM LevelContents WHERE LevelID = ?",
                levelID);

            foreach (SimpleDataRow c in result.rows)
            {
                // Coordinates are read as integers, so stored positions come back in whole units.
                int x = DatabaseHelper.Get<int>(c, "X");
                int y = DatabaseHelper.Get<int>(c, "Y");
                int z = DatabaseHelper.Get<int>(c, "Z");
                LoadRoom(DatabaseHelper.Get<int>(c, "RoomID"), new Vector3(x, y, z));
            }
        }

        private void LoadRoom(int roomID, Vector3 localPos)
        {
            SimpleDataTable res = GameManager.GameDb.QueryGeneric("SELECT * FROM Rooms WHERE RoomID = ?", roomID);
            // The resource name joins the room's Type, Style and Size columns with its ID: values
            // A, B and C with ID 12 give "Rooms/ABC12". A Rooms row and a matching resource are
            // expected to exist.
            string key = (string) res.rows[0]["Type"] + (string) res.rows[0]["Style"] +
                         (string) res.rows[0]["Size"] + roomID;
            var prefab = (GameObject) Resources.Load("Rooms/" + key, typeof (GameObject));

            // The loaded prefab reference is replaced by its scene instance, and every later step
            // works on that copy.
            prefab = (GameObject) Instantiate(prefab, Vector3.zero, Quaternion.identity);
            // A random suffix from 0 to 9999 makes it unlikely that two copies of one prefab share
            // a name, since the floor fields below are found by a name path.
            prefab.name += Random.Range(0, 10000);
            prefab.transform.parent = transform;
            prefab.transform.localPosition = localPos;

            RoomEntity room = prefab.GetComponent<RoomEntity>();
            room.Data.Self = prefab;
            GameObject roomA1 = room.GetA1();
            Vector2i roomPosition = GameManager.Pathfinding.PositionToField(roomA1.transform.position);

            // Row letters run from 'A' through the room's Y dimension and column numbers from 1 to
            // its X dimension, so a room 3 wide and 2 deep looks up A1, A2, A3, B1, B2 and B3
            // under Floor. Each field found is stored in the pathfinding grid at the field its
            // world position maps to, and missing names are skipped.
            for (char y = 'A'; y < 'A' + room.Data.Dimensions.Y; y++)
            {
                for (int x = 1; x <= room.Data.Dimensions.X; x++)
                {
                    string objectPath = (room.name + "/Floor/" + y + x);
                    GameObject field = GameObject.Find(objectPath);
                    if (field != null)
                    {
                        Vector2i fieldPosition = GameManager.Pathfinding.PositionToField(field.transform.position);
                        GameManager.Pathfinding.SetField(fieldPosition.X, fieldPosition.Y, field);
                    }
                }
            }

            // Decoration is generated only during play, so edit-mode loads keep bare rooms.
            if (Application.isPlaying)
            {
                room.GenerateDecoration();
            }
        }

        /// <summary>
        /// Expects a Levels row for the id; row 0 is read and its columns are cast directly to
        /// string and int.
        /// </summary>
        private void LoadLevelData(int levelID)
        {
            SimpleDataTable result =
                GameManager.GameDb.QueryGeneric(
                    "SELECT LevelSetting, Spawn1X, Spawn1Y, Spawn2X, Spawn2Y, Spawn3X, Spawn3Y, EntryX, EntryY FROM Levels " +
                    " WHERE LevelID = ?", levelID);
            SimpleDataRow r = result.rows[0];

            LevelID = levelID;
            LevelSetting = (string) r["LevelSetting"];
            Spawn1.X = (int) r["Spawn1X"];
            Spawn1.Y = (int) r["Spawn1Y"];
            Spawn2.X = (int) r["Spawn2X"];
            Spawn2.Y = (int) r["Spawn2Y"];
            Spawn3.X = (int) r["Spawn3X"];
            Spawn3.Y = (int) r["Spawn3Y"];
            Entry.X = (int) r["EntryX"];
            Entry.Y = (int) r["EntryY"];

            // Moves the markers to the new spawn and entry values.
            ReplaceMarker();
        }

        /// <summary>
        /// Levels 16, 17 and 37 get fixed setups. Every other id rolls ghosts onto spawn points
        /// from GhostSpawns and may add animals on the points left over.
        /// </summary>
        private void loadNPCs(int id)
        {
            if (id != 16 && id != 17 && id != 37)
            {
                var PossibleSpawns = new List<Vector2i>();
                // Candidate points come from the GhostSpawns rows of LevelID, the currently loaded
                // level.
                GetGhostSpawnLocations(PossibleSpawns);

                SimpleDataTable result =
                    GameManager.GameDb.QueryGeneric(
                        "SELECT GhostMin, GhostMax FROM Levels WHERE LevelID = ?", LevelID);

                // With no Levels row for LevelID, nothing is spawned.
                if (result.rows.Count == 0)
                {
                    return;
                }

                int amount = 1;
                var list = new List<GhostType>();
                // The full ghost pool and a rolled count apply after more than two completed
                // missions, or in any phase other than One; earlier missions use the small fixed
                // pools below.
                if (GameManager.Statistics.MissionsCompleted > 2 || GameManager.Phase != GameManager.GamePhase.One)
                {
                    list = EnumUtil.GetValues<GhostType>().ToList();
                    // The count is drawn from the range between GhostMin and GhostMax.
                    amount = new RangedInt((int) result.rows[0]["GhostMin"], (int) result.rows[0]["GhostMax"]).GetValue();


                    // Caps by progress: in phase One with fewer than 3 wins this phase the cap is
                    // 2; otherwise fewer than 5 wins caps it at 3; otherwise phase One or Two caps
                    // it at 5. For example, a roll of 7 in phase Two with 4 wins this phase
                    // becomes 3.
                    if (GameManager.Statistics.MissionsWonThisPhase < 3 && GameManager.Phase == GameManager.GamePhase.One)
                    {
                        if (amount > 2)
                            amount = 2;
                    }
                    else if (GameManager.Statistics.MissionsWonThisPhase < 5)
                    {
                        if (amount > 3)
                            amount = 3;
                    }
                    else if (GameManager.Phase == GameManager.GamePhase.One ||
                             GameManager.Phase == GameManager.GamePhase.Two)
                    {
                        if (amount > 5)
                            amount = 5;
                    }

                    // Difficulty "mittel" or "schwer" adds a cap of 6. That cap only lowers counts
                    // the caps above left alone, which happens in later phases with 5 or more
                    // wins.
                    if (GameManager.BattleManager.difficulty.Equals("mittel") ||
                        GameManager.BattleManager.difficulty.Equals("schwer"))
                    {
                        if (amount > 6)
                            amount = 6;
                    }
                }
                else if (GameManager.Statistics.MissionsCompleted == 2)
                {
                    // Second mission: two ghosts drawn from Poltergeist and HalloweenSpirit.
                    list.Add(GhostType.Poltergeist);
                    list.Add(GhostType.HalloweenSpirit);
                    amount = 2;
                }
                else if (GameManager.Statistics.MissionsCompleted == 1)
                {
                    // After one completed mission, only Poltergeist is in the pool, and there are
                    // still two ghosts.
                    list.Add(GhostType.Poltergeist);
                    amount = 2;
                }

                // Weights by rarity are common 50, medium 35, rare 15 and ultra rare 0.1. Types
                // rated "none" are never added, and an unknown rarity string throws.
                WeightedPicker<GhostType> picker = new WeightedPicker<GhostType>();
                foreach (GhostType t in list)
                {
                    switch (GameManager.GhostRarity.getRarity(t))
                    {
                        case "common":
                            picker.Add(t, 50f);
                            break;
                        case "medium":
                            picker.Add(t, 35f);
                            break;
                        case "rare":
                            picker.Add(t, 15f);
                            break;
                        case "ultra rare":
                            picker.Add(t, 0.1f);
                            break;
                        case "none":
                            break;
                        default:
                            throw new ArgumentOutOfRangeException();
                    }
                }

                // Each ghost reshuffles the spawn list, takes the first point and removes it, so
                // two ghosts never share a point; amount must not exceed the number of points.
                for (int i = 0; i < amount; i++)
                {
                    GhostType currentType = GhostType.Pestling;

                    currentType = picker.Pick();
                    PossibleSpawns.Shuffle();
                    GameManager.BattleManager.SpawnGhost(PossibleSpawns[0], currentType);
                    PossibleSpawns.RemoveAt(0);
                }

                // Stored after spawning, so it matches the ghost list.
                GameManager.BattleManager.ghostCount = GameManager.BattleManager.Ghosts.Count;

                for (int i = 0; i < PossibleSpawns.Count; i++)
                {
                    PossibleSpawns.Shuffle();
                    // Range(1, 101) on ints returns 1 to 100, so "> 90" is a 10% chance, and the
                    // inner check splits it evenly between cat and dog. The front point is removed
                    // either way.
                    if (Random.Range(1, 101) > 90)
                    {
                        if (Random.Range(1, 101) > 50)
                        {
                            GameManager.BattleManager.SpawnAnimal(PossibleSpawns[0], AnimalType.Cat);
                        }
                        else
                        {
                            GameManager.BattleManager.SpawnAnimal(PossibleSpawns[0], AnimalType.Dog);
                        }
                        
                    }
                    PossibleSpawns.RemoveAt(0);
                }
            }
            else if (id == 16)
            {
                GameManager.BattleManager.SpawnGhost(new Vector2i(39, 57), GhostType.MoppingMonk);
            }
            else if (id == 17)
            {
                // Ghosts[0] is read right after the TeaRex spawn and stunned for 999. The eight
                // TeaRexlings below sit on the diamond of fields at Manhattan distance 2 from
                // (41,53).
                GameManager.BattleManager.SpawnGhost(new Vector2i(41, 53), GhostType.TeaRex);
                GameManager.BattleManager.Ghosts[0].Profile.Stunned = 999;
                GameManager.BattleManager.SpawnGhost(new Vector2i(30, 36), GhostType.MoppingMonk);
                GameManager.BattleManager.SpawnGhost(new Vector2i(40, 54), GhostType.TeaRexling);
                GameManager.BattleManager.SpawnGhost(new Vector2i(41, 55), GhostType.TeaRexling);
                GameManager.BattleManager.SpawnGhost(new Vector2i(42, 54), GhostType.TeaRexling);
                GameManager.BattleManager.SpawnGhost(new Vector2i(43, 53), GhostType.TeaRexling);
                GameManager.BattleManager.SpawnGhost(new Vector2i(42, 52), GhostType.TeaRexling);
                GameManager.BattleManager.SpawnGhost(new Vector2i(41, 51), GhostType.TeaRexling);
                GameManager.BattleManager.SpawnGhost(new Vector2i(40, 52), GhostType.TeaRexling);
                GameManager.BattleManager.SpawnGhost(new Vector2i(39, 53), GhostType.TeaRexling);
            }
            else if (id == 37)
            {
                // Tutorial setup: a stunned Poltergeist, plus a dog marked sighted with its
                // renderer enabled, so it is visible from the start.
                GameManager.BattleManager.SpawnGhost(new Vector2i(40, 58), GhostType.Poltergeist);
                GameManager.BattleManager.Ghosts[0].Profile.Stunned = 999;
                GameManager.BattleManager.SpawnAnimal(new Vector2i(35, 45), AnimalType.Dog);
                GameManager.BattleManager.Animals[0].Profile.IsSighted = true;
                GameManager.BattleManager.Animals[0].GameObject.renderer.enabled = true;
            }
        }

        /// <summary>
        /// Appends one point per GhostSpawns row of LevelID to the list the caller passes in.
        /// </summary>
        private void GetGhostSpawnLocations(List<Vector2i> PossibleSpawns)
        {
            SimpleDataTable result = GameManager.GameDb.QueryGeneric("SELECT * FROM GhostSpawns WHERE LevelID = ?",
                LevelID);

            foreach (SimpleDataRow r in result.rows)
            {
                var p = new Vector2i(DatabaseHelper.Get<int>(r, "X"), DatabaseHelper.Get<int>(r, "Y"));

                PossibleSpawns.Add(p);
            }
        }

        /// <summary>
        /// Static, so it works through GameManager.Level. It sets lighting and visibility for each
        /// room, opens every door, and then reveals the first hunter's room, so hunters must
        /// already be placed when it runs.
        /// </summary>
        private static void BuildLevelContents()
        {
            for (int i = 0; i < GameManager.Level.GetRooms().Length; i++)
            {
                RoomEntity re = GameManager.Level.GetRooms()[i];
                // IsLit is rerolled only at night; by day it keeps whatever value it had.
                if (GameManager.GameTimeSimulator.IsNighttime)
                {
                    // && binds tighter than ||. A boss level lights every room; otherwise a room
                    // that is not Garden or Graveyard is lit when Range(1,101) gives 81 to 100, a
                    // 20% chance.
                    if (GameManager.BattleManager.bossLevel || !re.Data.RoomType.Equals("Garden") &&
                        !re.Data.RoomType.Equals("Graveyard") && Random.Range(1, 101) > 80)
                    {
                        re.Data.IsLit = true;
                    }
                    else
                    {
                        re.Data.IsLit = false;
                    }
                }

                // Level 37 forces every room dark after the night roll.
                if (GameManager.Level.LevelID == 37)
                {
                    re.Data.IsLit = false;
                }

                // Outdoor rooms, and every room of a boss level, start visible; the rest start
                // hidden.
                if (re.Data.RoomType.Equals("Garden") || re.Data.RoomType.Equals("Graveyard") ||
                    GameManager.BattleManager.bossLevel)
                {
                    re.Data.IsVisible = true;
                }
                else
                {
                    re.Data.IsVisible = false;
                }

                // Tube rooms override both flags, since this check comes last.
                if (re.Data.RoomType.Equals("Tube"))
                {
                    re.Data.IsVisible = true;
                    re.Data.IsLit = true;
                }

                foreach (KeyValuePair<Vector2i, Direction> d in re.GetRoomDoors())
                {
                    // Each door position from GetRoomDoors is looked up in the grid as [Y][X], and
                    // its Door is opened.
                    GameManager.Pathfinding.Grid[d.Key.Y][d.Key.X].GetComponent<Door>().Open = true;
                }
            }
            RoomEntity currentRoom;
            // The first hunter's current field decides which room is revealed.
            GameManager.Level.GetRoom(GameManager.BattleManager.Hunters[0].Position.data.GridPosition, out currentRoom);
            currentRoom.Data.IsVisible = true;
            if (GameManager.GameTimeSimulator.IsNighttime)
            {
                if (!currentRoom.Data.RoomType.Equals("Garden") && !currentRoom.Data.RoomType.Equals("Graveyard"))
                {
                    // The hunter's room is lit at night only when it is indoors, and never for
                    // room 99 of level 17 on a boss level.
                    if (!GameManager.BattleManager.bossLevel || GameManager.Level.LevelID != 17 ||
                        currentRoom.Data.ID != 99)
                    {
                        currentRoom.Data.IsLit = true;
                    }
                }
            }

            GameManager.GuiReference.WallToggleButton.spriteName = "Walls-Show-alt-1";
        }

        /// <summary>
        /// Entry point for starting a level. In the Battle scene it also resets the log, music and
        /// GUI, and with no completed missions it diverts to the tutorial on level 37, ignoring id.
        /// </summary>
        public void LoadLevel(int id)
        {
            if (GameManager.SceneManager.CurrentScene == SceneManager.Scene.Battle)
            {
                GameManager.BattleLog.Clear();
                GameManager.BattleLog.Add(GameManager.Localization.GetString("BattlelogMissionBegin"), Color.white);
                GameManager.BattleLog.Add(GameManager.Localization.GetString("BattlelogMissionBegins2"), Color.white);
                GameManager.Level.Clear();
                GameManager.MusicLoop.FadeOut();
                // Track 4 is queued to play after the fade-out.
                GameManager.MusicLoop.NextTrack = 4;
                GameManager.MusicLoop.Restart();
                GameManager.PlayGUIClick();
                GameManager.BattleManager.DeselectAllHunters();
                GameManager.Level.ResetDamage();
                GameManager.GuiReference.MainGui.HideFuelBar();
                GameManager.GuiReference.MainGui.HideTimeFrame();
            }

            if (GameManager.Statistics.MissionsCompleted < 1 &&
                (GameManager.SceneManager.CurrentScene == SceneManager.Scene.Battle))
            {
                // The tutorial flags are set before loadBattleTutorial, which returns without the
                // regular setup below.
                GameManager.BattleManager.tutorialLevel = true;
                GameManager.BattleManager.tutorials.tutorialID = 1;
                GameManager.BattleManager.tutorials.initialize = true;
                GameManager.HQBackgroundActivityManager.DeleteDeskHunter();
                loadBattleTutorial();
                return;
            }

            GameManager.BattleManager.tutorialLevel = false;


            // Ids 16 and 17 mark boss levels; the flag later changes lighting, visibility and
            // whether the damage meter is shown.
            if (id == 16 || id == 17)
                GameManager.BattleManager.bossLevel = true;
            else
                GameManager.BattleManager.bossLevel = false;

            GameManager.BattleManager.DeselectAllHunters();
            GameManager.Level.ResetDamage();

            // Load must come before the wall and grid updates, since rooms register their fields
            // during Load.
            GameManager.Level.Load(id);

            // The zoom and its stored startup copy are both set to 2 before the camera is centred.
            Camera.main.GetComponent<tk2dCamera>().ZoomFactor = 2f;
            GameManager.Statistics.StartupCameraZoomFactor = 2f;
            Camera.main.GetComponent<CenterCamera>().CenterNow();

            GameManager.WallToggler.UpdateList();
            GameManager.Pathfinding.UpdateLevelGrid();

            if (GameManager.SceneManager.CurrentScene == SceneManager.Scene.Battle)
            {
                GameManager.HQBackgroundActivityManager.DeleteDeskHunter();
                GameManager.BattleLog.Add(GameManager.Localization.GetString("BattlelogMissionBegins3"), Color.white);

                GameManager.GuiReference.BattleGui.Show();
                if (GameManager.BattleManager.bossLevel)
                {
                    GameManager.GuiReference.BattleGui.DamageMeter.Hide();
                }
                else
                {
                    GameManager.GuiReference.BattleGui.DamageMeter.Show();
                }
                GameManager.GameTime.Speed = GameTime.SimulationSpeed.Pause;
                GameManager.SoundManager.Play2DSound(GameManager.SoundManager.enterScene, SoundGroup.Effects);
                GameManager.GuiReference.Team.Show();
                GameManager.GuiReference.MainGui.Budget.Main.SetActive(false);
                GameManager.CursorManager.ChangeCursor(CursorType.Move, APVariation.One);

                UIPanel hp = GameManager.GuiReference.Team.Hunter1.MainPanel;
                GameManager.GuiReference.Team.TeamSelector.transform.localPosition = hp.transform.localPosition + new Vector3(4, 7, 0);

                // Hunters are created and hunter 0 selected before the exit and room setup, which
                // reads Hunters[0].
                GameManager.BattleManager.InstantiateHunters();
                GameManager.Selection.HunterIndex = 0;
                GameManager.BattleManager.SelectHunter(0, true, true, false);

                GameManager.BattleManager.entranceField = GameManager.Level.Entry;

                // The exit sprite follows the diagonal neighbours of Entry: the first empty cell
                // in the order (X+1,Y+1) for N, (X-1,Y-1) for S, (X-1,Y+1) for W and (X+1,Y-1) for
                // E sets the direction, with "Exit-N" as fallback. S and E exits are shifted 2
                // units lower on z.
                var exitPos = GameManager.Pathfinding.FieldToPosition(GameManager.Level.Entry, false);
                if (
                    GameManager.Pathfinding.Grid[GameManager.Level.Entry.Y + 1][GameManager.Level.Entry.X + 1] ==
                    null)
                {
                    GameManager.BattleManager.Exit =
                        (GameObject)
                            Instantiate(GameManager.PrefabManager.Exit, exitPos, Quaternion.identity);
                    GameManager.BattleManager.Exit.GetComponent<tk2dSprite>().SetSprite("Exit-N");
                }
                else if (
                    GameManager.Pathfinding.Grid[GameManager.Level.Entry.Y - 1][GameManager.Level.Entry.X - 1] ==
                    null)
                {
                    exitPos.z -= 2;
                    GameManager.BattleManager.Exit =
                        (GameObject)
                            Instantiate(GameManager.PrefabManager.Exit, exitPos, Quaternion.identity);
                    GameManager.BattleManager.Exit.GetComponent<tk2dSprite>().SetSprite("Exit-S");
                }
                else if (
                    GameManager.Pathfinding.Grid[GameManager.Level.Entry.Y + 1][GameManager.Level.Entry.X - 1] ==
                    null)
                {
                    GameManager.BattleManager.Exit =
                        (GameObject)
                            Instantiate(GameManager.PrefabManager.Exit, exitPos, Quaternion.identity);
                    GameManager.BattleManager.Exit.GetComponent<tk2dSprite>().SetSprite("Exit-W");
                }
                else if (
                    GameManager.Pathfinding.Grid[GameManager.Level.Entry.Y - 1][GameManager.Level.Entry.X + 1] ==
                    null)
                {
                    exitPos.z -= 2;
                    GameManager.BattleManager.Exit =
                        (GameObject)
                            Instantiate(GameManager.PrefabManager.Exit, exitPos, Quaternion.identity);
                    GameManager.BattleManager.Exit.GetComponent<tk2dSprite>().SetSprite("Exit-E");
                }
                else
                {
                    GameManager.BattleManager.Exit =
                        (GameObject)
                            Instantiate(GameManager.PrefabManager.Exit, exitPos, Quaternion.identity);
                    GameManager.BattleManager.Exit.GetComponent<tk2dSprite>().SetSprite("Exit-N");
                }

                GameManager.BattleManager.Hunters[0].hunter.MarkerSprite.SetActive(true);

                GameManager.AddState(GameManager.GameState.Battle);

                BuildLevelContents();

                // Per-battle reset for every hunter: panic cleared, the hunter's own index added
                // to its field's blockers, level and stat-up counters zeroed, and both AP widgets
                // and frames shown.
                foreach (var h in GameManager.BattleManager.Hunters)
                {
                    h.Profile.isPanicking = false;
                    h.Position.data.BlockedByHunter.Add(h.Index);
                    h.hunter.SetCorrectIdleAnimation(GameMechanics.Hunter.BattleStance.Idle);
                    h.Profile.LevelUps = 0;
                    h.Profile.StrengthUps = 0;
                    h.Profile.ConstitutionUps = 0;
                    h.Profile.IntelligenceUps = 0;
                    h.Profile.AimUps = 0;
                    h.Profile.MoralUps = 0;
                    h.Profile.SanityUps = 0;
                    HunterGUI hgui = GameManager.GuiReference.Team.HunterGUIByIndex(h.Index);
                    hgui.AP1.gameObject.SetActive(true);
                    hgui.AP2.gameObject.SetActive(true);
                    hgui.AP1Frame.gameObject.SetActive(true);
                    hgui.AP2Frame.gameObject.SetActive(true);
                }

                // The entering shoutout is always a candidate, plus a night one and a Graveyard
                // one when they apply; after the shuffle, types[0] is a random pick.
                List<ShoutoutType> types = new List<ShoutoutType>();
                types.Add(ShoutoutType.Entering_the_scene);
                if (GameManager.GameTimeSimulator.IsNighttime)
                {
                    types.Add(ShoutoutType.Nacht);
                }
                if (LevelSetting.Equals("Graveyard"))
                {
                    types.Add(ShoutoutType.Friedhof);
                }
                types.Shuffle();

                // The battle is set up and HunterSelected added before NPCs spawn. CurrentGhost
                // then reads Ghosts[0], so loadNPCs must have spawned at least one ghost.
                GameManager.BattleManager.SetupBattle();
                GameManager.AddState(GameManager.GameState.HunterSelected);
                loadNPCs(id);
                GameManager.BattleManager.CurrentGhost = GameManager.BattleManager.Ghosts[0];

                // Allows at most one shoutout per 3 seconds, since each one moves the limiter
                // forward.
                if (Time.time > GameManager.BattleManager.shoutoutLimiter)
                {
                    GameManager.BattleManager.shoutoutLimiter = Time.time + 3f;
                    GameManager.BattleManager.Hunters[0].hunter.Shoutout(
                        GameManager.BattleManager.Hunters[0].Profile.Gender,
                        types[0]);
                }
            }
        }

        /// <summary>
        /// Fixed tutorial start on level 37. Unlike LoadLevel it places no exit and leaves the
        /// hunters' counters as they are. As in LoadLevel, the grid is updated before hunters are
        /// instantiated.
        /// </summary>
        public void loadBattleTutorial()
        {
            GameManager.Level.Load(37);

            Camera.main.GetComponent<tk2dCamera>().ZoomFactor = 2f;
            GameManager.Statistics.StartupCameraZoomFactor = 2f;
            Camera.main.GetComponent<CenterCamera>().CenterNow();

            GameManager.GuiReference.BattleGui.Show();
            GameManager.GameTime.Speed = GameTime.SimulationSpeed.Pause;
            GameManager.SoundManager.Play2DSound(GameManager.SoundManager.enterScene, SoundGroup.Effects);
            GameManager.GuiReference.Team.Show();
            GameManager.GuiReference.MainGui.Budget.Main.SetActive(false);
            GameManager.WallToggler.UpdateList();
            GameManager.CursorManager.ChangeCursor(CursorType.Move, APVariation.One);

            UIPanel hp = GameManager.GuiReference.Team.Hunter1.MainPanel;
            GameManager.GuiReference.Team.TeamSelector.transform.localPosition = hp.transform.localPosition + new Vector3(4, 7, 0);

            GameManager.Pathfinding.UpdateLevelGrid();
            GameManager.BattleManager.InstantiateHunters();

            GameManager.BattleManager.SelectHunter(0, true, true, false);
            GameManager.BattleManager.Hunters[0].hunter.MarkerSprite.SetActive(true);

            GameManager.AddState(GameManager.GameState.Battle);

            BuildLevelContents();

            foreach (var h in GameManager.BattleManager.Hunters)
            {
                h.Position.data.BlockedByHunter.Add(h.Index);
                h.hunter.SetCorrectIdleAnimation(GameMechanics.Hunter.BattleStance.Idle);
                h.hunter.PlayDirectedAnimation();
            }

            // Here the shoutout comes before SetupBattle, the reverse of LoadLevel's order.
            if (Time.time > GameManager.BattleManager.shoutoutLimiter)
            {
                GameManager.BattleManager.shoutoutLimiter = Time.time + 3f;
                GameManager.BattleManager.Hunters[0].hunter.Shoutout(
                    GameManager.BattleManager.Hunters[0].Profile.Gender,
                    ShoutoutType.Entering_the_scene);
            }

            GameManager.BattleManager.SetupBattle();
            GameManager.AddState(GameManager.GameState.HunterSelected);
            loadNPCs(37);
            // CurrentGhost takes the first entry of Ghosts after loadNPCs(37) has spawned the
            // Poltergeist.
            GameManager.BattleManager.CurrentGhost = GameManager.BattleManager.Ghosts[0];
        }

        /// <summary>
        /// Moves the scene objects named MarkerSpawn1 to MarkerSpawn3 and MarkerEntry onto their
        /// fields, 19 units lower on z. GameObject.Find returns null for a missing name, and the
        /// position access then throws.
        /// </summary>
        public void ReplaceMarker()
        {
            GameObject.Find("MarkerSpawn1").transform.position = GameManager.Pathfinding.FieldToPosition(Spawn1, false) -
                                                                 Vector3.forward*19;
            GameObject.Find("MarkerSpawn2").transform.position = GameManager.Pathfinding.FieldToPosition(Spawn2, false) -
                                                                 Vector3.forward*19;
            GameObject.Find("MarkerSpawn3").transform.position = GameManager.Pathfinding.FieldToPosition(Spawn3, false) -
                                                                 Vector3.forward*19;
            GameObject.Find("MarkerEntry").transform.position = GameManager.Pathfinding.FieldToPosition(Entry, false) -
                                                                Vector3.forward*19;
        }

        /// <summary>
        /// Returns the setting names from LevelSettings, leaving out HQ and Boss.
        /// </summary>
        public static List<string> GetAllSettings()
        {
            SimpleDataTable result =
                GameManager.GameDb.QueryGeneric("SELECT Name FROM LevelSettings WHERE Name <> 'HQ' AND Name <> 'Boss'");

            return result.rows.Select(row => DatabaseHelper.Get<string>(row, "Name")).ToList();
        }

        /// <summary>
        /// Builds one "?" per entry, so a list of two settings queries IN (?,?), with the names
        /// bound as parameters rather than joined into the SQL text.
        /// </summary>
        public static List<int> GetLevelForSettings(List<string> list)
        {
            var placeholders = new string[list.Count];
            for (int i = 0; i < list.Count; i++)
            {
                placeholders[i] = "?";
            }

            string fullList = String.Join(",", placeholders);

            SimpleDataTable result =
                GameManager.GameDb.QueryGeneric("SELECT LevelID FROM Levels WHERE LevelSetting IN (" + fullList + ")",
                    list.Cast<object>().ToArray());

            return result.rows.Select(row => DatabaseHelper.Get<int>(row, "LevelID")).ToList();
        }

        #endregion
    }
}
