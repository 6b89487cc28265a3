/*
 * Runs short in-battle tutorials, each chosen by an ID from 1 to 7 and split into numbered steps.
 * SetTutorial with a second argument calls initialize to spawn a field marker, then applies the
 * requested step: it clears target fields and allowed actions, freezes the hunting bar, shows a
 * localized panel and arms one of three ways to advance. On each call, Update counts down a timer,
 * watches for the panel to close or for the Waiting state to clear, flashes the control the
 * tutorial is about, and otherwise passes mouse clicks to CheckInput. The last step of each
 * tutorial records a statistics flag and calls EndTutorial to return to the normal battle round.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selnotor.Ghostcontrol.GameMechanics;
using Garvetra.Helper;
using UnityEngine;
using Selnotor.Ghostcontrol.Entities;
using Selnotor.Ghostcontrol.Inventory;
using Selnotor.Ghostcontrol.Interface;

namespace Selnotor.Ghostcontrol.Management
{
    public class SmallTutorial
    {
        /// <summary>
        /// Spawned by initialize at the current hunter's position and moved onto the entrance field
        /// by the flee tutorials. CleanUp destroys it; otherwise only its renderer is toggled,
        /// never the object itself.
        /// </summary>
        public GameObject fieldMarker;

        /// <summary>
        /// Fields highlighted red by HighlightActionRange and the only ones on which CheckInput
        /// accepts clicks. The first entry is the field whose use completes a step. Cleared at the
        /// start of every SetTutorial call.
        /// </summary>
        List<Vector2i> targetFields = new List<Vector2i>();
        /// <summary>
        /// Step within the current tutorial; -1 until initialize sets it to 1, and CleanUp resets
        /// it to 1.
        /// </summary>
        private int step = -1;
        /// <summary>
        /// Selects the branch in SetTutorial and the flashing control in Update. It is -1 until a
        /// tutorial is started, and any value outside 1 to 7 is logged as invalid.
        /// </summary>
        private int TutorialID = -1;



        /// <summary>
        /// Actions CheckInput lets the player perform and NextCursorAction cycles through; cleared
        /// on every step change.
        /// </summary>
        private List<BattleManager.BattleAction> allowedActions = new List<BattleManager.BattleAction>();
        /// <summary>
        /// Seconds left before an automatic step advance. It is only counted down while above zero,
        /// so 0 means no advance is pending.
        /// </summary>
        private float nextStepCounter;
        /// <summary>
        /// When set, Update advances one step as soon as Waiting is no longer among the game
        /// states.
        /// </summary>
        private bool triggerNextStepOnDone;
        private bool noMarker; //true = do not show marker
        /// <summary>
        /// Phase of the one-second flash cycle: true means the control was hidden by the last
        /// toggle and is shown by the next one.
        /// </summary>
        private bool flashedLastRound;
        /// <summary>
        /// Seconds until the next flash toggle. It starts at 0, so the first Update with a valid
        /// tutorial ID hides the control at once.
        /// </summary>
        private float flashCounter;
        /// <summary>
        /// When set, Update advances one step once the tutorial panel's close button is no longer
        /// active in the hierarchy. Each first step sets it, and it stays set until initialize or
        /// CleanUp clears it.
        /// </summary>
        private bool clickToContinue;

        /// <summary>
        /// Prepares a fresh run: closes hunter inventories, marks the battle as a tutorial level
        /// and spawns the marker, hidden by default. Each call instantiates a new marker and
        /// overwrites the reference, so an earlier marker is removed only if CleanUp destroyed it.
        /// </summary>
        public void initialize()
        {
            GameManager.GuiReference.HunterInventories.CloseAll();
            // Only the flee tutorials clear this, so the marker stays hidden for every other
            // tutorial.
            noMarker = true;
            clickToContinue = false;
            step = 1;
            GameManager.BattleManager.tutorialLevel = true;

            //marker gameobject
            Vector3 position = GameManager.BattleManager.CurrentHunter.hunter.gameObject.transform.position;
            fieldMarker = (GameObject)UnityEngine.Object.Instantiate(GameManager.PrefabManager.BattleTutorial1FieldMarker, position, Quaternion.identity);
            allowedActions.Clear();
        }

        public void Update()
        {
            // Refreshes the action-point cursor on every call, before any of the early returns
            // below.
            GameManager.BattleManager.UpdateAPCursor(true);

            //next tutorial step in some seconds?
            if (nextStepCounter > 0)
            {
                // Counts down the timer set by TriggerNextStepInSomeSeconds. When it crosses zero,
                // the step advances and the call returns, so the remaining checks wait for the
                // next call. Example: a 2 s timer with calls every 0.02 s advances on about the
                // hundredth call.
                nextStepCounter -= Time.deltaTime;
                if (nextStepCounter <= 0)
                {
                    SetTutorial(step + 1);
                    return;
                }
            }

            //next tutorial step with click to continue?
            if (clickToContinue && !GameManager.GuiReference.Tutorial.closeButton.gameObject.activeInHierarchy)
            {
                // The panel counts as dismissed when its close button is no longer active in the
                // hierarchy. This advances one step and returns before flashing or input handling.
                SetTutorial(step + 1);
                return;
            }

            // IDs 1 to 7 are exactly the ones SetTutorial handles, so every started tutorial
            // flashes its subject. The toggle runs every 0.5 s, giving one full hide-and-show
            // cycle per second.
            if (TutorialID == 1 || TutorialID == 2 || TutorialID == 3 || TutorialID == 4 || TutorialID == 5 || TutorialID == 6 || TutorialID == 7)
            {
                flashCounter -= Time.deltaTime;
                if (flashCounter <= 0)
                {
                    // Show phase: ID 1 flashes the hunter's lifebar, 2 and 3 the Escape button
                    // together with the field marker, 4 Guard, 5 Sensor, 6 SetTrap and 7
                    // PickupTrap.
                    if (flashedLastRound)
                    {
                        if (TutorialID == 1)
                        {
                            GameManager.BattleManager.CurrentHunter.hunter.Lifebar.gameObject.SetActive(true);
                        }
                        else if (TutorialID == 2 || TutorialID == 3)
                        {
                            GameManager.GuiReference.BattleGui.HuntingBar.EnableButton(HuntingBar.Button.Escape);
                            fieldMarker.gameObject.renderer.enabled = true;
                        }
                        else if (TutorialID == 4)
                        {
                            GameManager.GuiReference.BattleGui.HuntingBar.EnableButton(HuntingBar.Button.Guard);
                        }
                        else if (TutorialID == 5)
                        {
                            GameManager.GuiReference.BattleGui.HuntingBar.EnableButton(HuntingBar.Button.Sensor);
                        }
                        else if (TutorialID == 6)
                        {
                            GameManager.GuiReference.BattleGui.HuntingBar.EnableButton(HuntingBar.Button.SetTrap);
                        }
                        else if (TutorialID == 7)
                        {
                            GameManager.GuiReference.BattleGui.HuntingBar.EnableButton(HuntingBar.Button.PickupTrap);
                        }
                    }
                    else
                    {
                        // Hide phase, mirroring the branches above, so each control is visible or
                        // enabled on every other toggle.
                        if (TutorialID == 1)
                        {
                            GameManager.BattleManager.CurrentHunter.hunter.Lifebar.gameObject.SetActive(false);
                        }
                        else if (TutorialID == 2 || TutorialID == 3)
                        {
                            fieldMarker.gameObject.renderer.enabled = false;
                            GameManager.GuiReference.BattleGui.HuntingBar.DisableButton(HuntingBar.Button.Escape);
                        }
                        else if (TutorialID == 4)
                        {
                            GameManager.GuiReference.BattleGui.HuntingBar.DisableButton(HuntingBar.Button.Guard);
                        }
                        else if (TutorialID == 5)
                        {
                            GameManager.GuiReference.BattleGui.HuntingBar.DisableButton(HuntingBar.Button.Sensor);
                        }
                        else if (TutorialID == 6)
                        {
                            GameManager.GuiReference.BattleGui.HuntingBar.DisableButton(HuntingBar.Button.SetTrap);
                        }
                        else if (TutorialID == 7)
                        {
                            GameManager.GuiReference.BattleGui.HuntingBar.DisableButton(HuntingBar.Button.PickupTrap);
                        }
                    }
                    flashedLastRound = !flashedLastRound;
                    flashCounter = 0.5f;
                }
            }

            //next tutorial step when done?
            if (triggerNextStepOnDone && !GameManager.ContainsState(GameManager.GameState.Waiting))
            {
                // Fires once Waiting is gone. SetTutorial resets the flag, so one action advances
                // only one step.
                SetTutorial(step + 1);
                return;
            }

            // Clicks are ignored while an action is resolving or while the NPCs are taking their
            // turn.
            if (!GameManager.ContainsState(GameManager.GameState.Waiting) && !GameManager.ContainsState(GameManager.GameState.NPCTurn))
            {
                CheckInput();
            }
        }

        /// <summary>
        /// Applies step _step of the current tutorial, or starts tutorial value at that step when
        /// value is not -1. Every call first clears the done trigger, the target fields and the
        /// allowed actions. An unknown ID or step logs a message and returns before the highlight
        /// refresh and marker hiding at the end. Example: SetTutorial(1, 4) starts the guard
        /// tutorial; once its panel is closed, Update calls SetTutorial(2), which sets
        /// TutorialGuard and ends the tutorial.
        /// </summary>
        public void SetTutorial(int _step, int value = -1)
        {
            if (value != -1)
            {
                // initialize runs before TutorialID is assigned. It sets step to 1, which the next
                // line overwrites with _step.
                initialize();
                TutorialID = value;
            }
            this.step = _step;
            this.triggerNextStepOnDone = false;
            this.targetFields.Clear();
            this.allowedActions.Clear();
            switch (TutorialID)
            {
                #region SANITY TUTORIAL
                case 1:
                    switch (step)
                    {
                        // Every first step follows one pattern: clear the Waiting and NPC states,
                        // reset and disable all hunting bar buttons, select the Select action,
                        // swap the regular tutor for the ghost tutor and show a localized panel.
                        case 1:
                            GameManager.RemoveState(GameManager.GameState.Waiting);
                            GameManager.RemoveState(GameManager.GameState.NPCActive);
                            GameManager.RemoveState(GameManager.GameState.NPCTurn);
                            GameManager.BattleManager.ResetCurrentActionInHuntingBar();
                            GameManager.GuiReference.BattleGui.HuntingBar.SetStateForAllButtons(false);
                            GameManager.BattleManager.CurrentAction = BattleManager.BattleAction.Select;
                            GameManager.GuiReference.Tutorial.Tutor.gameObject.SetActive(false);
                            GameManager.GuiReference.Tutorial.GeistTutor.gameObject.SetActive(true);
                            GameManager.BattleManager.UpdateAPCursor(true);
                            HighlightActionRange();
                            // The localized texts contain literal backslash-n pairs, which are
                            // turned into real line breaks here.
                            GameManager.GuiReference.Tutorial.Show(GameManager.Localization.GetString("TutorialSanity1Header"),
                                GameManager.Localization.GetString("TutorialSanity1").Replace("\\n", System.Environment.NewLine));
                            // This step advances when the panel is closed, not when an action is
                            // taken.
                            clickToContinue = true;
                            break;
                        case 2:
                            GameManager.GuiReference.Tutorial.Show(GameManager.Localization.GetString("TutorialSanity2Header"),
                                GameManager.Localization.GetString("TutorialSanity2").Replace("\\n", System.Environment.NewLine));
                            clickToContinue = true;
                            break;
                        case 3:
                            // Step 3 makes the lifebar visible again, since the flash cycle may
                            // have left it hidden, before ending the tutorial.
                            GameManager.Statistics.TutorialPanic = true;
                            GameManager.BattleManager.CurrentHunter.hunter.Lifebar.gameObject.SetActive(true);
                            EndTutorial();
                            break;
                        default:
                            Debug.Log("invalid step value1");
                            return;
                    }
                    break;
                #endregion
                #region FLEE 1 TUTORIAL
                case 2:
                    switch (step)
                    {
                        case 1:
                            GameManager.GuiReference.Tutorial.Tutor.gameObject.SetActive(false);
                            GameManager.GuiReference.Tutorial.GeistTutor.gameObject.SetActive(true);
                            GameManager.RemoveState(GameManager.GameState.Waiting);
                            GameManager.RemoveState(GameManager.GameState.NPCActive);
                            GameManager.RemoveState(GameManager.GameState.NPCTurn);
                            GameManager.BattleManager.ResetCurrentActionInHuntingBar();
                            GameManager.GuiReference.BattleGui.HuntingBar.SetStateForAllButtons(false);
                            GameManager.BattleManager.CurrentAction = BattleManager.BattleAction.Select;
                            GameManager.BattleManager.UpdateAPCursor(true);
                            HighlightActionRange();
                            noMarker = false;
                            fieldMarker.gameObject.renderer.enabled = true;
                            // Grid is indexed row first, by Y and then X. The marker is placed on
                            // the entrance field's tile, offset 0.05 on z from it.
                            Vector3 tmp = GameManager.Pathfinding.Grid[GameManager.BattleManager.entranceField.Y][GameManager.BattleManager.entranceField.X].gameObject.transform.position;
                            tmp.z -= 0.05f;
                            fieldMarker.gameObject.transform.position = tmp;
                            GameManager.GuiReference.Tutorial.Show(GameManager.Localization.GetString("TutorialSanity3Header"),
                                GameManager.Localization.GetString("TutorialSanity3").Replace("\\n", System.Environment.NewLine));
                            clickToContinue = true;
                            break;
                        case 2:
                            GameManager.Statistics.TutorialFlee = true;
                            EndTutorial();
                            break;
                        default:
                            Debug.Log("invalid step value2");
                            return;
                    }
                    break;
                #endregion
                #region FLEE 2 TUTORIAL
                case 3:
                    switch (step)
                    {
                        case 1:
                            GameManager.GuiReference.Tutorial.Tutor.gameObject.SetActive(false);
                            GameManager.GuiReference.Tutorial.GeistTutor.gameObject.SetActive(true);
                            GameManager.RemoveState(GameManager.GameState.Waiting);
                            GameManager.RemoveState(GameManager.GameState.NPCActive);
                            GameManager.RemoveState(GameManager.GameState.NPCTurn);
                            GameManager.BattleManager.ResetCurrentActionInHuntingBar();
                            GameManager.GuiReference.BattleGui.HuntingBar.SetStateForAllButtons(false);
                            GameManager.BattleManager.CurrentAction = BattleManager.BattleAction.Select;
                            GameManager.BattleManager.UpdateAPCursor(true);
                            HighlightActionRange();
                            noMarker = false;
                            fieldMarker.gameObject.renderer.enabled = true;
                            Vector3 tmp = GameManager.Pathfinding.Grid[GameManager.BattleManager.entranceField.Y][GameManager.BattleManager.entranceField.X].gameObject.transform.position;
                            tmp.z -= 0.05f;
                            fieldMarker.gameObject.transform.position = tmp;
                            // Takes the first trap with ID 3; ToList()[0] throws
                            // ArgumentOutOfRangeException when no such trap exists. The trap is
                            // then filled to capacity, which changes its stored contents, and its
                            // tooltip is shown.
                            Trap tr = GameManager.Items.Traps.Where(p => p.ID == 3).ToList()[0];
                            tr.CurrentAmountGhostsInside = tr.Capacity;
                            UITooltip.ShowText(TooltipReference.GetTrapToolTip(tr), "trap");
                            GameManager.GuiReference.Tutorial.Show(GameManager.Localization.GetString("TutorialTrapsFullHeader"),
                                GameManager.Localization.GetString("TutorialTrapsFull").Replace("\\n", System.Environment.NewLine));
                            clickToContinue = true;
                            break;
                        case 2:
                            GameManager.Statistics.TutorialFlee2 = true;
                            EndTutorial();
                            break;
                        default:
                            Debug.Log("invalid step value3");
                            return;
                    }
                    break;
                #endregion
                #region GUARD TUTORIAL
                case 4:
                    switch (step)
                    {
                        case 1:

                            GameManager.GuiReference.Tutorial.Tutor.gameObject.SetActive(false);
                            GameManager.GuiReference.Tutorial.GeistTutor.gameObject.SetActive(true);
                            GameManager.RemoveState(GameManager.GameState.Waiting);
                            GameManager.RemoveState(GameManager.GameState.NPCActive);
                            GameManager.RemoveState(GameManager.GameState.NPCTurn);
                            GameManager.BattleManager.ResetCurrentActionInHuntingBar();
                            GameManager.GuiReference.BattleGui.HuntingBar.SetStateForAllButtons(false);
                            GameManager.BattleManager.CurrentAction = BattleManager.BattleAction.Select;
                            GameManager.BattleManager.UpdateAPCursor(true);
                            HighlightActionRange();
                            // The guard, sensor and trap tutorials point at hunting bar buttons,
                            // so the marker stays hidden for them.
                            noMarker = true;
                            GameManager.GuiReference.Tutorial.Show(GameManager.Localization.GetString("TutorialGuardHeader"),
                                GameManager.Localization.GetString("TutorialGuard").Replace("\\n", System.Environment.NewLine));
                            clickToContinue = true;
                            break;
                        case 2:
                            GameManager.Statistics.TutorialGuard = true;
                            EndTutorial();
                            break;
                        default:
                            Debug.Log("invalid step value4");
                            return;
                    }
                    break;
                #endregion
                #region SENSOR TUTORIAL
                case 5:
                    switch (step)
                    {
                        case 1:
                            GameManager.GuiReference.Tutorial.Tutor.gameObject.SetActive(false);
                            GameManager.GuiReference.Tutorial.GeistTutor.gameObject.SetActive(true);
                            GameManager.RemoveState(GameManager.GameState.Waiting);
                            GameManager.RemoveState(GameManager.GameState.NPCActive);
                            GameManager.RemoveState(GameManager.GameState.NPCTurn);
                            GameManager.BattleManager.ResetCurrentActionInHuntingBar();
                            GameManager.GuiReference.BattleGui.HuntingBar.SetStateForAllButtons(false);
                            GameManager.BattleManager.CurrentAction = BattleManager.BattleAction.Select;
                            GameManager.BattleManager.UpdateAPCursor(true);
                            HighlightActionRange();
                            noMarker = true;
                            GameManager.GuiReference.Tutorial.Show(GameManager.Localization.GetString("TutorialSensorHeader"),
                                GameManager.Localization.GetString("TutorialSensor").Replace("\\n", System.Environment.NewLine));
                            clickToContinue = true;
                            break;
                        case 2:
                            GameManager.Statistics.TutorialSensor = true;
                            EndTutorial();
                            break;
                        default:
                            Debug.Log("invalid step value5");
                            return;
                    }
                    break;
                #endregion
                #region FIRSTTRAPFULL TUTORIAL
                case 6:
                    switch (step)
                    {
                        case 1:
                            GameManager.GuiReference.Tutorial.Tutor.gameObject.SetActive(false);
                            GameManager.GuiReference.Tutorial.GeistTutor.gameObject.SetActive(true);
                            GameManager.RemoveState(GameManager.GameState.Waiting);
                            GameManager.RemoveState(GameManager.GameState.NPCActive);
                            GameManager.RemoveState(GameManager.GameState.NPCTurn);
                            GameManager.BattleManager.ResetCurrentActionInHuntingBar();
                            GameManager.GuiReference.BattleGui.HuntingBar.SetStateForAllButtons(false);
                            // On top of the general disable, the SetTrap button is marked unusable
                            // and tinted red at 0.8 alpha, while Update's flash keeps toggling it
                            // with Enable and DisableButton.
                            GameManager.GuiReference.BattleGui.HuntingBar.ButtonSetTrap.isEnabled = false;
                            GameManager.GuiReference.BattleGui.HuntingBar.ButtonSetTrap.GetComponentInChildren<UISprite>().color = Color.red;
                            GameManager.GuiReference.BattleGui.HuntingBar.ButtonSetTrap.GetComponentInChildren<UISprite>().alpha = 0.8f;
                            GameManager.BattleManager.CurrentAction = BattleManager.BattleAction.Select;
                            GameManager.BattleManager.UpdateAPCursor(true);
                            HighlightActionRange();
                            noMarker = true;
                            GameManager.GuiReference.Tutorial.Show(GameManager.Localization.GetString("TutorialFirstTrapFullHeader"),
                                GameManager.Localization.GetString("TutorialFirstTrapFull").Replace("\\n", System.Environment.NewLine));
                            clickToContinue = true;
                            break;
                        case 2:
                            GameManager.Statistics.TutorialTrapFull = true;
                            EndTutorial();
                            break;
                        default:
                            Debug.Log("invalid step value6");
                            return;
                    }
                    break;
                #endregion
                #region FIRSTTRAPPLACED TUTORIAL
                case 7:
                    switch (step)
                    {
                        case 1:
                            GameManager.GuiReference.Tutorial.Tutor.gameObject.SetActive(false);
                            GameManager.GuiReference.Tutorial.GeistTutor.gameObject.SetActive(true);
                            GameManager.RemoveState(GameManager.GameState.Waiting);
                            GameManager.RemoveState(GameManager.GameState.NPCActive);
                            GameManager.RemoveState(GameManager.GameState.NPCTurn);
                            GameManager.BattleManager.ResetCurrentActionInHuntingBar();
                            GameManager.GuiReference.BattleGui.HuntingBar.SetStateForAllButtons(false);
                            // Only the PickupTrap button gets an extra explicit disable here.
                            GameManager.GuiReference.BattleGui.HuntingBar.ButtonPickupTrap.isEnabled = false;
                            GameManager.BattleManager.CurrentAction = BattleManager.BattleAction.Select;
                            GameManager.BattleManager.UpdateAPCursor(true);
                            HighlightActionRange();
                            noMarker = true;
                            GameManager.GuiReference.Tutorial.Show(GameManager.Localization.GetString("TutorialFirstTrapPlacedHeader"),
                                GameManager.Localization.GetString("TutorialFirstTrapPlaced").Replace("\\n", System.Environment.NewLine));
                            clickToContinue = true;
                            break;
                        case 2:
                            GameManager.Statistics.TutorialTrapPlaced = true;
                            EndTutorial();
                            // The cursor and highlights are refreshed after EndTutorial. Because
                            // the target list was cleared at the top of SetTutorial,
                            // HighlightActionRange only removes highlights here.
                            GameManager.BattleManager.UpdateAPCursor(true);
                            HighlightActionRange();
                            break;
                        default:
                            Debug.Log("invalid step value7");
                            return;
                    }
                    break;
                #endregion
                // Unknown IDs, including -1 before any tutorial was started, log a message and
                // return.
                default:
                    Debug.Log("invalid tutorialid value8");
                    return;
            }
            // Redraws the highlights from the target list cleared at the top of this method.
            HighlightActionRange();

            // Hides the marker for every tutorial that left noMarker set; the flee tutorials show
            // it instead.
            if (noMarker)
            {
                fieldMarker.gameObject.renderer.enabled = false;
            }
        }

        /// <summary>
        /// Hands the battle back to normal play: hides the marker and the panel, clears the
        /// tutorial flag and the NPCTurn and Waiting states, turns on the battle marker and starts
        /// a fresh round. TutorialID, step and clickToContinue are left as they are.
        /// </summary>
        public void EndTutorial()
        {
            fieldMarker.gameObject.renderer.enabled = false;
            GameManager.BattleManager.tutorialLevel = false;
            GameManager.GuiReference.Tutorial.Hide();
            GameManager.RemoveState(GameManager.GameState.NPCTurn);
            GameManager.RemoveState(GameManager.GameState.Waiting);
            GameManager.GuiReference.BattleGui.Marker.SetActive(true);
            GameManager.BattleManager.FreshRound();
        }

        /// <summary>
        /// Checks mouse input for fieldselecting and so.
        /// </summary>
        public void CheckInput()
        {
            // Repeats the check in Update, so direct calls are also ignored while waiting or
            // during the NPC turn.
            if (GameManager.ContainsState(GameManager.GameState.Waiting) || GameManager.ContainsState(GameManager.GameState.NPCTurn))
            {
                // do not check input while waiting 
                return;
            }

            // Only a left click acts.
            if (Input.GetMouseButtonDown(0))
            {
                Debug.Log("usercommand2");
                // A click counts only while the battle marker is shown and only on a field in
                // targetFields. Clicks on other fields show a hint unless a panel is waiting to be
                // closed.
                if (GameManager.GuiReference.BattleGui.Marker.activeInHierarchy)
                {
                    // is chosen field highlighted?
                    if (targetFields.Any(field => field.X == GameManager.FieldSelector.selectedField.X && field.Y == GameManager.FieldSelector.selectedField.Y))
                    {
                        switch (GameManager.BattleManager.CurrentAction)
                        {
                            case BattleManager.BattleAction.Attack:
                                if (allowedActions.Contains(BattleManager.BattleAction.Attack))
                                {
                                    // Ghost 0's life is read before and after the attack, so at
                                    // least one ghost must exist, and only damage applied during
                                    // the Attack call itself is seen. A hit on the first target
                                    // waits 2 s before advancing. A miss logs a hint, sets the
                                    // hunter's APs back to 2 and clears Waiting so the player can
                                    // try again.
                                    int prevLife = GameManager.BattleManager.Ghosts[0].Profile.life;
                                    AttackHunter(GameManager.FieldSelector.selectedField);
                                    if (GameManager.FieldSelector.selectedField.Equals(targetFields[0]))
                                    {
                                        GameManager.AddState(GameManager.GameState.Waiting);
                                        if(GameManager.BattleManager.Ghosts[0].Profile.life != prevLife)
                                            TriggerNextStepInSomeSeconds();
                                        else
                                        {
                                            GameManager.BattleLog.Add(GameManager.Localization.GetString("BattlelogTutorial"), Color.red);
                                            string sct2 = Strings.FormatEx("l:SCTTutorial1", GameManager.DefaultResources);
                                            GameManager.ScrollingCombatText.HUDText(sct2, Color.white, 0.5f);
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
                                    // Moves to any target field are carried out. The step advances
                                    // only when the first target is reached while Move is the only
                                    // allowed action.
                                    MoveHunter(GameManager.FieldSelector.selectedField);
                                    // only with one move left
                                    if (GameManager.FieldSelector.selectedField.Equals(targetFields[0]) && allowedActions.Count == 1)
                                    {
                                        triggerNextStepOnDone = true;
                                        GameManager.AddState(GameManager.GameState.Waiting);
                                    }
                                }
                                break;
                            case BattleManager.BattleAction.PlaceTrap:
                                // PlaceTrap is not checked against allowedActions. Placing on the
                                // first target sets Waiting before the trap call and arms the done
                                // trigger. PickupTrap clicks do nothing.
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
                                    // The light is used on any target field, but only the first
                                    // target arms the done trigger.
                                    GameManager.BattleManager.UseLight(GameManager.FieldSelector.selectedField, false);
                                    if (GameManager.FieldSelector.selectedField.Equals(targetFields[0]))
                                    {
                                        triggerNextStepOnDone = true;
                                    }
                                }
                                break;
                            case BattleManager.BattleAction.UseDoor:
                                if (allowedActions.Contains(BattleManager.BattleAction.UseDoor))
                                {
                                    GameManager.BattleManager.UseDoor(GameManager.FieldSelector.selectedField, false, false, false);
                                    if (GameManager.FieldSelector.selectedField.Equals(targetFields[0]))
                                    {
                                        triggerNextStepOnDone = true;
                                    }
                                    // After the door is used, sightings and attached doors are
                                    // recomputed and the highlights redrawn, since the door change
                                    // can affect them.
                                    GameManager.BattleManager.CheckSightingsForAllHunters();
                                    GameManager.BattleManager.SetAttachedDoors(GameManager.FieldSelector.selectedField, 0);
                                    HighlightActionRange();
                                }
                                break;
                        }
                    }
                    else if(!clickToContinue)
                    {
                        // Hint shown for clicks outside the targets; it is suppressed while a
                        // panel is waiting to be closed.
                        string sct1 = Strings.FormatEx("l:SCTTutorial2", GameManager.DefaultResources);
                        GameManager.ScrollingCombatText.HUDText(sct1, Color.white, 0.5f);
                    }
                }
            }
            else if (Input.GetMouseButtonDown(1))
            {
                if (GameManager.BattleManager.CurrentHunter.Profile.isDead || GameManager.BattleManager.CurrentHunter.Profile.isPanicking)
                {
                    return;
                }
            }
        }

        /// <summary>
        /// Moves the cursor to the next allowed action by stepping CurrentAction with Next until it
        /// is in allowedActions, then presses the matching hunting bar button. Attack and Move
        /// share the MoveWeapon button. With no allowed actions nothing changes, which also keeps
        /// the do-while from looping with no way out.
        /// </summary>
        public void NextCursorAction()
        {
            if (allowedActions.Count > 0)
            {
                GameManager.BattleManager.ResetCurrentActionInHuntingBar();
                do
                {
                    GameManager.BattleManager.CurrentAction = GameManager.BattleManager.CurrentAction.Next();
                } while (!allowedActions.Contains(GameManager.BattleManager.CurrentAction));
                switch (GameManager.BattleManager.CurrentAction)
                {
                    case BattleManager.BattleAction.Attack:
                        GameManager.BattleManager.HuntingBarClicked(HuntingBar.Button.MoveWeapon, false);
                        break;
                    case BattleManager.BattleAction.Move:
                        GameManager.BattleManager.HuntingBarClicked(HuntingBar.Button.MoveWeapon, false);
                        break;
                    case BattleManager.BattleAction.PickupTrap:
                        GameManager.BattleManager.HuntingBarClicked(HuntingBar.Button.PickupTrap, false);
                        break;
                    case BattleManager.BattleAction.PlaceTrap:
                        GameManager.BattleManager.HuntingBarClicked(HuntingBar.Button.SetTrap, false);
                        break;
                    case BattleManager.BattleAction.UseDoor:
                        GameManager.BattleManager.HuntingBarClicked(HuntingBar.Button.Door, false);
                        break;
                    case BattleManager.BattleAction.UseLight:
                        GameManager.BattleManager.HuntingBarClicked(HuntingBar.Button.Light, false);
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Sets Waiting before starting the attack, so Update and CheckInput ignore input while it
        /// resolves. The attack goes from the hunter's grid position to field.
        /// </summary>
        private static void AttackHunter(Vector2i field)
        {
            GameManager.AddState(GameManager.GameState.Waiting);
            GameManager.BattleManager.CurrentHunter.hunter.Attack(GameManager.BattleManager.CurrentHunter.Position.data.GridPosition,
                                                                              field);
        }

        /// <summary>
        /// Uses the same Waiting guard as AttackHunter, then moves the hunter from its grid
        /// position to field. The EdgeFilterBlockAll and VertexFilterBlockAll filters are passed to
        /// the pathfinder.
        /// </summary>
        private static void MoveHunter(Vector2i field)
        {
            GameManager.AddState(GameManager.GameState.Waiting);

            var edgeFiter = new Garvetra.Pathfinding.Core.FilterEdges<EdgeData, VertexData>(PathFindingFilter.EdgeFilterBlockAll);
            var vertexFiter = new Garvetra.Pathfinding.Core.FilterVertex<VertexData>(PathFindingFilter.VertexFilterBlockAll);

            GameManager.BattleManager.CurrentHunter.hunter.MoveToField(GameManager.BattleManager.CurrentHunter.Position.data.GridPosition, field, false, false, 0, false, 0.0f, edgeFiter, vertexFiter);
        }

        /// <summary>
        /// Arms Update's countdown with counter seconds. A value of 0 or less never fires, because
        /// Update only counts down while the timer is above zero.
        /// </summary>
        public void TriggerNextStepInSomeSeconds(int counter = 2)
        {
            nextStepCounter = counter;
        }

        /// <summary>
        /// Clears every highlight on the grid, then paints each target field red.
        /// </summary>
        public void HighlightActionRange()
        {           
            GameManager.Pathfinding.DisableHighlights();
            foreach (var field in targetFields)
            {
                GameManager.Pathfinding.HighlightField(field, Color.red, true);
            }
        }

        /// <summary>
        /// Ends the battle as won by removing all ghosts: each ghost's ID is taken out of its
        /// field's blocking set and its profile object is destroyed. The list is cleared only after
        /// the loop, so the enumeration is not disturbed, and then BattleManager checks whether the
        /// level should end.
        /// </summary>
        public void DoWin()
        {
            foreach(BasicGhost currentGhost in GameManager.BattleManager.Ghosts)
            {
                currentGhost.FieldPosition.BlockedByEntity.RemoveWhere(i => i == (currentGhost.ID));
                UnityEngine.Object.Destroy(currentGhost.Profile.gameObject);
            }
            GameManager.BattleManager.Ghosts.Clear();
            GameManager.BattleManager.CheckIfLevelShouldEnd();
        }

        /// <summary>
        /// Resets input state and destroys the marker. step goes back to 1 rather than -1, while
        /// TutorialID, nextStepCounter and triggerNextStepOnDone keep their values.
        /// </summary>
        public void CleanUp()
        {
            clickToContinue = false;
            UnityEngine.Object.Destroy(fieldMarker);
            allowedActions.Clear();
            targetFields.Clear();
            step = 1;
        }
    }
}
