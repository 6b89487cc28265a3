/*
 * Runs a scripted, step-by-step tutorial battle on top of GameManager's battle systems. SetStep
 * sets up each numbered step: the allowed actions, the target grid fields, AP values, hunting-bar
 * buttons and the localized tutorial text. Update runs every frame and watches for the condition
 * that ends the current step. A step advances either on a timer set by
 * TriggerNextStepInSomeSeconds or through triggerNextStepOnDone, which fires once the game leaves
 * its Waiting state. Player input goes from Update to CheckInput and then CheckUserCommand, which
 * act only on allowedActions and targetFields. initialize must run before Update, and CleanUp
 * destroys the marker and resets the step.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selnotor.Ghostcontrol.GameMechanics;
using Garvetra.Helper;
using Garvetra.Pathfinding;
using Garvetra.Pathfinding.Core;
using UnityEngine;
using Selnotor.Ghostcontrol.Entities;
using Selnotor.Ghostcontrol.Inventory;

namespace Selnotor.Ghostcontrol.Management
{
    public class Tutorial1
    {
        /// <summary>
        /// Marker object that sits over targetFields[0]. initialize creates it, SetStep hides it
        /// whenever noMarker is set, and CleanUp destroys it.
        /// </summary>
        public GameObject fieldMarker;
        /// <summary>
        /// Seconds left before Update moves to the next step. It only counts down while above zero,
        /// so zero or less means no timed advance is pending.
        /// </summary>
        float nextStepCounter = 0;

        /// <summary>
        /// Fields the player may act on in the current step. Index 0 is the goal field: the marker
        /// goes there, and only actions on it end the step. Other entries are accepted clicks that
        /// do not end the step.
        /// </summary>
        List<Vector2i> targetFields = new List<Vector2i>();
        /// <summary>
        /// Actions the current step permits; SetStep clears it every time. Its count also matters:
        /// a move onto the goal only ends the step when Move is the sole entry.
        /// </summary>
        List<BattleManager.BattleAction> allowedActions = new List<BattleManager.BattleAction>();

        /// <summary>
        /// Current tutorial step. SetStep handles values 1 through 15.
        /// </summary>
        int step = 0;

        /// <summary>
        /// When set, Update advances on the first frame with no Waiting state. This lets an action
        /// that added Waiting play out before the next step starts. SetStep clears it.
        /// </summary>
        bool triggerNextStepOnDone = false;

        /// <summary>
        /// Persists across steps until a case sets it again. Steps 8 to 11 keep the true value from
        /// step 7, so they need no target fields for the marker.
        /// </summary>
        bool noMarker = false;

        /// <summary>
        /// Phase of the step 3 AP flash; true means the AP icons were shown on the last toggle.
        /// </summary>
        bool flashedLastRound = false;

        /// <summary>
        /// Seconds until the next step 3 flash toggle.
        /// </summary>
        float flashCounter = 0;

        public Tutorial1()
        {
        }

        /// <summary>
        /// Closes hunter inventories and spawns the field marker at Grid[50][34], which is row 50,
        /// column 34 in the Grid[Y][X] indexing used elsewhere. It then enters step 1, limits the
        /// battle to one ghost with 2 life, and switches the tutorial panel to the ghost tutor.
        /// </summary>
        public void initialize()
        {
            // close inventory
			GameManager.GuiReference.HunterInventories.CloseAll();

            Vector3 pos = GameManager.Pathfinding.Grid[50][34].gameObject.transform.position;
            fieldMarker = GameObject.Instantiate(GameManager.PrefabManager.BattleTutorial1FieldMarker, pos, Quaternion.identity) as GameObject;

            allowedActions.Clear();
            SetStep(1);

            // Step 12 decides success by comparing Ghosts[0].Profile.life before and after an
            // attack, so the ghost needs life that a hit can lower.
            GameManager.BattleManager.ghostCount = 1;
            GameManager.BattleManager.Ghosts[0].Profile.life = 2;

            GameManager.GuiReference.Tutorial.Tutor.gameObject.SetActive(false);
            GameManager.GuiReference.Tutorial.GeistTutor.gameObject.SetActive(true);
        }

        /// <summary>
        /// Per-frame driver. It first checks the timer and the done-trigger, then handles input,
        /// then checks the watch condition of the current step. Both advances cannot fire in the
        /// same frame from one trigger, because SetStep clears triggerNextStepOnDone.
        /// </summary>
        public void Update()
        {
            GameManager.BattleManager.UpdateAPCursor(true);

			// Example: TriggerNextStepInSomeSeconds(3) sets 3. Each frame subtracts deltaTime, so
			// at 60 fps it reaches zero after about 180 frames. SetStep(step + 1) then runs once
			// and the counter stays non-positive.
			if (nextStepCounter > 0)
            {
                nextStepCounter -= Time.deltaTime;

                if (nextStepCounter <= 0)
                {
                    SetStep(step + 1);
                }
            }

            if (triggerNextStepOnDone)
            {
                if (!GameManager.ContainsState(GameManager.GameState.Waiting))
                {
                    SetStep(step + 1);
                }
            }

            Hunter hunter = GameManager.BattleManager.CurrentHunter;

            // Input is ignored while an action plays out (Waiting) or during the NPC's turn.
            if (!GameManager.ContainsState(GameManager.GameState.Waiting) && !GameManager.ContainsState(GameManager.GameState.NPCTurn))
			{
				CheckInput();
			}

            // Step 1 ends as soon as the current action becomes Move, whether chosen by the
            // hunting bar or by a key.
            if (step == 1)
            {
                GameManager.GuiReference.BattleGui.HuntingBar.EnableButton(HuntingBar.Button.MoveWeapon);

                if (GameManager.BattleManager.CurrentAction == BattleManager.BattleAction.Move)
                {
                    triggerNextStepOnDone = true;
                }
            }

            // Flash cycle: flashCounter starts at 0, so the first step 3 frame shows the AP icons
            // with display 2 and sets flashedLastRound. Half a second later the icons are hidden
            // and the display is set to 0, and the cycle repeats every 0.5 seconds.
            if (step == 3)
            {
                flashCounter -= Time.deltaTime;

                if (flashCounter <= 0)
                {
                    foreach (Hunter h in GameManager.BattleManager.Hunters)
                    {
                        HunterGUI hUi = GameManager.GuiReference.Team.HunterGUIByIndex(h.Index);

                        hUi.AP1.gameObject.SetActive(!flashedLastRound);
                        hUi.AP2.gameObject.SetActive(!flashedLastRound);

                        if (flashedLastRound)
                        {
                            hunter.hunter.SetActiveAPDisplay(0);
                        }
                        else
                        {
                            hunter.hunter.SetActiveAPDisplay(2);
                        }
                    }

                    flashedLastRound = !flashedLastRound;
                    flashCounter = 0.5f;
                }
            }

            // Step 4 ends when the hunter stands on the goal field and the Door on that Grid[Y][X]
            // cell reports Open.
            if (step == 4)
            {
                GameManager.GuiReference.BattleGui.HuntingBar.EnableButton(HuntingBar.Button.Door);

                if (hunter.Position.data.GridPosition.Equals(targetFields[0]))
                {
                    if (GameManager.Pathfinding.Grid[targetFields[0].Y][targetFields[0].X].GetComponent<Door>().Open)
                    {
                        triggerNextStepOnDone = true;
                    }
                }
            }
			else if (step == 6)
			{
				GameManager.GuiReference.BattleGui.HuntingBar.EnableButton(HuntingBar.Button.Light);

				if (hunter.Position.data.GridPosition.Equals(targetFields[0]))
				{
					RoomEntity room;
					GameManager.Level.GetRoom(targetFields[0], out room);
					if (room.Data.IsLit)
					{
						triggerNextStepOnDone = true;
					}
				}
			}
			else if (step == 13)
			{
				GameManager.GuiReference.BattleGui.HuntingBar.EnableButton(HuntingBar.Button.SetTrap);
			}
        }

        /// <summary>
        /// Enters a step. It first clears the trigger, targets, allowed actions, the hunting-bar
        /// action and all button states, so each case enables only what it lists. After the switch
        /// it highlights targets and places the marker. Step 15 and invalid values return early and
        /// skip both.
        /// </summary>
        public void SetStep(int value)
        {
			triggerNextStepOnDone = false;
            targetFields.Clear();

            allowedActions.Clear();
            GameManager.BattleManager.ResetCurrentActionInHuntingBar();
			GameManager.GuiReference.BattleGui.HuntingBar.SetStateForAllButtons(false);

            step = value;

            Hunter hunter = GameManager.BattleManager.CurrentHunter;

			switch (value)
            {
                // welcome
                case 1:

                    // The flag becomes true if inventory slot 1 or slot 2 holds a Trap; otherwise
                    // it stays false.
                    GameManager.BattleManager.Tutorial1HunterWieldedTrap = false;

                    if (hunter.Profile.Inventory.Contents.ContainsKey(1))
                    {
                        BasicItem item = hunter.Profile.Inventory.Contents[1];

                        if (item is Trap)
                        {
                            GameManager.BattleManager.Tutorial1HunterWieldedTrap = true;
                        }
                    }

                    if (hunter.Profile.Inventory.Contents.ContainsKey(2))
                    {
                        BasicItem item = hunter.Profile.Inventory.Contents[2];

                        if (item is Trap)
                        {
                            GameManager.BattleManager.Tutorial1HunterWieldedTrap = true;
                        }
                    }

                    GameManager.BattleManager.tutorialLevel = true;

                    noMarker = true;

                    GameManager.BattleManager.CurrentHunter.hunter.ShowAPDisplay();
                    GameManager.BattleManager.CurrentHunter.hunter.Lifebar.gameObject.SetActive(true);

                    GameManager.RemoveState(GameManager.GameState.Waiting);

                    // hunter start ap
                    hunter.Profile.CurrentMPs = 99999;
                    // The MP value of 99999 above makes movement effectively unlimited, while
                    // CurrentAPs gives two actions.
                    hunter.Profile.CurrentAPs = 2;

                    allowedActions.Add(BattleManager.BattleAction.Move);

                    GameManager.BattleManager.CurrentAction = BattleManager.BattleAction.Select;
                    GameManager.CursorManager.ChangeCursor(CursorType.Default);

                    // Replace turns the two-character sequence backslash-n in localized text into
                    // real line breaks; every step's text passes through the same call.
                    GameManager.GuiReference.Tutorial.Show(GameManager.Localization.GetString("Tutorial1Header"), GameManager.Localization.GetString("Tutorial1").Replace("\\n", System.Environment.NewLine), false);
                    break;

                // movement
                case 2:
                    noMarker = false;

                    GameManager.RemoveState(GameManager.GameState.Waiting);

                    // This first entry is the goal that ends the step. The remaining tiles are
                    // extra fields the player may move to without advancing.
                    targetFields.Add(new Vector2i(34, 50));

					targetFields.Add(new Vector2i(38, 46));
					targetFields.Add(new Vector2i(37, 47));
					targetFields.Add(new Vector2i(36, 48));
					targetFields.Add(new Vector2i(35, 49));
					targetFields.Add(new Vector2i(37, 49));
					targetFields.Add(new Vector2i(38, 48));
					targetFields.Add(new Vector2i(36, 46));
					targetFields.Add(new Vector2i(35, 47));

					targetFields.Add(new Vector2i(38, 44));
					targetFields.Add(new Vector2i(39, 43));
					targetFields.Add(new Vector2i(40, 44));
					targetFields.Add(new Vector2i(41, 45));
					targetFields.Add(new Vector2i(41, 47));
					targetFields.Add(new Vector2i(42, 46));
					targetFields.Add(new Vector2i(39, 45));

                    // hunter start ap
                    hunter.Profile.CurrentMPs = 99999;
                    hunter.Profile.CurrentAPs = 2;

                    allowedActions.Add(BattleManager.BattleAction.Move);

					GameManager.GuiReference.BattleGui.HuntingBar.EnableButton(HuntingBar.Button.MoveWeapon);
                    // Clicking MoveWeapon through the battle manager puts the hunter straight into
                    // move mode, so the next left click moves.
                    GameManager.BattleManager.HuntingBarClicked(HuntingBar.Button.MoveWeapon);

                    GameManager.GuiReference.Tutorial.Show(GameManager.Localization.GetString("Tutorial2Header"), GameManager.Localization.GetString("Tutorial2").Replace("\\n", System.Environment.NewLine), false);
                    break;

                // movement besucht
                case 3:
                    GameManager.RemoveState(GameManager.GameState.Waiting);

					targetFields.Add(new Vector2i(36, 52));
					targetFields.Add(new Vector2i(35, 51));

                    // hunter start ap
                    hunter.Profile.CurrentMPs = 99999;
                    hunter.Profile.CurrentAPs = 2;
                    // AP are restored to 2 on the profile and the display; Update then flashes
                    // them while step 3 lasts.
                    hunter.hunter.SetActiveAPDisplay(2);
                    hunter.Profile.OnAPChanged(2);

                    allowedActions.Add(BattleManager.BattleAction.Move);
					GameManager.GuiReference.BattleGui.HuntingBar.EnableButton(HuntingBar.Button.MoveWeapon);
                    GameManager.BattleManager.HuntingBarClicked(HuntingBar.Button.MoveWeapon);

                    GameManager.GuiReference.Tutorial.Show(GameManager.Localization.GetString("Tutorial3Header"), GameManager.Localization.GetString("Tutorial3").Replace("\\n", System.Environment.NewLine), false);
                    break;

                // der tuer
                case 4:
                    GameManager.RemoveState(GameManager.GameState.Waiting);

					targetFields.Add(new Vector2i(36, 52));

                    // hunter start ap
                    hunter.Profile.CurrentMPs = 99999;
                    // AP drop to 0 here, and only UseDoor is allowed.
                    hunter.Profile.CurrentAPs = 0;
                    hunter.Profile.OnAPChanged(0);
                    hunter.hunter.SetActiveAPDisplay(0);

                    allowedActions.Add(BattleManager.BattleAction.UseDoor);
					GameManager.GuiReference.BattleGui.HuntingBar.EnableButton(HuntingBar.Button.Door);
                    GameManager.BattleManager.HuntingBarClicked(HuntingBar.Button.Door);

                    GameManager.GuiReference.Tutorial.Show(GameManager.Localization.GetString("Tutorial4Header"), GameManager.Localization.GetString("Tutorial4").Replace("\\n", System.Environment.NewLine), false);
                    break;

                // tuer offen: weitergehen + withdraw
                case 5:
                    GameManager.RemoveState(GameManager.GameState.Waiting);

					// Only MPs are reset here, so AP keep the value left by step 4.
					targetFields.Add(new Vector2i(37, 53));

                    // hunter start ap
                    hunter.Profile.CurrentMPs = 99999;

                    allowedActions.Add(BattleManager.BattleAction.Move);
					GameManager.GuiReference.BattleGui.HuntingBar.EnableButton(HuntingBar.Button.MoveWeapon);
					GameManager.GuiReference.BattleGui.HuntingBar.DisableButton(HuntingBar.Button.Door);
                    GameManager.BattleManager.HuntingBarClicked(HuntingBar.Button.MoveWeapon);
					GameManager.GuiReference.BattleGui.HuntingBar.DisableButton(HuntingBar.Button.Door);

                    GameManager.BattleManager.UpdateAPCursor(true);

                    GameManager.GuiReference.Tutorial.Show(GameManager.Localization.GetString("Tutorial5Header"), GameManager.Localization.GetString("Tutorial5").Replace("\\n", System.Environment.NewLine), false);
                    break;

                // schauen ob die tuer zu ist: mache
                case 6:
                    GameManager.RemoveState(GameManager.GameState.Waiting);

					// Same goal as step 5; Update checks that the room at this field becomes lit.
					targetFields.Add(new Vector2i(37, 53));

                    // hunter start ap
                    hunter.Profile.CurrentMPs = 99999;

                    allowedActions.Add(BattleManager.BattleAction.UseLight);
					GameManager.GuiReference.BattleGui.HuntingBar.EnableButton(HuntingBar.Button.Light);
                    GameManager.BattleManager.HuntingBarClicked(HuntingBar.Button.Light);
					GameManager.GuiReference.BattleGui.HuntingBar.EnableButton(HuntingBar.Button.Light);

                    GameManager.GuiReference.Tutorial.Show(GameManager.Localization.GetString("Tutorial6Header"), GameManager.Localization.GetString("Tutorial6").Replace("\\n", System.Environment.NewLine), false);
                    break;

                // Step 7 has no targets and shows only the EndOfTurn button. CheckInput advances
                // on Return, and right-click cycling is off in this step.
                case 7:
                    GameManager.RemoveState(GameManager.GameState.Waiting);

                    noMarker = true;

                    GameManager.BattleManager.CurrentAction = BattleManager.BattleAction.Select;
					GameManager.GuiReference.BattleGui.HuntingBar.EnableButton(HuntingBar.Button.EndOfTurn);

                    GameManager.BattleManager.UpdateAPCursor(true);

                    GameManager.GuiReference.Tutorial.Show(GameManager.Localization.GetString("Tutorial7Header"), GameManager.Localization.GetString("Tutorial7").Replace("\\n", System.Environment.NewLine), false);
                    break;

                // next round: door is shut, ghost spawns, ghost move set, ghost velcro
                case 8:
                    // Steps 8 to 10 run on timers while Waiting blocks input: 1 second, then 3,
                    // then 3. The Waiting added in step 9 stays through step 10 until step 11
                    // removes it.
                    GameManager.AddState(GameManager.GameState.Waiting);
                    TriggerNextStepInSomeSeconds(1);

                    GameManager.BattleManager.CurrentAction = BattleManager.BattleAction.Select;
                    GameManager.BattleManager.UpdateAPCursor(true);

                    GameManager.GuiReference.Tutorial.Hide();
                    break;

                case 9:
                    // Ghosts[0] runs its scripted Tutorial1 behaviour here and Tutorial2 in step
                    // 10.
                    GameManager.BattleManager.Ghosts[0].Tutorial1();

                    GameManager.AddState(GameManager.GameState.Waiting);
                    TriggerNextStepInSomeSeconds(3);

					GameManager.GuiReference.Tutorial.Show(GameManager.Localization.GetString("Tutorial9Header"), GameManager.Localization.GetString("Tutorial9").Replace("\\n", System.Environment.NewLine), false);
                    break;
                            
                // next round: door is shut, ghost spawns, ghost move set, ghost velcro
                case 10:
                    GameManager.BattleManager.Ghosts[0].Tutorial2();
                    TriggerNextStepInSomeSeconds(3);
                    break;
                            
                case 11:
                    GameManager.RemoveState(GameManager.GameState.Waiting);
                    // Step 11 shows its text through ShowDirectly. CheckInput advances once the
                    // tutorial close button is no longer active in the hierarchy.
                    GameManager.GuiReference.Tutorial.ShowDirectly(GameManager.Localization.GetString("Tutorial10Header"), GameManager.Localization.GetString("Tutorial10").Replace("\\n", System.Environment.NewLine), true);
                    GameManager.BattleManager.CurrentAction = BattleManager.BattleAction.Select;
                    GameManager.BattleManager.UpdateAPCursor(true);
                    break;

                // angreifen + forbidden tile attack ability
                case 12:
                    noMarker = false;

                    GameManager.RemoveState(GameManager.GameState.Waiting);

					// The goal is the ghost's grid position read once on entry; a later ghost move
					// does not update it.
					targetFields.Add(GameManager.BattleManager.Ghosts[0].FieldPosition.GridPosition);

                    // hunter start ap
                    hunter.Profile.CurrentMPs = 99999;
                    hunter.Profile.CurrentAPs = 2;
                    hunter.hunter.SetActiveAPDisplay(2);
                    hunter.Profile.OnAPChanged(2);

                    allowedActions.Add(BattleManager.BattleAction.Attack);
                    GameManager.GuiReference.BattleGui.HuntingBar.EnableButton(HuntingBar.Button.MoveWeapon);
                    GameManager.BattleManager.HuntingBarClicked(HuntingBar.Button.MoveWeapon);

                    GameManager.BattleManager.UpdateAPCursor(true);

                    GameManager.GuiReference.Tutorial.Show(GameManager.Localization.GetString("Tutorial11Header"), GameManager.Localization.GetString("Tutorial11").Replace("\\n", System.Environment.NewLine), false);
                    break;

                // falle setzen + 1 vier felder vom geist
                case 13:
                    GameManager.RemoveState(GameManager.GameState.Waiting);

					// The ghost's field is the goal, and the trap must go there. The other entries
					// are move targets. With two allowed actions, moving onto the goal does not
					// end the step.
					targetFields.Add(GameManager.BattleManager.Ghosts[0].FieldPosition.GridPosition);

					targetFields.Add(new Vector2i(37, 53));
					targetFields.Add(new Vector2i(36, 54));
					targetFields.Add(new Vector2i(38, 52));
					targetFields.Add(new Vector2i(40, 54));
					targetFields.Add(new Vector2i(39, 55));
					targetFields.Add(new Vector2i(38, 56));
					targetFields.Add(new Vector2i(37, 57));
					targetFields.Add(new Vector2i(39, 57));
					targetFields.Add(new Vector2i(40, 58));
					targetFields.Add(new Vector2i(42, 56));
					targetFields.Add(new Vector2i(41, 55));
					targetFields.Add(new Vector2i(37, 55));
					targetFields.Add(new Vector2i(38, 54));
					targetFields.Add(new Vector2i(41, 57));

                    // hunter start ap
                    hunter.Profile.CurrentMPs = 99999;
                    // One AP is left, enough for one action such as the trap placement.
                    hunter.Profile.CurrentAPs = 1;
                    hunter.Profile.OnAPChanged(1);
                    hunter.hunter.SetActiveAPDisplay(1);

                    allowedActions.Add(BattleManager.BattleAction.PlaceTrap);
                    allowedActions.Add(BattleManager.BattleAction.Move);
                    GameManager.GuiReference.BattleGui.HuntingBar.EnableButton(HuntingBar.Button.MoveWeapon);
                    GameManager.GuiReference.BattleGui.HuntingBar.EnableButton(HuntingBar.Button.SetTrap);
                    GameManager.BattleManager.HuntingBarClicked(HuntingBar.Button.MoveWeapon);

                    GameManager.BattleManager.UpdateAPCursor(true);

                    GameManager.GuiReference.Tutorial.Show(GameManager.Localization.GetString("Tutorial12Header"), GameManager.Localization.GetString("Tutorial12").Replace("\\n", System.Environment.NewLine), false);
                    break;

                // ghost attacks nothing + respawn
                case 14:
                    // Traps[0] must exist, so this step depends on the trap placed in step 13. It
                    // traps the current ghost and drains the hunter's AP to 0.
                    GameManager.BattleManager.Traps[0].TrapGhost(GameManager.BattleManager.CurrentGhost);
                    hunter.Profile.CurrentAPs = 0;
                    GameManager.RemoveState(GameManager.GameState.Waiting);
                    hunter.Profile.OnAPChanged(0);
                    hunter.hunter.SetActiveAPDisplay(0);

                    // The marker is hidden at once; noMarker also keeps the post-switch code from
                    // showing it again.
                    fieldMarker.gameObject.renderer.enabled = false;
                    noMarker = true;

                    GameManager.GuiReference.Tutorial.Show(GameManager.Localization.GetString("Tutorial13Header"), GameManager.Localization.GetString("Tutorial13").Replace("\\n", System.Environment.NewLine), true);
                    break;

                    // conclusion
                case 15:
                    // Step 15 ends the tutorial. It returns before highlighting and marker
                    // placement, because DoWin removes all ghosts.
                    GameManager.AchievementController.Tutorial1Done();
                    GameManager.GuiReference.Tutorial.Hide();

                    DoWin();
                    return;

                default:
                    // The reset at the top has already run, so an invalid value leaves no targets,
                    // no allowed actions and all buttons disabled.
                    UnityEngine.Debug.Log("invalid step value");
                    return;
            }

            HighlightActionRange();

            if (noMarker)
            {
                fieldMarker.gameObject.renderer.enabled = false;
            }
            else
            {
                // The marker is only moved when input is possible; otherwise it keeps its previous
                // visibility and position. When noMarker is false, targetFields must hold at least
                // one entry.
                if (!GameManager.ContainsState(GameManager.GameState.Waiting) && !GameManager.ContainsState(GameManager.GameState.NPCTurn))
                {
                    fieldMarker.gameObject.renderer.enabled = true;
                    Vector3 markerPos = GameManager.Pathfinding.Grid[targetFields[0].Y][targetFields[0].X].gameObject.transform.position;
                    // Shifts the marker 0.05 along z so it does not share the tile's depth.
                    markerPos.z = markerPos.z - 0.05f;
                    fieldMarker.gameObject.transform.position = markerPos;
                }
            }
        }

        /// <summary>
        /// Handles a left click. Steps 11 and 14 just arm the advance. Otherwise the selection
        /// marker must be visible and the selected field must be in targetFields; if not, a hint is
        /// shown. Each action then runs only under its own conditions.
        /// </summary>
        public void CheckUserCommand()
        {
            if (GameManager.ContainsState(GameManager.GameState.Waiting))
            {
                return;
            }

            if (GameManager.ContainsState(GameManager.GameState.NPCTurn))
            {
                return;
            }

			// try to close win message
			if (step == 11 || step == 14)
			{
				triggerNextStepOnDone = true;
				return;
			}

            if (GameManager.GuiReference.BattleGui.Marker.activeInHierarchy)
            {
                // Matches on X and Y against every entry, not just the goal.
                if (targetFields.Any(field => field.X == GameManager.FieldSelector.selectedField.X && field.Y == GameManager.FieldSelector.selectedField.Y))
                {
                    switch (GameManager.BattleManager.CurrentAction)
                    {
                        case BattleManager.BattleAction.Attack:
                            if (allowedActions.Contains(BattleManager.BattleAction.Attack))
                            {
                                // Life is read before the attack so the result can be judged.
                                // Example: life 2 drops to 1, and the step advances after the
                                // default 2 seconds. If life stays 2, a log line and hint appear,
                                // AP are reset to 2, and Waiting is removed so the player can
                                // retry.
                                int life = GameManager.BattleManager.Ghosts[0].Profile.life;
                                AttackHunter(GameManager.FieldSelector.selectedField);

                                if (GameManager.FieldSelector.selectedField.Equals(targetFields[0]))
                                {
                                    GameManager.AddState(GameManager.GameState.Waiting);

                                    if (GameManager.BattleManager.Ghosts[0].Profile.life != life)
                                    {
                                        TriggerNextStepInSomeSeconds();
                                    }
                                    else
                                    {
                                        GameManager.BattleLog.Add(GameManager.Localization.GetString("BattlelogTutorial"), Color.red);

                                        String message = Strings.FormatEx("l:SCTTutorial1", GameManager.DefaultResources);
                                        GameManager.ScrollingCombatText.HUDText(message, Color.white, 0.5f);

                                        GameManager.BattleManager.CurrentHunter.Profile.CurrentAPs = 2;
                                        GameManager.BattleManager.CurrentHunter.Profile.OnAPChanged(2);

                                        GameManager.RemoveState(GameManager.GameState.Waiting);
                                    }
                                }
                            }
                            break;
                        case BattleManager.BattleAction.Move:
                            if (allowedActions.Contains(BattleManager.BattleAction.Move))
                            {
                                MoveHunter(GameManager.FieldSelector.selectedField);

                                if (GameManager.FieldSelector.selectedField.Equals(targetFields[0]))
                                {
                                    // Example: step 13 allows PlaceTrap and Move, so moving onto
                                    // the ghost's field there never sets the trigger.
                                    if (allowedActions.Count == 1)
                                    {
                                        triggerNextStepOnDone = true;
                                        GameManager.AddState(GameManager.GameState.Waiting);
									}
                                }
                            }
                            break;
                        case BattleManager.BattleAction.PlaceTrap:
                            // The trap is placed only on the goal field, with Waiting added first
                            // so the step advances after the placement finishes.
                            if (GameManager.FieldSelector.selectedField.Equals(targetFields[0]))
                            {
                                GameManager.AddState(GameManager.GameState.Waiting);
                                GameManager.BattleManager.Trap(GameManager.FieldSelector.selectedField, "place", false);
                                triggerNextStepOnDone = true;
                            }
                            break;
                        case BattleManager.BattleAction.PickupTrap:
                            break;
                        case BattleManager.BattleAction.UseLight:
                            if (allowedActions.Contains(BattleManager.BattleAction.UseLight))
                            {
                                GameManager.BattleManager.UseLight(GameManager.FieldSelector.selectedField);

                                if (GameManager.FieldSelector.selectedField.Equals(targetFields[0]))
                                {
                                    triggerNextStepOnDone = true;
                                }
                            }
                            break;
                        case BattleManager.BattleAction.UseDoor:
                            if (allowedActions.Contains(BattleManager.BattleAction.UseDoor))
                            {
								GameManager.BattleManager.UseDoor(GameManager.FieldSelector.selectedField, false, false);

                                if (GameManager.FieldSelector.selectedField.Equals(targetFields[0]))
                                {
                                    triggerNextStepOnDone = true;
                                }

								// After the door changes, sightings, attached doors and highlights
								// are refreshed so visibility and the coloured fields match the
								// new door state.
								GameManager.BattleManager.CheckSightingsForAllHunters();
								GameManager.BattleManager.SetAttachedDoors(GameManager.FieldSelector.selectedField, 0);
								HighlightActionRange();
                            }
                            break;
                    }
                }
                else
                {
                    // Shown when the click lands outside every target field.
                    String message = Strings.FormatEx("l:SCTTutorial2", GameManager.DefaultResources);
                    GameManager.ScrollingCombatText.HUDText(message, Color.white, 0.5f);
                }
            }
        }

        /// <summary>
        /// Reads mouse and keyboard input each frame. Update calls it only outside Waiting and
        /// NPCTurn, and the guards below repeat that check.
        /// </summary>
        public void CheckInput()
        {
            if (GameManager.ContainsState(GameManager.GameState.Waiting))
            {
                return;
            }

            if (GameManager.ContainsState(GameManager.GameState.NPCTurn))
            {
                return;
            }

			// try to close win message
			if (step == 11 || step == 14)
			{
				// In steps 11 and 14 the advance is armed once the close button is inactive. The
				// early return means no clicks or keys are processed in these steps.
				if (!GameManager.GuiReference.Tutorial.closeButton.gameObject.activeInHierarchy)
				{
					triggerNextStepOnDone = true;
				}
				return;
			}

            if (Input.GetMouseButtonDown(0))
            {
				UnityEngine.Debug.Log("usercommand3");
                CheckUserCommand();
            }
			
			else if (Input.GetMouseButtonDown(1))
            {
                // Right-click cycles actions, but not for a dead or panicking hunter, and not in
                // steps 1 or 7.
                if (GameManager.BattleManager.CurrentHunter.Profile.isDead || 
                    GameManager.BattleManager.CurrentHunter.Profile.isPanicking)
                {
                    return;
                }

                if (step != 1 && step != 7)
                {
                    NextCursorAction();
                    GameManager.BattleManager.UpdateAPCursor(true);
                }
            }
			
			// Checked after the mouse handling, so Return works in step 7 in the same frame as a
			// click.
			if (step == 7)
			{
				if (Input.GetKeyDown(KeyCode.Return))
				{
					triggerNextStepOnDone = true;
				}
			}

			// Number keys mirror the hunting bar. Key 1 needs Attack or Move plus spendable AP or
			// MPs. Key 2 needs PlaceTrap, a wielded trap and AP. Keys 4 and 5 need the door or
			// light action. Unlike keys 1, 2 and 4, key 5 does not refresh the battle manager's
			// highlight.
			if (Input.GetKeyDown(KeyCode.Alpha1))
            {
                if (allowedActions.Contains(BattleManager.BattleAction.Attack) || allowedActions.Contains(BattleManager.BattleAction.Move))
                {
                    if (GameManager.BattleManager.CurrentHunter.Profile.CanConsumeAP() || GameManager.BattleManager.CurrentHunter.Profile.CurrentMPs > 0)
                    {
                        GameManager.BattleManager.ResetCurrentActionInHuntingBar();
                        GameManager.BattleManager.HuntingBarClicked(HuntingBar.Button.MoveWeapon);

                        GameManager.BattleManager.HighlightActionRange();
                        GameManager.BattleManager.UpdateAPCursor(true);
                    }
                }
            }
            else if (Input.GetKeyDown(KeyCode.Alpha2))
            {
                if (allowedActions.Contains(BattleManager.BattleAction.PlaceTrap) &&
                    GameManager.BattleManager.CurrentHunter.Profile.wieldsTrap() && GameManager.BattleManager.CurrentHunter.Profile.CanConsumeAP())
                {
                    GameManager.BattleManager.ResetCurrentActionInHuntingBar();
                    GameManager.BattleManager.HuntingBarClicked(HuntingBar.Button.SetTrap);

                    GameManager.BattleManager.HighlightActionRange();
                    GameManager.BattleManager.UpdateAPCursor(true);
                }
            }
            else if (Input.GetKeyDown(KeyCode.Alpha4))
            {
                if (allowedActions.Contains(BattleManager.BattleAction.UseDoor))
                {
					GameManager.BattleManager.ResetCurrentActionInHuntingBar();
					GameManager.BattleManager.HuntingBarClicked(HuntingBar.Button.Door);

					GameManager.BattleManager.HighlightActionRange();
					GameManager.BattleManager.UpdateAPCursor(true);
                }
            }
			else if (Input.GetKeyDown(KeyCode.Alpha5))
			{
				if (allowedActions.Contains(BattleManager.BattleAction.UseLight))
				{
					GameManager.BattleManager.ResetCurrentActionInHuntingBar();
					GameManager.BattleManager.HuntingBarClicked(HuntingBar.Button.Light);
					GameManager.BattleManager.UpdateAPCursor(true);
				}
			}
        }

        /// <summary>
        /// Steps the current action forward until it is in allowedActions, then presses the
        /// matching button; Attack and Move share MoveWeapon. The empty-list guard matters, because
        /// the do-while would otherwise never find an allowed value. It relies on EnumUtil.Next
        /// eventually reaching an allowed action.
        /// </summary>
        public void NextCursorAction()
        {
			if (allowedActions.Count > 0)
			{
				GameManager.BattleManager.ResetCurrentActionInHuntingBar();

				do
				{
					GameManager.BattleManager.CurrentAction = EnumUtil.Next(GameManager.BattleManager.CurrentAction);
				} while (!allowedActions.Contains(GameManager.BattleManager.CurrentAction));

				switch (GameManager.BattleManager.CurrentAction)
				{
					case BattleManager.BattleAction.Attack:
						GameManager.BattleManager.HuntingBarClicked(HuntingBar.Button.MoveWeapon);
						break;
					case BattleManager.BattleAction.Move:
						GameManager.BattleManager.HuntingBarClicked(HuntingBar.Button.MoveWeapon);
						break;
					case BattleManager.BattleAction.PickupTrap:
						GameManager.BattleManager.HuntingBarClicked(HuntingBar.Button.PickupTrap);
						break;
					case BattleManager.BattleAction.PlaceTrap:
						GameManager.BattleManager.HuntingBarClicked(HuntingBar.Button.SetTrap);
						break;
					case BattleManager.BattleAction.UseDoor:
						GameManager.BattleManager.HuntingBarClicked(HuntingBar.Button.Door);
						break;
					case BattleManager.BattleAction.UseLight:
						GameManager.BattleManager.HuntingBarClicked(HuntingBar.Button.Light);
						break;
					default:
						break;
				}
			}
        }

        /// <summary>
        /// Adds Waiting before the attack starts, which blocks input until something removes it.
        /// The attack runs from the current hunter's grid position toward field.
        /// </summary>
        private static void AttackHunter(Vector2i field)
        {
            GameManager.AddState(GameManager.GameState.Waiting);

            GameManager.BattleManager.CurrentHunter.hunter.Attack(GameManager.BattleManager.CurrentHunter.Position.data.GridPosition, field);
        }

        /// <summary>
        /// Adds Waiting like AttackHunter, then moves the current hunter from its grid position to
        /// field. MoveToField receives edge and vertex filters built from
        /// PathFindingFilter.EdgeFilterBlockAll and VertexFilterBlockAll.
        /// </summary>
        private static void MoveHunter(Vector2i field)
        {
            GameManager.AddState(GameManager.GameState.Waiting);

            FilterEdges<EdgeData, VertexData> edgeFilter = new FilterEdges<EdgeData, VertexData>(PathFindingFilter.EdgeFilterBlockAll);

            FilterVertex<VertexData> vertexFilter = new FilterVertex<VertexData>(PathFindingFilter.VertexFilterBlockAll);

            GameManager.BattleManager.CurrentHunter.hunter.MoveToField(GameManager.BattleManager.CurrentHunter.Position.data.GridPosition,
                field, false, false, 0, false, 0, edgeFilter, vertexFilter);
        }

        /// <summary>
        /// The default is 2 seconds. Passing 0 or less never advances, because Update only counts
        /// positive values.
        /// </summary>
        public void TriggerNextStepInSomeSeconds(int counter = 2)
        {
            nextStepCounter = counter;
        }

		/// <summary>
		/// Clears all highlights, then paints targetFields yellow while the action is Attack and
		/// green otherwise. Any sighted ghost's field is painted red. Called from SetStep and after
		/// a door is used.
		/// </summary>
		public void HighlightActionRange()
		{
			GameManager.Pathfinding.DisableHighlights();

			foreach (Vector2i field in targetFields)
			{
				if (GameManager.BattleManager.CurrentAction == BattleManager.BattleAction.Attack)
				{
					GameManager.Pathfinding.HighlightField(field, Color.yellow, true);
				}
				else
				{
					GameManager.Pathfinding.HighlightField(field, Color.green, true);
				}
			}

			foreach (BasicGhost g in GameManager.BattleManager.Ghosts.Where(g => g.Profile.IsSighted))
			{
				GameManager.Pathfinding.HighlightField(g.FieldPosition.GridPosition, Color.red);
			}
		}

        /// <summary>
        /// For each ghost, it removes that ghost's ID from its field's blocked set and destroys its
        /// profile GameObject. It then empties the list and asks the battle manager whether the
        /// level should end.
        /// </summary>
        public void DoWin()
        {
            foreach (BasicGhost ghost in GameManager.BattleManager.Ghosts)
            {
                // Copies the loop variable into a local so the lambda compares against this
                // iteration's ghost.
                BasicGhost currentGhost = ghost;
                ghost.FieldPosition.BlockedByEntity.RemoveWhere((int i) => i == currentGhost.ID);

                UnityEngine.GameObject.Destroy(ghost.Profile.gameObject);
            }

            GameManager.BattleManager.Ghosts.Clear();

            GameManager.BattleManager.CheckIfLevelShouldEnd();
        }

        /// <summary>
        /// Destroys the marker and resets the step and lists. nextStepCounter, the flags and the
        /// flash state are left as they are; initialize clears the trigger again through
        /// SetStep(1).
        /// </summary>
        public void CleanUp()
        {
            GameObject.Destroy(fieldMarker);

            allowedActions.Clear();
            step = 1;
            targetFields.Clear();
        }
    }
}
