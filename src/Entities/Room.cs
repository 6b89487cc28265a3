/*
 * Describes one room: the identity strings that make up its scene name, its grid dimensions, a
 * per-cell entity pattern, and its fire, visibility and lighting state. Scene helpers find field
 * objects named under the room's Floor node to read doors, windows and walls. Pattern helpers
 * answer door questions from Pattern alone, so SizePattern and filling Pattern must come first.
 * Visibility and lit changes, and the start and end of a fire, call UpdateLighting, which needs
 * Self to be set. Equality and hashing use ID only.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using Selnotor.Ghostcontrol.Management;

using Garvetra.Core;
using Garvetra.Helper;

using UnityEngine;

namespace Selnotor.Ghostcontrol.Entities
{
    [Serializable]
    public class Room
    {
        /// <summary>
        /// Pattern cell kinds; HasDoor and GetDoors map the door values to Direction as North to
        /// Top, East to Right, South to Bottom and West to Left.
        /// </summary>
        public enum EntityType
        {
            // Leeres Feld
            Nothing = 0,

            // Normales Raumfeld
            Floor = 1,

            // Normale Türe
            DoorNorth = 2,

            // Normale Türe
            DoorEast = 3,

            // Normale Türe
            DoorSouth = 4,

            // Normale Türe
            DoorWest = 5,

            // Fenster
            WindowNorth = 6,

            // Fenster
            WindowEast = 7,

            // Fenster
            WindowSouth = 8,

            // Fenster
            WindowWest = 9,
        }

        [SerializeField]
        public int ID;

        [SerializeField]
        public string RoomType;

        [SerializeField]
        public string RoomStyle;

        [SerializeField]
        public string RoomSize;

        public GameObject Self;

        /// <summary>
        /// The remaining rounds of fire; a positive value means burning. ablaze sets it to 2, and
        /// reduceBurning keeps decrementing it below zero, which isBurning still reads as not
        /// burning.
        /// </summary>
        public int isBurningRounds;

        [SerializeField]
        public Vector2i Dimensions = new Vector2i();

        private bool _IsVisible;

        public int motionSensorRounds;

        private bool _IsLit;

        public string Name;

        /// <summary>
        /// Indexed [x, y] with x below Dimensions.X and y below Dimensions.Y; it stays null until
        /// SizePattern runs.
        /// </summary>
        public EntityType[,] Pattern;

        /// <summary>
        /// Matches the ID-only Equals, so rooms with the same ID count as the same dictionary or
        /// set key.
        /// </summary>
        public override int GetHashCode()
        {
            return ID;
        }

        public bool IsVisible
        {
            get
            {
                return _IsVisible;
            }
            set
            {
                _IsVisible = value;
                UpdateLighting();               
            }
        }

        public bool IsLit
        {
            get
            {
                return _IsLit;
            }
            set
            {
                _IsLit = value;
                UpdateLighting();
            }
        }

        /// <summary>
        /// Returns fields in row-major order, for example A1, A2, B1, B2, C1, C2 for a room 2 wide
        /// and 3 tall; a name with no object adds a null entry.
        /// </summary>
        public List<GameObject> GetAllFields()
        {
            var fields = new List<GameObject>();
            var roomName = GetRoomName();
            // 65 is the code of 'A', so the loop covers exactly Dimensions.Y letters: a Y of 3
            // stops before 'D'.
            for (char r = 'A'; r < 65+Dimensions.Y; r++)
            {
                for (int c = 1; c <= Dimensions.X; c++)
                {
                    var field = GameObject.Find(roomName + "/Floor/" + r.ToString() + c.ToString());
                    fields.Add(field);
                }
            }

            return fields;
        }

        public bool isBurning()
        {
            return isBurningRounds > 0;
        }

        /// <summary>
        /// Starting a fire sets two rounds and recomputes the tint; re-igniting a room that is
        /// already burning only resets the count to 2.
        /// </summary>
        public void ablaze()
        {
            if (isBurningRounds <= 0)
            {
                isBurningRounds = 2;
                UpdateLighting();
            }
            else
            {
                isBurningRounds = 2;
            }
        }

        /// <summary>
        /// Each call removes one round; once the count is zero or below, every call recomputes the
        /// tint, including the call that ends the fire.
        /// </summary>
        public void reduceBurning()
        {
            isBurningRounds = isBurningRounds - 1;
            if (isBurningRounds <= 0)
            {
                UpdateLighting();
            }
        }

        /// <summary>
        /// Builds a text grid from the scene with one line per row letter and a two-letter token
        /// plus a space per column. Doors take precedence over windows, then XX for a field tagged
        /// Dummy, otherwise FF; a 2x1 room with a north door at A1 gives "DN FF " and a newline. It
        /// also stores the room name in Name, and every field object must exist.
        /// </summary>
        public String GetPattern()
        {
            var sb = new StringBuilder();
            Name = GetRoomName();
            for (char r = 'A'; r < 65+Dimensions.Y; r++)
            {
                for (int c = 1; c <= Dimensions.X; c++)
                {
                    var field = GameObject.Find(Name + "/Floor/" + r.ToString() + c.ToString());
                    if (HasDoor(field))
                    {
                        sb.Append(GetDoorString(field));
                    }
                    else if (HasWindow(field))
                    {
                        sb.Append(getWindowString(field));
                    }
                    else if (field.tag == "Dummy")
                    {
                        sb.Append("XX");
                    }
                    else
                    {
                        sb.Append("FF");
                    }
                    sb.Append(" ");
                }
                sb.Append(Environment.NewLine);
            }
            return sb.ToString();
        }

        private static bool HasDoor(GameObject field)
        {
            var door = field.GetComponent<Door>();
            return door != null;
        }

        /// <summary>
        /// A Direction other than the four single sides throws, with "field" as the parameter name.
        /// </summary>
        private static string GetDoorString(GameObject field)
        {
            var door = field.GetComponent<Door>();

            switch (door.Direction)
            {
                case Direction.Right:
                    return "DE";
                case Direction.Top:
                    return "DN";
                case Direction.Bottom:
                    return "DS";
                case Direction.Left:
                    return "DW";
                default:
                    throw new ArgumentOutOfRangeException("field");
            }
        }

        public bool HasWindow(GameObject field)
        {
            var window = field.GetComponent<Window>();
            return (window != null);
        }

        private String getWindowString(GameObject field)
        {
            var window = field.GetComponent<Window>();
            switch (window.Direction)
            {
                case Direction.Right:
                    return "WE";
                case Direction.Top:
                    return "WN";
                case Direction.Bottom:
                    return "WS";
                case Direction.Left:
                    return "WW";
                default:
                    throw new ArgumentOutOfRangeException("field");
            }
        }

        /// <summary>
        /// Allocates a fresh pattern sized from the current Dimensions, with every cell Nothing
        /// because Nothing is 0; existing cells are discarded.
        /// </summary>
        public void SizePattern()
        {
            Pattern = new EntityType[Dimensions.X, Dimensions.Y];
        }

        /// <summary>
        /// True when any cell holds the door type for that side. A direction with no entry in the
        /// map, such as a combined flag, returns false, and short-circuiting keeps Pattern from
        /// being read in that case.
        /// </summary>
        public bool HasDoor(Direction direction)
        {
            var entities = new Dictionary<Direction, EntityType>
                               {
                                   { Direction.Top, EntityType.DoorNorth }, { Direction.Right, EntityType.DoorEast },
                                   { Direction.Bottom, EntityType.DoorSouth }, { Direction.Left, EntityType.DoorWest }
                               };
            for (var x = 0; x < Dimensions.X; x++)
            {
                for (var y = 0; y < Dimensions.Y; y++)
                {
                    if (entities.ContainsKey(direction) && Pattern[x, y] == entities[direction])
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// The parts are joined with no separator; type T, style M, size 2 and ID 14 give "TM214",
        /// the prefix used for field object paths.
        /// </summary>
        public string GetRoomName()
        {
            return RoomType + RoomStyle + RoomSize + ID;
        }

        protected bool Equals(Room other)
        {
            return ID == other.ID;
        }

        public override bool Equals(object o)
        {
            if (ReferenceEquals(null, o)) return false;
            if (ReferenceEquals(this, o)) return true;
            // Requires an exact runtime type match, so a subclass instance with the same ID is not
            // equal.
            if (o.GetType() != GetType()) return false;
            return Equals((Room)o);
        }

        /// <summary>
        /// Keys are pattern indices, not world or grid positions; windows, floor and empty cells
        /// are skipped.
        /// </summary>
        public Dictionary<Vector2i, Direction> GetDoors()
        {
            var doors = new Dictionary<Vector2i, Direction>();
            for (int x = 0; x < Dimensions.X; x++)
            {
                for (int y = 0; y < Dimensions.Y; y++)
                {
                    switch (Pattern[x, y])
                    {
                        case EntityType.DoorEast:
                            doors.Add(new Vector2i(x, y), Direction.Right);
                            break;

                        case EntityType.DoorWest:
                            doors.Add(new Vector2i(x, y), Direction.Left);
                            break;

                        case EntityType.DoorNorth:
                            doors.Add(new Vector2i(x, y), Direction.Top);
                            break;

                        case EntityType.DoorSouth:
                            doors.Add(new Vector2i(x, y), Direction.Bottom);
                            break;
                    }
                }
            }
            return doors;
        }

        /// <summary>
        /// ORs each side that has at least one door onto DontCare; doors on the left and top give
        /// Left | Top. Each side check rescans the whole pattern.
        /// </summary>
        private Direction GetRoomDoorDirections()
        {
            var out_dirs = Direction.DontCare;
            if (HasDoor(Direction.Left))
                out_dirs |= Direction.Left;
            if (HasDoor(Direction.Right))
                out_dirs |= Direction.Right;
            if (HasDoor(Direction.Top))
                out_dirs |= Direction.Top;
            if (HasDoor(Direction.Bottom))
                out_dirs |= Direction.Bottom;
            return out_dirs;
        }

        /// <summary>
        /// Matches a direct child named Wall plus the side letter (WallN, WallW, WallE, WallS) and
        /// returns it through wall; otherwise wall is null. A direction that is not a single side
        /// throws before any search.
        /// </summary>
        public static bool FieldHasWall(GameObject field, Direction direction, out GameObject wall)
        {
            char side;
            switch (direction)
            {
                case Direction.Top:
                    side = 'N';
                    break;

                case Direction.Left:
                    side = 'W';
                    break;

                case Direction.Right:
                    side = 'E';
                    break;

                case Direction.Bottom:
                    side = 'S';
                    break;

                default:
                    throw new ArgumentOutOfRangeException("direction");
            }
            for (var i = 0; i < field.transform.childCount; i++)
            {
                wall = field.transform.GetChild(i).gameObject;
                if (wall.name == "Wall" + side)
                {
                    return true;
                }
            }

            wall = null;
            return false;
        }

        public static bool FieldHasWall(GameObject field)
        {
            for (var i = 0; i < field.transform.childCount; i++)
            {
                var side = 'N';
                if (field.transform.GetChild(i).name == "Wall" + side)
                {
                    return true;
                }

                side = 'W';
                if (field.transform.GetChild(i).name == "Wall" + side)
                {
                    return true;
                }

                side = 'E';
                if (field.transform.GetChild(i).name == "Wall" + side)
                {
                    return true;
                }

                side = 'S';
                if (field.transform.GetChild(i).name == "Wall" + side)
                {
                    return true;
                }
            }

            return false;
        }

        public static bool FieldHasDoor(GameObject field)
        {
            var door = field.GetComponent<Door>();
            if (door == null)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// The found Door is passed out even when its direction does not match, so a false result
        /// can still come with a non-null door.
        /// </summary>
        public static bool FieldHasDoor(GameObject field, Direction direction, out Door door)
        {
            door = field.GetComponent<Door>();
            if (door == null)
            {
                return false;
            }

            return door.Direction == direction;
        }

        /// <summary>
        /// The default GetComponentsInChildren skips inactive descendants, so a window under an
        /// inactive object does not count.
        /// </summary>
        public bool HasAnyWindow()
        {
            var windows = Self.GetComponentsInChildren<Window>().ToList();
            return windows.Count>0;
        }

        /// <summary>
        /// Chooses one tint and applies it to all tk2dSprite and tk2dAnimatedSprite components
        /// under Self. Hidden rooms get fog. Visible rooms use the day rule (Lit or Day) unless the
        /// night rule applies, where fire beats lit, lit beats a window, and a window beats plain
        /// unlit night. Fire therefore shows only under the night rule.
        /// </summary>
        public void UpdateLighting()
        {
            Color color;
            if (!IsVisible)
            {
                color = GameManager.TintColors.FogOfWar;
            }
            else
            {
                // In level 37, room 112 always uses the night rule and every other room the day
                // rule; in other levels, night time selects the night rule. For example, at night
                // in level 12 every room takes the second branch.
                if ((ID != 112 || GameManager.Level.LevelID != 37) &&
                    (!GameManager.GameTimeSimulator.IsNighttime || GameManager.Level.LevelID == 37))
                {
                    color = IsLit ? GameManager.TintColors.Lit : GameManager.TintColors.Day;
                }
                else
                {
                    if (isBurningRounds > 0)
                    {
                        color = GameManager.TintColors.Ablazed;
                    }
                    else if (IsLit)
                    {
                        color = GameManager.TintColors.Lit;
                    }
                    else if (HasAnyWindow())
                    {
                        color = GameManager.TintColors.WindowNight;
                    }
                    else
                    {
                        color = GameManager.TintColors.UnlitNight;
                    }
                }
            }

            // Passing true includes inactive sprites, so they already carry the tint when
            // activated later.
            var normalSprites = Self.GetComponentsInChildren<tk2dSprite>(true).ToList();
            var animSprites = Self.GetComponentsInChildren<tk2dAnimatedSprite>(true).ToList();

            foreach (var renderer in normalSprites)
            {
                    renderer.color = color;
            }

            foreach (var sprite in animSprites)
            {
                sprite.color = color;
            }
        }
    }
}
