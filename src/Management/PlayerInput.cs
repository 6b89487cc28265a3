/*
 * Turns the player's mouse and keyboard input during battle into BattleManager calls. CheckInput
 * reads Unity's per-frame down events and does nothing while Waiting or NPCTurn is set. A left
 * click on an active marker goes to UserCommand, which uses the chosen battle action and whether
 * the clicked field is occupied to select a hunter, move, attack, or use a trap, light or door.
 * Attack and move first add Waiting, and that keeps CheckInput idle until the state is removed.
 * Number keys choose the current action, which the next left click then carries out.
 */
using System;
using System.Linq;
using Selnotor.Ghostcontrol.GameMechanics;
using Selnotor.Ghostcontrol.Interface;
using Garvetra.Helper;
using Garvetra.Pathfinding.Core;
using UnityEngine;

namespace Selnotor.Ghostcontrol.Management
{
    public class PlayerInput
    {
        /// <summary>
        /// GetKeyDown and GetMouseButtonDown are true only in the frame of the press, so this has
        /// to run every frame or presses are lost.
        /// </summary>
        public void CheckInput()
        {
            // While the game is waiting for an action to finish or the NPCs are taking their turn,
            // all player input is ignored.
            if (GameManager.ContainsState(GameManager.GameState.Waiting) ||
                GameManager.ContainsState(GameManager.GameState.NPCTurn)) 
                return;


            // A click only counts while the field marker is shown in the hierarchy; without the
            // marker the left click falls through to the keyboard checks.
            if (Input.GetMouseButtonDown(0) && GameManager.GuiReference.BattleGui.Marker.activeInHierarchy)
            {
                Debug.Log("usercommand1");
                UserCommand();
            }
            else if (Input.GetMouseButtonDown(1))
            {
                // A dead or panicking hunter cannot cycle cursor actions, and the return skips the
                // keyboard checks for this frame.
                if (GameManager.BattleManager.CurrentHunter.Profile.isDead ||
                    GameManager.BattleManager.CurrentHunter.Profile.isPanicking)
                    return;

                GameManager.BattleManager.NextCursorAction();
                return;
            }

            // If no key went down this frame, none of the GetKeyDown checks below can be true, so
            // they are skipped.
            if (!Input.anyKeyDown)
                return;

            // Guard 
            if (Input.GetKeyDown(KeyCode.Space))
            {
                GameManager.BattleManager.CurrentHunterGuard();
                return;
            }

            // Open The relevant hunters inventory
            if (Input.GetKeyDown(KeyCode.I))
            {
                var hunterGui = GameManager.GuiReference.Team.HunterGUIByIndex(
                    GameManager.BattleManager.CurrentHunter.Index);
                var openHunterBySlot = hunterGui.MainPanel.GetComponent<OpenHunterBySlotInBattle>();
                openHunterBySlot.Hunter = GameManager.BattleManager.CurrentHunter;
                openHunterBySlot.OpenHunterInventory();
                return;
            }

            // Select next available hunter
            if (Input.GetKeyDown(KeyCode.Tab))
            {
                // Tab has no return, so a Return or number key pressed in the same frame is still
                // handled after the hunter is switched.
                GameManager.BattleManager.SelectNextAvailableHunter();
            }

            // End Turn
            if (Input.GetKeyDown(KeyCode.Return))
            {
                // The number-key checks below form one else-if chain, so only the first matching
                // key in a frame is used.
                GameManager.BattleManager.EndTurn();
                return;
            }

            // Select action: attack / move 
            if (Input.GetKeyDown(KeyCode.Alpha1))
            {
                // Moving needs only movement points, but attacking needs an action point, so
                // either one is enough to enter this mode; when both are used up a red message is
                // shown instead.
                if (GameManager.BattleManager.CurrentHunter.Profile.CanConsumeAP() ||
                    GameManager.BattleManager.CurrentHunter.Profile.CurrentMPs > 0)
                {
                    // Each action choice follows the same order: clear the previous action in the
                    // hunting bar, press the new button without the click flag, reset the
                    // highlighted range, then refresh the AP cursor.
                    GameManager.BattleManager.ResetCurrentActionInHuntingBar();
                    GameManager.BattleManager.HuntingBarClicked(HuntingBar.Button.MoveWeapon, false);
                    GameManager.BattleManager.HighlightActionRange(false, -1);
                    GameManager.BattleManager.UpdateAPCursor(true);
                }
                else
                {
                    GameManager.ScrollingCombatText.HUDText(GameManager.Localization.GetString("SCTActionpointsempty"),
                        Color.red, 0.5f);
                }
            }

            // Select action: place trap  
            else if (Input.GetKeyDown(KeyCode.Alpha2))
            {
                // Placing a trap is refused with a message unless the hunter wields a trap, and
                // then unless an action point is left.
                if (GameManager.BattleManager.CurrentHunter.Profile.wieldsTrap())
                {
                    if (GameManager.BattleManager.CurrentHunter.Profile.CanConsumeAP())
                    {
                        GameManager.BattleManager.ResetCurrentActionInHuntingBar();
                        GameManager.BattleManager.HuntingBarClicked(HuntingBar.Button.SetTrap, false);
                        GameManager.BattleManager.HighlightActionRange(false, -1);
                        GameManager.BattleManager.UpdateAPCursor(true);
                    }
                    else
                    {
                        GameManager.ScrollingCombatText.HUDText(
                            GameManager.Localization.GetString("SCTActionpointsempty"), Color.white, 0.5f);
                    }
                }
                else
                {
                    GameManager.ScrollingCombatText.HUDText(GameManager.Localization.GetString("SCTNoTrapEquipped"),
                        Color.white, 0.5f);
                }
            }

            // Select action: pick up trap  
            else if (Input.GetKeyDown(KeyCode.Alpha3))
            {
                if (GameManager.BattleManager.CurrentHunter.Profile.CanConsumeAP())
                {
                    GameManager.BattleManager.ResetCurrentActionInHuntingBar();
                    GameManager.BattleManager.HuntingBarClicked(HuntingBar.Button.PickupTrap, false);
                    GameManager.BattleManager.HighlightActionRange(false, -1);
                    GameManager.BattleManager.UpdateAPCursor(true);
                }
                else
                {
                    GameManager.ScrollingCombatText.HUDText(GameManager.Localization.GetString("SCTActionpointsempty"),
                        Color.white, 0.5f);
                }
            }

            // Select action: open/close door   
            else if (Input.GetKeyDown(KeyCode.Alpha4))
            {
                // The door action is chosen with no AP or equipment check here.
                GameManager.BattleManager.ResetCurrentActionInHuntingBar();
                GameManager.BattleManager.HuntingBarClicked(HuntingBar.Button.Door, false);
                GameManager.BattleManager.HighlightActionRange(false, -1);
                GameManager.BattleManager.UpdateAPCursor(true);
            }

            // Select action: Enter / Leave light   
            else if (Input.GetKeyDown(KeyCode.Alpha5))
            {
                // The light action is only offered at night and skips the range-highlight reset
                // that the other actions do; by day the key does nothing.
                if (GameManager.GameTimeSimulator.IsNighttime)
                {
                    GameManager.BattleManager.ResetCurrentActionInHuntingBar();
                    GameManager.BattleManager.HuntingBarClicked(HuntingBar.Button.Light, false);
                    GameManager.BattleManager.UpdateAPCursor(true);
                }
            }

            // Show key bindings
            else if (Input.GetKeyDown(KeyCode.H))
            {
                // Two dialogs are shown in a row, first a fixed text and then the localized
                // keybindings header and text, where each literal backslash-n sequence is turned
                // into the platform newline.
                GameManager.GuiReference.Tutorial.Show("Tastaturbelegung", "1-4: Aktion auswählen (Bewegen, Falle, Licht, Tür)\nI: Inventar öffnen (ausgewählter Jäger)\n\nTab: Nächsten Geisterjäger auswählen\nReturn: Runde Beenden\nLeertaste: Bewachen\nRechtsklick: Nächste Aktion", true);
                GameManager.TutorialWaitingForClick = true;
                GameManager.GuiReference.Tutorial.Show(GameManager.Localization.GetString("Keybindingsheader"), GameManager.Localization.GetString("Keybindings").Replace("\\n", Environment.NewLine), true);
                
            }
        }


        /*
     * Called, whenever someone clicks on a field
     */
        public void UserCommand()
        {
            // With a hunter selected, a click acts on the chosen action; otherwise the click can
            // only select a hunter on an occupied field.
            if (GameManager.ContainsState(GameManager.GameState.HunterSelected))
            {
                if (!GameManager.ContainsState(GameManager.GameState.Waiting))
                {
                    // The hunter's own action is reset before the click is handled, whichever
                    // branch runs below.
                    GameManager.BattleManager.CurrentHunter.hunter.CurrentAction = GameMechanics.Hunter.BattleAction.Nothing;

                    // The field counts as free here with the third flag set to true; free fields
                    // go to the action switch and occupied ones to the selection switch below.
                    if (!GameManager.BattleManager.FieldOccuppied(GameManager.FieldSelector.selectedField, false, true))
                    {
                        // For a dead or panicking hunter this returns before the final
                        // UpdateAPCursor call, so the cursor is not refreshed.
                        if (GameManager.BattleManager.CurrentHunter.Profile.isDead ||
                            GameManager.BattleManager.CurrentHunter.Profile.isPanicking)
                            return;
                        // This switch has no default, so a click on a free field with no matching
                        // action does nothing except refresh the cursor.
                        switch (GameManager.BattleManager.CurrentAction)
                        {
                            case BattleManager.BattleAction.Attack:
                                // An attack needs an action point; AttackHunter then sets Waiting
                                // before the attack begins.
                                if (GameManager.BattleManager.CurrentHunter.Profile.CanConsumeAP())
                                {
                                    AttackHunter(GameManager.FieldSelector.selectedField);

                                }
                                else
                                {
                                    GameManager.ScrollingCombatText.HUDText(
                                        GameManager.Localization.GetString("SCTActionpointsempty"), Color.white, 1f);
                                }
                                break;
                            case BattleManager.BattleAction.Move:
                                // Occupancy is checked again with the third flag false, so a field
                                // that passed the first test can still be refused for movement.
                                if (!GameManager.BattleManager.FieldOccuppied(GameManager.FieldSelector.selectedField,
                                    false, false))
                                {
                                    MoveHunter(GameManager.FieldSelector.selectedField);
                                }
                                else
                                {
                                    GameManager.ScrollingCombatText.HUDText(
                                        GameManager.Localization.GetString("SCTFieldOccupied"), Color.white, 1f);
                                }
                                break;
                            case BattleManager.BattleAction.PlaceTrap:
                                GameManager.BattleManager.Trap(GameManager.FieldSelector.selectedField, "place", false);
                                break;
                            case BattleManager.BattleAction.PickupTrap:
                                // Picking up a trap is blocked while the inventory is full,
                                // because the trap has to go somewhere.
                                if (!GameManager.BattleManager.CurrentHunter.Profile.Inventory.IsFull)
                                {
                                    GameManager.BattleManager.Trap(GameManager.FieldSelector.selectedField, "pickup",
                                        false);
                                }
                                else
                                {
                                    // FormatEx takes the whole key with its l: prefix and
                                    // DefaultResources, unlike the plain Localization lookups used
                                    // elsewhere.
                                    var message = "l:SCTInventoryFull".FormatEx(GameManager.DefaultResources);
                                    GameManager.ScrollingCombatText.HUDText(message, Color.white, .5f);
                                }
                                break;
                            case BattleManager.BattleAction.UseLight:
                                GameManager.BattleManager.UseLight(GameManager.FieldSelector.selectedField, false);
                                break;
                            case BattleManager.BattleAction.UseDoor:
                                GameManager.BattleManager.UseDoor(GameManager.FieldSelector.selectedField, false, false,
                                    false);
                                GameManager.BattleManager.HighlightActionRange(false, -1);
                                break;
                        }
                    }
                    else
                    {
                        // On an occupied field, light and door act on the hunter's own field when
                        // the hunter clicks itself, while a click on another occupant selects that
                        // hunter.
                        switch (GameManager.BattleManager.CurrentAction)
                        {
                            case BattleManager.BattleAction.UseLight:
                                // Clicking the current hunter's own grid position toggles the
                                // light there with the self flag true.
                                if (GameManager.BattleManager.CurrentHunter.Position.data.GridPosition.Equals(
                                    GameManager.FieldSelector.selectedField))
                                {
                                    if (GameManager.BattleManager.CurrentHunter.Profile.isDead ||
                                        GameManager.BattleManager.CurrentHunter.Profile.isPanicking)
                                        break;
                                    GameManager.BattleManager.UseLight(GameManager.FieldSelector.selectedField, true);
                                }
                                else
                                {
                                    SelectHunter(GameManager.FieldSelector.selectedField);
                                }
                                break;
                            case BattleManager.BattleAction.UseDoor:
                                if (GameManager.BattleManager.CurrentHunter.Profile.isDead ||
                                    GameManager.BattleManager.CurrentHunter.Profile.isPanicking)
                                    break;
                                if (
                                    GameManager.BattleManager.CurrentHunter.Position.data.GridPosition.Equals(
                                        GameManager.FieldSelector.selectedField))
                                    GameManager.BattleManager.UseDoor(GameManager.FieldSelector.selectedField, true,
                                        false, false);
                                else
                                {
                                    SelectHunter(GameManager.FieldSelector.selectedField);
                                }
                                // The highlighted range is reset after both the door use and the
                                // selection of another hunter.
                                GameManager.BattleManager.HighlightActionRange(false, -1);
                                break;
                            case BattleManager.BattleAction.PlaceTrap:
                                if (GameManager.BattleManager.CurrentHunter.Profile.isDead ||
                                    GameManager.BattleManager.CurrentHunter.Profile.isPanicking)
                                    break;
                                GameManager.BattleManager.Trap(GameManager.FieldSelector.selectedField, "place", false);
                                break;
                            case BattleManager.BattleAction.PickupTrap:
                                if (GameManager.BattleManager.CurrentHunter.Profile.isDead ||
                                    GameManager.BattleManager.CurrentHunter.Profile.isPanicking)
                                    break;
                                GameManager.BattleManager.Trap(GameManager.FieldSelector.selectedField, "pickup", false);
                                break;
                            // Move, Attack and any other action on an occupied field just select
                            // the unit standing there.
                            default:
                                SelectHunter(GameManager.FieldSelector.selectedField);
                                break;
                        }
                    }
                }
            }
            else // no unit is selected yet ( user input selects the first unit )
            {
                // With no hunter selected yet, only an occupied field can select one; clicks on
                // empty fields do nothing but refresh the cursor.
                if (GameManager.BattleManager.FieldOccuppied(GameManager.FieldSelector.selectedField, false, false))
                {
                    SelectHunter(GameManager.FieldSelector.selectedField);
                }
            }
            // Runs after every handled click, except the early return for a dead or panicking
            // hunter, so the AP cursor matches the new state.
            GameManager.BattleManager.UpdateAPCursor(true);
        }

        static void AttackHunter(Vector2i field)
        { 
            // Waiting is set before the attack starts, so CheckInput ignores further input while
            // it plays out.
            GameManager.AddState(GameManager.GameState.Waiting);
            GameManager.BattleManager.CurrentHunter.hunter.Attack(
                GameManager.BattleManager.CurrentHunter.Position.data.GridPosition, field);
        }
        static void MoveHunter(Vector2i field)
        {
            // As with attacks, Waiting blocks input until the move has finished and the state is
            // cleared.
            GameManager.AddState(GameManager.GameState.Waiting);

            // The path search uses filters that block walls and decoration on edges and apply the
            // named vertex rule to fields.
            var edgeFilter =
                new FilterEdges<EdgeData, VertexData>(
                    PathFindingFilter.EdgeFilterBlockWallsAndDecoration);
            var vertexFilter =
                new FilterVertex<VertexData>(PathFindingFilter.VertexFilterBlockAllButIgnoreNotSighted);
            GameManager.BattleManager.CurrentHunter.hunter.MoveToField(
                GameManager.BattleManager.CurrentHunter.Position.data.GridPosition, field, edgeFilter: edgeFilter,
                vertexFilter: vertexFilter);
        }
        /// <summary>
        /// The hunter is selected first and the state added after, so later clicks take the
        /// HunterSelected branch of UserCommand.
        /// </summary>
        private static void SelectHunter(Vector2i field)
        {
            GameManager.BattleManager.SelectHunterByField(field, true, false);
            GameManager.AddState(GameManager.GameState.HunterSelected);
        }
    }
}
