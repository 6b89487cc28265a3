/*
 * Tracks which grid field is under the mouse in battle and HQ scenes and moves a selection marker
 * onto it. When the field changes, it fades nearby walls and shows a tooltip for whatever stands
 * there. Update raycasts each frame and writes the selectedField property, whose setter calls
 * OnSelectNewField only on a change. That handler restores and forgets the previously faded walls.
 * DetectHiddenWalls then gathers the walls of the field's room and of the surrounding cells into
 * _hiddenWalls, and ToggleHiddenWalls tweens them to low alpha. All wall work is skipped unless
 * the wall toggler is in its None state.
 */
using System.Collections.Generic;
using System.Linq;
using Selnotor.Ghostcontrol.Entities;
using Selnotor.Ghostcontrol.Interface;
using Selnotor.Ghostcontrol.Management;
using Garvetra.Core;
using Garvetra.Helper;
using UnityEngine;
using Ray = UnityEngine.Ray;

namespace Selnotor.Ghostcontrol.GameMechanics
{
    public class FieldSelector : MonoBehaviour
    {
        /// <summary>
        /// Starts at (0,0), so a first hover on field (0,0) raises no selection event.
        /// </summary>
        private Vector2i _selectedField = new Vector2i(0,0);

        public Vector2i selectedField
        {
            get { return _selectedField; }
            set
            {
                // Update assigns this every frame, so the equality check keeps OnSelectNewField
                // from rerunning while the mouse stays on one field.
                if (!Equals(_selectedField, value))
                {
                    _selectedField = value;
                    OnSelectNewField(value);
                }
            }
        }

        /// <summary>
        /// Walls that are currently faded, each keyed by its object, with the side of its cell it
        /// sits on. DontCare marks the facing walls found on neighbouring cells.
        /// </summary>
        public Dictionary<GameObject,Direction> _hiddenWalls = new Dictionary<GameObject, Direction>();

        public void OnSelectNewField(Vector2i value)
        {
            // Outside an NPC turn, the walls faded for the old field return to full alpha and the
            // set is emptied before new walls are gathered. During an NPC turn nothing is restored
            // or cleared, so the new field's walls join those already faded.
            if (GameManager.WallToggler.currentState == Wall.None)
            {
                if (!GameManager.ContainsState(GameManager.GameState.NPCTurn))
                {
                    ToggleHiddenWalls(true);
                    Reset();
                }
                DetectHiddenWalls(value);

            }
            

            // In the HQ only the walls are handled; the AP cursor and tooltips are skipped.
            if (GameManager.SceneManager.CurrentScene == SceneManager.Scene.HQ)
                return;

            GameManager.BattleManager.UpdateAPCursor(true);

            // Only sighted ghosts count, hunters count only while alive, and traps match on
            // position alone.
            var gl = GameManager.BattleManager.Ghosts.Where(currentGhost => 
               (
                currentGhost.FieldPosition.GridPosition.X == value.X && 
                currentGhost.FieldPosition.GridPosition.Y == value.Y &&
                currentGhost.Profile.IsSighted)
               ).ToList();

            var tl = GameManager.BattleManager.Traps.Where(currentTrap => 
               (
                currentTrap.Position.X == value.X && 
                currentTrap.Position.Y == value.Y)
               ).ToList();

            var hl = GameManager.BattleManager.Hunters.Where(currentHunter => 
               (
                currentHunter.Position.data.GridPosition.X == value.X &&
                currentHunter.Position.data.GridPosition.Y == value.Y &&
                !currentHunter.Profile.isDead)
               ).ToList();

            // Tooltip priority is ghost, then trap, then hunter. Within a kind the first match
            // wins, and an empty field shows the "nothing" style.
            if (gl.Count != 0)
            {
                if (gl.Count > 1)
                    Debug.Log("mehrere geister auf einem feld!");

                var ghost = gl[0];

                // A TeaRexling's tooltip is taken from the first ghost in the battle's list
                // instead of from itself.
                if (ghost.Profile.ghostType == GhostType.TeaRexling)
                    ghost = GameManager.BattleManager.Ghosts[0];
                
                if (ghost.Profile.IsCaptain)
                    UITooltip.ShowText(TooltipReference.GetGhostTooltip(ghost), "hauptmann");
                else
                    UITooltip.ShowText(TooltipReference.GetGhostTooltip(ghost), "ghost");
            }
            else if (tl.Count != 0)
            {
                UITooltip.ShowText(TooltipReference.GetPlacedTrapToolTip(tl[0]), "trap");
            }
            else if (hl.Count != 0)
            {
                UITooltip.ShowText(TooltipReference.GetHunterToolTip(hl[0]), "hunter");
            }
            else
            {
                UITooltip.ShowText(null, "nothing");
            }
        }

        public void DetectHiddenWalls(Vector2i value) 
        {
            if (GameManager.WallToggler.currentState != Wall.None) return;
            RoomEntity room;
            // Everything below runs only when the field belongs to a room.
            if (GameManager.Level.GetRoom(value, out room))
            {
                // Floor tiles are found by name, with row letters from 'A' and column numbers from
                // 1. For Dimensions (2,3), j runs 'A' to 'C' (65 + 3 = 68 excludes 'D') and i runs
                // 1 to 2, giving A1, A2, B1, B2, C1 and C2.
                for (char j = 'A'; j < 65 + room.Data.Dimensions.Y; j++)
                {
                    for (int i = 1; i <= room.Data.Dimensions.X; i++)
                    {
                        var fName = room.name + "/Floor/" + j + i;

                        var f = GameObject.Find(fName);
                        // Each tile and its children are activated, then its east and south walls
                        // are recorded unless tagged CubicleWall. TryAdd ignores walls already
                        // recorded.
                        f.SetActiveRecursively(true);

                        var wall = f.GetChildByName("WallE");
                        if (wall != null && wall.tag != "CubicleWall")
                            _hiddenWalls.TryAdd(wall.gameObject, Direction.Right);

                        var wall2 = f.GetChildByName("WallS");
                        if (wall2 != null && wall2.tag != "CubicleWall")
                            _hiddenWalls.TryAdd(wall2.gameObject, Direction.Bottom);
                    }
                }
                var rightTop = new Vector2i(1, 1);
                var leftBottom = new Vector2i(-1, -1);
                var rightBottom = new Vector2i(1, -1);
                var leftTop = new Vector2i(-1, 1);
                // Each offset is a sum of diagonal steps, so the 25 entries are exactly the cells
                // within Manhattan distance 4 whose x + y is even. For example, rightTop +
                // rightBottom = (2,0) and leftBottom + leftBottom + leftTop = (-3,-1).
                var fieldDirections = new List<Vector2i>
                {
                    0 + new Vector2i(),
                    0 + new Vector2i() + rightTop,
                    0 + new Vector2i() + rightTop + rightBottom,
                    0 + new Vector2i() + rightTop + leftTop,
                    0 + new Vector2i() + rightBottom,
                    0 + new Vector2i() + leftTop,
                    0 + new Vector2i() + leftBottom + leftTop,
                    0 + new Vector2i() + leftBottom,
                    0 + new Vector2i() + leftBottom + rightBottom,
                    0 + new Vector2i() + rightTop + rightTop,
                    0 + new Vector2i() + rightTop + rightTop + rightBottom,
                    0 + new Vector2i() + rightTop + rightTop + rightBottom + rightBottom,
                    0 + new Vector2i() + rightTop + rightTop + leftTop,
                    0 + new Vector2i() + rightTop + rightTop + leftTop + leftTop,
                    0 + new Vector2i() + rightTop + rightBottom + rightBottom,
                    0 + new Vector2i() + rightTop + leftTop + leftTop,
                    0 + new Vector2i() + rightBottom + rightBottom,
                    0 + new Vector2i() + leftTop + leftTop,
                    0 + new Vector2i() + leftBottom + rightBottom + rightBottom,
                    0 + new Vector2i() + leftBottom + leftTop + leftTop,
                    0 + new Vector2i() + leftBottom + leftBottom,
                    0 + new Vector2i() + leftBottom + leftBottom + rightBottom,
                    0 + new Vector2i() + leftBottom + leftBottom + rightBottom + rightBottom,     
                    0 + new Vector2i() + leftBottom + leftBottom + leftTop,
                    0 + new Vector2i() + leftBottom + leftBottom + leftTop + leftTop                  
                };
                var doors = new List<GameObject>();
                foreach (var direction in fieldDirections)
                {
                    var relative = value + direction;
                    // The grid is indexed row first, as [Y][X], and cells without an object are
                    // skipped.
                    var go = GameManager.Pathfinding.Grid[relative.Y][relative.X];
                    if (go != null)
                    {
                        var wallN = go.GetChildByName("WallN");
                        if(wallN != null && wallN.tag != "CubicleWall") _hiddenWalls.TryAdd(wallN.gameObject, Direction.Top);
                        var wallE = go.GetChildByName("WallE");
                        if (wallE != null && wallE.tag != "CubicleWall") _hiddenWalls.TryAdd(wallE.gameObject, Direction.Right);
                        var wallS = go.GetChildByName("WallS");
                        if (wallS != null && wallS.tag != "CubicleWall") _hiddenWalls.TryAdd(wallS.gameObject, Direction.Bottom);
                        var wallW = go.GetChildByName("WallW");
                        if (wallW != null && wallW.tag != "CubicleWall") _hiddenWalls.TryAdd(wallW.gameObject, Direction.Left);

                        // Door walls are recorded without the CubicleWall test, each together with
                        // the door's side.
                        var wallDoorN = go.GetChildByName("DoorWallN");
                        if (wallDoorN != null)
                        {
                            AddDoorParts(go.gameObject, Direction.Top);
                            _hiddenWalls.TryAdd(wallDoorN.gameObject, Direction.Top);
                        }
                            
                        var wallDoorE = go.GetChildByName("DoorWallE");
                        if (wallDoorE != null)
                        {
                            AddDoorParts(go.gameObject, Direction.Right);
                            _hiddenWalls.TryAdd(wallDoorE.gameObject, Direction.Right);
                        }

                        var wallDoorS = go.GetChildByName("DoorWallS");
                        if (wallDoorS != null)
                        {
                            AddDoorParts(go.gameObject, Direction.Bottom);
                            _hiddenWalls.TryAdd(wallDoorS.gameObject, Direction.Bottom);
                        }

                        var wallDoorW = go.GetChildByName("DoorWallW");
                        if (wallDoorW != null)
                        {
                            AddDoorParts(go.gameObject, Direction.Left);
                            _hiddenWalls.TryAdd(wallDoorW.gameObject, Direction.Left);
                        }
                    }
                }
                // For each recorded wall, the cell one diagonal step away is checked for the wall
                // facing back toward it. For a Right wall on field (5,5), the offset (1,-1) gives
                // (6,4), whose WallW is taken.
                foreach (var w in _hiddenWalls)
                {
                    // Unity reports destroyed objects as null, so walls removed since they were
                    // recorded are skipped.
                    if (w.Key == null) continue;
                    var p = w.Key.transform.parent.position;
                    var parentInfo = GameManager.Pathfinding.PositionToField(p);
                    Vector2i innerOffset;
                    string wallDir;
                    switch (w.Value)
                    {
                        case Direction.Right:
                            innerOffset = new Vector2i(1, -1);
                            wallDir = "WallW";
                            break;
                        case Direction.Bottom:
                            innerOffset = new Vector2i(-1, -1);
                            wallDir = "WallN";
                            break;
                        case Direction.Top:
                            innerOffset = new Vector2i(1, 1);
                            wallDir = "WallS";
                            break;
                        case Direction.Left:
                            innerOffset = new Vector2i(-1, 1);
                            wallDir = "WallE";
                            break;
                        // DontCare entries from an earlier pass have no side and are skipped.
                        default:
                            continue;
                    }

                    parentInfo += innerOffset;

                    var go = GameManager.Pathfinding.Grid[parentInfo.Y][parentInfo.X];
                    if (go != null)
                    {
                        var wall = go.transform.Find(wallDir);
                        if (wall != null && wall.tag != "CubicleWall") doors.Add(wall.gameObject);
                    }
                }
                // These are added only after the loop, because adding to _hiddenWalls while it is
                // being enumerated would throw.
                foreach (var go in doors)
                {
                    _hiddenWalls.TryAdd(go, Direction.DontCare);
                }
                // All gathered walls now fade down to 0.2 alpha.
                ToggleHiddenWalls(false);
            }
               
        }

        void AddDoorParts(GameObject obj, Direction dir)
        {
        }
        
        /// <summary>
        /// true fades the recorded walls up to full alpha and false fades them down to 0.2, each
        /// over one second.
        /// </summary>
        public void ToggleHiddenWalls(bool value)
        {
            if (GameManager.WallToggler.currentState != Wall.None) return;
            const float tweenSpeed = 1;

            float fromVal = value == true ? 0.2f : 1.0f;
            float toVal = value == true ? 1.0f : 0.2f;

            // Rebuilds the dictionary without keys that Unity reports as destroyed, so the
            // component lookups below see only live objects.
            _hiddenWalls =
                _hiddenWalls.Where(w => w.Key != null).ToDictionary(k => k.Key,
                                                                    v => v.Value);


            var wallsToToggle = _hiddenWalls.Select(p => p.Key.GetComponent<tk2dSprite>()).ToList();

            if(wallsToToggle.Count == 0)
                return;

            // Tweens already running on each wall are stopped first, so the new fade does not
            // compete with an earlier one.
            foreach (var wall in _hiddenWalls.Keys)
            {
                iTween.Stop(wall);
            }
            
            foreach (var wall in wallsToToggle)
            {
                iTween.ValueTo(wall.gameObject,
                               iTween.Hash(
                                            "from", wall.color.a == fromVal ? fromVal : wall.color.a,
                                            "to", toVal,
                                            "time", tweenSpeed,
                                            "onupdate", "UpdateSpriteAlpha",
                                            "onupdatetarget", Camera.main.gameObject,
                                            "onupdateadditionalparams", wall));

            }
        }

        void Start()
        {
            // Registers this instance as GameManager's selector and moves the marker whenever the
            // level reports a field selection.
            GameManager.FieldSelector = this;
            GameManager.Level.OnSelectField += PlaceMarker;
        }

        void Update()
        {
            if (GameManager.SceneManager.CurrentScene == SceneManager.Scene.Battle || GameManager.SceneManager.CurrentScene == SceneManager.Scene.HQ)
            {
                // When a MainGUI element is under the mouse, the floor hit is ignored, so hovering
                // a panel hides the marker and restores the cursor.
                Ray r = GameManager.GuiReference.GUIMain.ScreenPointToRay(Input.mousePosition);

                bool hitToolTip = Physics.Raycast(r, Mathf.Infinity, 1 << LayerMask.NameToLayer("MainGUI"));

                RaycastHit hit;
                Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                // Only the Floor layer is hit; its layer index is shifted into a bit mask.
                bool isHit = Physics.Raycast(@ray, out hit, Mathf.Infinity, 1 << LayerMask.NameToLayer("Floor"));

                if (!hitToolTip && isHit)
                {
                    GameManager.CursorManager.DeactivateCursor();
                    var cube = hit.collider.gameObject;
                    var gridposition = cube.transform.position;
                    var cubeInfo = GameManager.Pathfinding.PositionToField(gridposition);
                    PlaceMarker(cubeInfo);
                    SetCorrectMarker();
                    // Assigning the property rather than the field is what fires OnSelectNewField
                    // on a change.
                    selectedField = cubeInfo;
                }
                else
                {
                    GameManager.GuiReference.BattleGui.Marker.SetActive(false);
                    GameManager.CursorManager.ActivateCursor();
                }
                
            }
        }

        static void PlaceMarker(Vector2i field)
        {
            // The marker sits at the field object's position, pushed along z by the
            // MarkerLowZOffset setting.
            GameManager.GuiReference.BattleGui.Marker.transform.position = GameManager.Pathfinding.GetField(field.X, field.Y).transform.position + Vector3.forward * GameManager.Settings.GetFloat("MarkerLowZOffset");
        }

        public void SetCorrectMarker()
        {
            // The marker stays hidden in the HQ even while a floor field is hovered.
            if (GameManager.SceneManager.CurrentScene != SceneManager.Scene.HQ)
                GameManager.GuiReference.BattleGui.Marker.SetActive(true);
            else
                GameManager.GuiReference.BattleGui.Marker.SetActive(false);
        }

        public void Reset()
        {
            // As with the other wall methods, nothing happens unless the wall toggler is in its
            // None state.
            if (GameManager.WallToggler.currentState == Wall.None)
            {
                _hiddenWalls.Clear();
            }
        }
    }
}
