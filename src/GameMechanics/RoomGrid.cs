/*
 * Tracks a square grid of entity types while rooms are placed by their doors. A room's origin is
 * the level position minus the door's offset inside the room, so CanPlace, DoPlace and UndoPlace
 * align the same door cell with the target cell. DoPlace has no bounds or overlap check, so
 * CanPlace must pass first. GetOpenDoors lists door cells whose outward neighbour is still empty.
 */
using Selnotor.Ghostcontrol.Entities;

using Garvetra.Core;
using Garvetra.Helper;

namespace Selnotor.Ghostcontrol.GameMechanics
{
    public class RoomGrid
    {
        private readonly Room.EntityType[,] _grid;

        private readonly int _gridSize;

        public RoomGrid(int gridSize)
        {
            _grid = new Room.EntityType[gridSize, gridSize];
            _gridSize = gridSize;
        }

        /// <summary>
        /// With a level position of (10, 10) and a door at (2, 0), the origin is (8, 10), so
        /// pattern cell (2, 0) lands on (10, 10). Nothing cells are skipped, so a room's empty
        /// cells never overwrite another room's cells.
        /// </summary>
        public void DoPlace(Room r, Vector2i relativeDoorPos, Vector2i levelPosition)
        {
            var roomPosition = levelPosition - relativeDoorPos;
            for (int x = 0; x < r.Dimensions.X; x++)
            {
                for (int y = 0; y < r.Dimensions.Y; y++)
                {
                    if (r.Pattern[x, y] != Room.EntityType.Nothing)
                    {
                        _grid[roomPosition.X + x, roomPosition.Y + y] = r.Pattern[x, y];
                    }
                }
            }
        }

        /// <summary>
        /// Must use the same room, door offset and level position as the DoPlace it reverses,
        /// because it clears whatever currently occupies those cells.
        /// </summary>
        public void UndoPlace(Room r, Vector2i relativeDoorPos, Vector2i levelPosition)
        {
            var roomPosition = levelPosition - relativeDoorPos;
            for (int x = 0; x < r.Dimensions.X; x++)
            {
                for (int y = 0; y < r.Dimensions.Y; y++)
                {
                    if (r.Pattern[x, y] != Room.EntityType.Nothing)
                    {
                        _grid[roomPosition.X + x, roomPosition.Y + y] = Room.EntityType.Nothing;
                    }
                }
            }
        }

        public bool CanPlace(Room r, Vector2i relativeDoorPos, Vector2i levelPosition)
        {
            var roomPosition = levelPosition - relativeDoorPos;
            for (int x = 0; x < r.Dimensions.X; x++)
            {
                for (int y = 0; y < r.Dimensions.Y; y++)
                {
                    // A cell that the room occupies fails if it is outside 0 to gridSize - 1 on
                    // either axis or is already filled; short-circuiting checks the bounds before
                    // the array is indexed.
                    if (r.Pattern[x, y] != Room.EntityType.Nothing &&
                        (roomPosition.X + x < 0 || roomPosition.Y + y < 0 ||
                         roomPosition.X + x >= _gridSize || roomPosition.Y + y >= _gridSize ||
                         _grid[roomPosition.X + x, roomPosition.Y + y] != Room.EntityType.Nothing))
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        public bool IsEmpty()
        {
            for (int x = 0; x < _gridSize; x++)
            {
                for (int y = 0; y < _gridSize; y++)
                {
                    if (_grid[x, y] != Room.EntityType.Nothing)
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        public System.Collections.Generic.Dictionary<Vector2i, Direction> GetOpenDoors()
        {
            var outDoors = new System.Collections.Generic.Dictionary<Vector2i, Direction>();
            // An empty grid offers one seed at the centre, open in all four directions; a gridSize
            // of 9 gives (4, 4).
            if (IsEmpty())
            {
                outDoors.Add(new Vector2i(_gridSize/2, _gridSize/2), Direction.Top | Direction.Left | Direction.Right | Direction.Bottom);
                return outDoors;
            }

            // Border rows and columns are skipped so that the x ± 1 and y ± 1 neighbour reads stay
            // inside the array; doors on the border are never reported. North checks y - 1 and
            // South checks y + 1.
            for (int x = 1; x < _gridSize - 1; x++)
            {
                for (int y = 1; y < _gridSize - 1; y++)
                {
                    switch (_grid[x, y])
                    {
                        case Room.EntityType.DoorEast:
                            if (_grid[x + 1, y] == Room.EntityType.Nothing)
                                outDoors.Add(new Vector2i(x, y), Direction.Right);
                            continue;
                        case Room.EntityType.DoorWest:
                            if (_grid[x - 1, y] == Room.EntityType.Nothing)
                                outDoors.Add(new Vector2i(x, y), Direction.Left);
                            continue;
                        case Room.EntityType.DoorNorth:
                            if (_grid[x, y - 1] == Room.EntityType.Nothing)
                                outDoors.Add(new Vector2i(x, y), Direction.Top);
                            continue;
                        case Room.EntityType.DoorSouth:
                            if (_grid[x, y + 1] == Room.EntityType.Nothing)
                                outDoors.Add(new Vector2i(x, y), Direction.Bottom);
                            continue;
                    }
                }
            }

            return outDoors;
            
        }
    }
}
