/*
 * Runs the turn-based battle, owning the level's hunters, ghosts, animals, traps, puddles, trash,
 * damaged walls and destroyable decoration. Update polls input, counts down a delayed end check
 * and, during the NPCTurn state, calls NPCTurn whenever NPCActive is clear, so ghosts, then
 * animals, then panicking hunters act one at a time until FreshRound gives the turn back.
 * CurrentAction, set from the hunting bar, drives the cursor chosen by UpdateAPCursor and the
 * range painted by HighlightActionRange. SetupBattle and firstCallActions prepare a level;
 * CheckIfLevelShouldEnd and then CleanUp tear it down, sharing flags through GameManager states.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Selnotor.Ghostcontrol.Entities;
using Selnotor.Ghostcontrol.GameMechanics;
using Selnotor.Ghostcontrol.Inventory;
using Garvetra.Core;
using Garvetra.Helper;
using Garvetra.Pathfinding.Core;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Selnotor.Ghostcontrol.Management
{
    /**
     * Manages the battle-mechanics. Every hunter and ghost is stored here.
     * Calls the hunter and ghost script when they need to act.
     * Checks if anything is blocking movements or actions.
     * Updates the cursor and the hunter-labels, too.
     */

    public class BattleManager
    {
        /// <summary>
        /// Cursor modes of the hunter phase. HuntingBarClicked, NextCursorAction, UpdateCursor and
        /// UpdateAPCursor all switch on these names. Attack is entered by UpdateAPCursor only when
        /// the hovered field holds a sighted ghost or destroyable decoration and the hunter wields
        /// a weapon. NextCursorAction replaces Attack with another mode whenever cycling lands on
        /// it.
        /// </summary>
        public enum BattleAction
        {
            Select,
            Move,
            Attack,
            PlaceTrap,
            PickupTrap,
            UseDoor,
            UseLight
        }

        /// <summary>
        /// Hunters taking part in this battle, filled by InstantiateHunters in spawn order.
        /// CurrentHunter indexes this list with GameManager.Selection.HunterIndex. After a mission,
        /// CheckIfLevelShouldEnd removes departed hunters and renumbers Index, so a hunter's list
        /// position and its Index stay equal.
        /// </summary>
        public List<Hunter> Hunters;
        /// <summary>
        /// Trash and debris objects from createTrash and damageSurrounding, each a TimedObject
        /// created with 9999 as its first argument. CleanUp destroys their game objects and then
        /// empties the list.
        /// </summary>
        public List<TimedObject> Trash;
        /// <summary>
        /// Puddles from createPuddle and from the level-16 setup. At the end of each NPC phase,
        /// NPCTurn removes every entry whose RoundIsOver returns true. createPuddle refuses a
        /// second puddle on a field that already has one.
        /// </summary>
        public List<TimedObject> Puddle;
        /// <summary>
        /// Wall sprites tied to door fields. Whenever UseDoor or SetAttachedDoors leaves the door
        /// on such a field open, the sprite's renderer is hidden; closing the door shows it again.
        /// </summary>
        public List<TimedObject> damagedWalls;
        /// <summary>
        /// Ghosts of the level. FreshRound shuffles this list outside boss levels. NPCTurn acts
        /// with the first ghost in list order that still has AP, so the shuffle sets the acting
        /// order. addTrexlings treats the entry at index 0 as the anchor for placing the lings.
        /// </summary>
        public List<BasicGhost> Ghosts;
        public List<BasicAnimal> Animals;
        /// <summary>
        /// Traps lying on the map. NextCursorAction, checkHuntingBarState and UpdateAPCursor read
        /// its count and positions to decide whether pickups are possible. Trap adds entries when
        /// placing and removes them when picking up.
        /// </summary>
        public TrapList Traps;
        public GameObject LastGhostMarker;
        /// <summary>
        /// Current cursor mode. It decides which branch UpdateAPCursor takes, which radius
        /// HighlightActionRange paints, and which button ResetCurrentActionInHuntingBar restores.
        /// Code here calls ResetCurrentActionInHuntingBar while the old value is still set, and
        /// only then assigns the new one.
        /// </summary>
        public BattleAction CurrentAction;
        /// <summary>
        /// Ghost started by the latest NPCTurn call. SpawnGhost records it as the summoner of
        /// summoned ghosts. createPuddle drops ghost puddles at its position, and damageSurrounding
        /// checks whether it is sighted before a shoutout.
        /// </summary>
        public BasicGhost CurrentGhost;
        /// <summary>
        /// Animal started by NPCTurn; createPuddle uses its position when called with animal set.
        /// </summary>
        public BasicAnimal CurrentAnimal;
        public BehaviourActions BehaviourActions;
        public Abilities Abilities;
        public PlayerInput PlayerInput;
        /// <summary>
        /// True after construction and after CleanUp. Update runs firstCallActions once while it is
        /// set, and that method clears it. UpdateAPCursor returns early while it is set, before it
        /// reads DestroyableDecoration, which firstCallActions fills.
        /// </summary>
        public bool firstCall;
        /// <summary>
        /// Ghost count the level is measured against. CheckIfLevelShouldEnd subtracts the remaining
        /// Ghosts.Count from it to get the bonus ectoplasm, which is clamped at zero.
        /// </summary>
        public int ghostCount;
        /// <summary>
        /// Payout computed for a won mission in CheckIfLevelShouldEnd and passed to the completion
        /// window; a loss passes 0 instead.
        /// </summary>
        private int salary;
        /// <summary>
        /// Field where CurrentHunterEscape works and where checkHuntingBarState leaves the Escape
        /// button enabled.
        /// </summary>
        public Vector2i entranceField;
        /// <summary>
        /// Boss flag. It keeps doors from opening at random, stops the ghost shuffle, disables the
        /// light button and cycling to UseLight, keeps destroyed decoration from adding interior
        /// damage, and keeps interior damage from ending the battle. CheckIfLevelShouldEnd resets
        /// it to false.
        /// </summary>
        public bool bossLevel;
        public bool tutorialLevel;
        public Scanner Scanner;
        /// <summary>
        /// Set once a battle has ended. Update returns at once while it is true, so no input, no
        /// countdown and no NPC turn runs.
        /// </summary>
        public bool blockStart;
        /// <summary>
        /// True until the first EndHunterTurn, and set back by CleanUp. If it is still true when
        /// the last ghost is gone, the Swiftly achievement fires.
        /// </summary>
        public bool firstRound;
        /// <summary>
        /// Action for which the current highlight was painted. HighlightActionRange writes it.
        /// UpdateAPCursor repaints only when CurrentAction differs from it, and Select here means
        /// that no walking range is shown.
        /// </summary>
        public BattleAction highlightActionRangeLastAction;
        /// <summary>
        /// When set, checkHuntingBarState disables the light and door buttons. NextCursorAction
        /// also falls back to Select wherever it would otherwise choose UseDoor.
        /// </summary>
        public bool ParkorGraveyard;
        /// <summary>
        /// At the start of a battle this is false only at night while the Darkness achievement is
        /// still open. Toggling a light outside the NPC turn sets it. A win with it still false
        /// grants the achievement.
        /// </summary>
        private bool LightSwitchUsed;
        public GameObject Exit;
        public bool BlockAction;
        public Tutorials tutorials;
        public bool Tutorial1HunterWieldedTrap;
        public bool cheatSightings;
        /// <summary>
        /// Destroyable decoration keyed by each field it covers, filled in firstCallActions.
        /// damageSurrounding subtracts life points and removes every key of a destroyed piece.
        /// UpdateAPCursor treats any key as an attack target.
        /// </summary>
        public Dictionary<Vector2i, DecorationValue> DestroyableDecoration;
        /// <summary>
        /// Total value reported by GetDestroyableDecoration. Interior damage at or above it ends a
        /// non-boss battle. The damage meter gets twice as many steps, a defeat with nobody left
        /// standing adds a tenth of it as damage, and the win salary is derived from it.
        /// </summary>
        public int LevelValue;
        /// <summary>
        /// Index of the hunter that was selected when the hunter phase ended. FreshRound selects it
        /// again if that hunter can still act.
        /// </summary>
        public int lastSelectedHunterIndex;
        /// <summary>
        /// Time.time before which no new shoutout plays. Each shoutout started here moves it three
        /// seconds ahead, so these calls play at most one shoutout in any three-second window.
        /// </summary>
        public float shoutoutLimiter;
        public float OpenInventoryMessageLimiter;
        /// <summary>
        /// Seconds left before the delayed level-end check. SetupBattle sets int.MaxValue, so the
        /// check does not fire in practice. CheckLevelStateInSomeSeconds sets a short countdown,
        /// and Update calls CheckIfLevelShouldEnd once the value crosses zero.
        /// </summary>
        private float _wonCounter;
        /// <summary>
        /// Seconds the NPC turn has spent with a running actor, or with no living hunter. Update
        /// resets it whenever it starts a new actor and forces the hunter phase back once it
        /// exceeds 10.
        /// </summary>
        private float _npcTurnCounter;
        public string difficulty;

        // reward experience points
        public float GainEP_Moral_BattleWon = 20f;                   // End of mission if no hunter panicked
        /// <summary>
        /// Extra Moral EP on a won mission for a hunter whose sanity loss in the battle stays under
        /// 10 percent of maximum sanity. The loss is measured from beginningSanity, which
        /// SetupBattle records.
        /// </summary>
        public float GainEP_Moral_BattleWonFullHP = 10f;             // End of mission if hunters has not taken any damage
        public float GainEP_Constitution_DamageTaken = 5f;           // Done damage during hunter turn (theZ normaly will take no damage)
        public float GainEP_Aim_HitGhost = 4f;                       // Hits a ghost during hunter turn (also if hunter is missing the ghost)
        public float GainEP_Strength_MovedNode = 0.3f;               // Successfully moves a node (also for failed moves)
        public float GainEP_Constitution_MovedNode = 0.3f;           // Successfully moves a node (also for failed moves)
        public float GainEP_Strength_MovedNodeFullWeight = 0.2f;     // Successfully moves a node (also for failed moves)
        public float GainEP_Strength_MovedNodeHighWeight = 0.1f;     // Successfully moves a node (also for failed moves)
        public float GainEP_Intelligence_GhostCaught = 8f;           // Ghost caught and sucked
        public float GainEP_Intelligence_GhostStunned = 3f;          // Ghost stunned via sucktrap
        public float GainEP_Intelligence_TrapFailed = 1f;            // Trap resets because of a escaped ghost
        public float GainEP_Intelligence_ScannerUsedFirstTime = 1f;  // Scanner used for the first time each mission

        // store the last selected field (only redraw the cursor if the position differs to the current selection)
        private Vector2i _lastSelectedField = new Vector2i(0, 0);


        /// <summary>
        /// Creates the empty per-battle containers and helpers. It also subscribes
        /// AutomaticWaitCursor to GameManager.OnGameStateChanged, so every later state change
        /// refreshes the cursor and the hunting bar.
        /// </summary>
        public BattleManager()
        {
            this.BehaviourActions = new BehaviourActions();
            this.Abilities = new Abilities();
            this.PlayerInput = new PlayerInput();
            this.Hunters = new List<Hunter>();
            this.damagedWalls = new List<TimedObject>();
            this.Ghosts = new List<BasicGhost>();
            this.Animals = new List<BasicAnimal>();
            this.Trash = new List<TimedObject>();
            this.Puddle = new List<TimedObject>();
            this.Traps = new TrapList();
            this.tutorials = new Tutorials();
            this.Scanner = new Scanner();
            // Move is the starting mode; firstCallActions sets it again through the hunting bar.
            this.CurrentAction = BattleAction.Move;
            GameManager.OnGameStateChanged += this.AutomaticWaitCursor;
            this.firstCall = true;
            this.blockStart = false;
            // Select marks that no range is painted yet, so the first UpdateAPCursor in Move mode
            // repaints.
            this.highlightActionRangeLastAction = BattleAction.Select;
            this.ParkorGraveyard = false;

            difficulty = "leicht";
        }

        /// <summary>
        /// Hunter at GameManager.Selection.HunterIndex, or null when that index lies outside the
        /// list, e.g. -1, or an index left over after hunters were removed. Many methods here
        /// dereference the result without a check, so they need a valid selection.
        /// </summary>
        public Hunter CurrentHunter
        {
            get
            {
                if (GameManager.Selection.HunterIndex < 0 || GameManager.Selection.HunterIndex >= this.Hunters.Count)
                    return null;
                return this.Hunters[GameManager.Selection.HunterIndex];
            }
        }

        /**
         * Check the keyboard input.
         * Check if the turn of all ghosts is complete (and start a new turn if that's the case).
         */
        public void Update()
        {
            // Outside the battle scene nothing here runs, including the NPC turn loop.
            if (GameManager.SceneManager.CurrentScene != SceneManager.Scene.Battle) return;
            if (this.blockStart) return;
            // The first frame of a battle runs firstCallActions once, and that method clears
            // firstCall itself.
            if (this.firstCall)
                this.firstCallActions();

            // disable all other stuff on a tutorial level
            if (this.tutorialLevel)
            {
                // Tutorial levels hand each frame to the tutorial object and skip input, the end
                // check and the NPC loop below.
                this.tutorials.Update();
                return;
            }

            // check player input
            this.PlayerInput.CheckInput();

            // Check if level should end
            if (this._wonCounter > 0)
            {
                // Counts down by frame time. For example, a value of 3 from
                // CheckLevelStateInSomeSeconds triggers the check about three seconds later, and
                // only once, because nothing here refills it.
                this._wonCounter -= Time.deltaTime;
                if (this._wonCounter <= 0)
                {
                    this.CheckIfLevelShouldEnd();
                }
            }

            // Check if ghost turn is over and it's time for the hunter again
            if (GameManager.ContainsState(GameManager.GameState.NPCTurn))
            {
                // The next actor starts only while NPCActive is clear, and NPCTurn sets that state
                // for each actor it starts.
                if (!GameManager.ContainsState(GameManager.GameState.NPCActive))
                {
                    // With no living hunter the loop is not advanced, and the timeout below ends
                    // the NPC turn instead.
                    if (Hunters.Any(CurrentHunter => !CurrentHunter.Profile.isDead))
                    {
                        this._npcTurnCounter = 0f;
                        this.NPCTurn();
                        return;
                    }
                }
                // Time spent waiting. For example, after 10.02 seconds with NPCActive still set,
                // all three states are cleared and FreshRound starts the hunter phase regardless
                // of the running actor.
                this._npcTurnCounter += Time.deltaTime;
                if (this._npcTurnCounter > 10)
                {
                    this._npcTurnCounter = 0;
                    Debug.Log("Geister-Zeit überschritten");
                    GameManager.RemoveState(GameManager.GameState.NPCTurn);
                    GameManager.RemoveState(GameManager.GameState.NPCActive);
                    GameManager.RemoveState(GameManager.GameState.Waiting);
                    GameManager.BattleManager.FreshRound();
                    GameManager.GuiReference.BattleGui.Marker.SetActive(true);
                }
            }
        }

        /**
         * Links the OnButtonClicked-Event of the hunting bar with the BattleManager and
         * starts every hunter correctly.
         */        
        public void SetupBattle()
        {
            // Subscribes the hunting bar, and CleanUp removes the same handler. SetupBattle and
            // CleanUp must therefore alternate, or each click is handled twice.
            GameManager.GuiReference.BattleGui.HuntingBar.OnButtonClicked += this.HuntingBarClickedForDelegate;
            int counter = 0;
            foreach (Hunter CurrentHunter in this.Hunters)
            {
                // A forced selection of each hunter in turn bypasses the dead and panicking
                // checks, so every hunter's panel and displays are set up once. Index 0 is
                // selected last, below.
                this.SelectHunter(CurrentHunter.Index, false, true);
                CurrentHunter.hunter._isWalking = false;
                // Sanity at battle start, the baseline for the Moral EP bonus in
                // CheckIfLevelShouldEnd.
                CurrentHunter.Profile.beginningSanity = CurrentHunter.Profile.CurrentSanity;
                CurrentHunter.ResetRound();
                // The GUI entry for this hunter index has its AP icons and frames switched on for
                // the new battle.
                HunterGUI temp = GameManager.GuiReference.Team.HunterGUIByIndex(CurrentHunter.Index);
                temp.AP1.gameObject.SetActive(true);
                temp.AP2.gameObject.SetActive(true);
                temp.AP1Frame.gameObject.SetActive(true);
                temp.AP2Frame.gameObject.SetActive(true);
                // counter counts female hunters. The achievement fires at the moment the third one
                // is seen, and only while it is not yet earned.
                if (!GameManager.Statistics.AchievementWomen)
                {
                    if (CurrentHunter.Profile.Gender == Gender.Female)
                        counter++;
                    if (counter == 3)
                        GameManager.AchievementController.AchievementWomen();
                }
            }

            // LightSwitchUsed set to true means the Darkness achievement cannot be earned in this
            // battle. It stays false only at night while the achievement is still open.
            if (GameManager.GameTimeSimulator.IsNighttime && !GameManager.Statistics.AchievementDarkness)
            {
                this.LightSwitchUsed = false;
            }
            else
            {
                this.LightSwitchUsed = true;
            }

            this.SelectHunter(0, true, true);
            // The large value parks the countdown, so Update does not end the level until
            // CheckLevelStateInSomeSeconds sets a real delay.
            this._wonCounter = int.MaxValue;
            // Clearing NPCActive lets non-forced SelectHunter calls work, and lets the NPC loop
            // start actors from the beginning.
            GameManager.RemoveState(GameManager.GameState.NPCActive);

            // Outside tutorial levels, game phase Two shows tutorial 2 step (1, 4) until the guard
            // tutorial is marked done.
            if (!GameManager.BattleManager.tutorialLevel && !GameManager.Statistics.TutorialGuard &&
                GameManager.Phase == GameManager.GamePhase.Two)
            {
                GameManager.BattleManager.tutorials.tutorialID = 2;
                GameManager.BattleManager.tutorials.tutorial2.SetTutorial(1, 4);
            }

            // Shows tutorial 2 step (1, 5) when any hunter carries a Sensor and the sensor
            // tutorial is not yet done. The collected list only serves this count check.
            if (!GameManager.BattleManager.tutorialLevel && !GameManager.Statistics.TutorialSensor)
            {
                List<Sensor> scanners = new List<Sensor>();
                foreach (Hunter hunter in GameManager.BattleManager.Hunters)
                {
                    scanners.AddRange(hunter.Profile.Inventory.Contents.Where(
                        (kv => kv.Value is Sensor)).Select(item => item.Value).Cast<Sensor>());
                }

                if (scanners.Count > 0)
                {
                    GameManager.BattleManager.tutorials.tutorialID = 2;
                    GameManager.BattleManager.tutorials.tutorial2.SetTutorial(1, 5);
                }
            }
        }

        /**
         * Stores the destroyable decoration and the level value, resets the damage and
         * randomly opens or closes the doors of the rooms (attached doors get the same state).
         * 
         * Prepares the special levels, initialises the sightings and the hunting bar.
         */
        public void firstCallActions()
        {
            this.cheatSightings = false;

            // Cleared first, so Update does not run this method again on the next frame.
            this.firstCall = false;
            // store all destroyable decoration
            this.DestroyableDecoration = GameManager.Level.GetDestroyableDecoration(out LevelValue);
            // The damage meter gets LevelValue * 2 steps; e.g. a level worth 500 gives 1000 steps.
            GameManager.GuiReference.BattleGui.DamageMeter.Slider.numberOfSteps = this.LevelValue*2; // 100% = equal to loot, but lets make it fast :)
            GameManager.Level.ResetDamage();
            this._npcTurnCounter = 0f;

            // init doors
            List<KeyValuePair<Vector2i, Direction>> FittingDoorsToRoom = new List<KeyValuePair<Vector2i, Direction>>();
            // Door setup gives each door of every room, except Garden and Graveyard rooms, a
            // random state. Its attached door on the other side is forced to the same state.
            if (GameManager.Level.GetRooms().Length > 0)
            {
                for (int i = 0; i < GameManager.Level.GetRooms().Length; i++)
                {
                    RoomEntity someRoom = GameManager.Level.GetRooms()[i];

                    if (someRoom.Data.RoomType.Equals("Garden"))
                        continue;

                    if (someRoom.Data.RoomType.Equals("Graveyard"))
                        continue;

                    foreach (KeyValuePair<Vector2i, Direction> Door in someRoom.GetRoomDoors())
                    {
                        FittingDoorsToRoom.Add(Door);
                    }
                }

                if (FittingDoorsToRoom.Count > 0)
                {
                    do
                    {
                        KeyValuePair<Vector2i, Direction> attachedDoor;
                        // Random.Range(1, 101) with integers yields 1 to 100, so the values 81 to
                        // 100 open the door. That is a 20 percent chance per door outside boss and
                        // tutorial levels; in those levels every door starts closed.
                        if ((!this.bossLevel) && (!this.tutorialLevel) && (UnityEngine.Random.Range(1, 101) > 80))
                        {
                            GameManager.Pathfinding.Grid[FittingDoorsToRoom[0].Key.Y][FittingDoorsToRoom[0].Key.X].GetComponent<Door>().Open = true;
                            // SetAttachedDoors with 1 opens the door paired with this one and
                            // returns its position, or (0,0) when there is no partner.
                            attachedDoor = this.SetAttachedDoors(FittingDoorsToRoom[0].Key, 1);
                        }
                        else
                        {
                            GameManager.Pathfinding.Grid[FittingDoorsToRoom[0].Key.Y][FittingDoorsToRoom[0].Key.X].GetComponent<Door>().Open = false;
                            attachedDoor = this.SetAttachedDoors(FittingDoorsToRoom[0].Key, 2);
                        }

                        // Removes the handled door, then every pending entry at the attached
                        // door's position, so a door pair is rolled only once. For example, a door
                        // at (10,4) facing Left and its partner at (9,5) both end open after one
                        // roll above 80.
                        FittingDoorsToRoom.Remove(FittingDoorsToRoom[0]);

                        if (FittingDoorsToRoom.Any(item => item.Key == attachedDoor.Key))
                        {
                            FittingDoorsToRoom.RemoveAll(item => item.Key == attachedDoor.Key);
                        }
                    } while (FittingDoorsToRoom.Count > 0);
                }
            }

            // Level 16 setup places a puddle under the first ghost and trash beside field (40,50).
            // It requires at least one ghost in the list.
            if (GameManager.Level.LevelID == 16)
            {
                Vector3 targetPosition = this.Ghosts[0].GameObject.transform.position;
                targetPosition.z += 0.01f;
                GameObject puddle = (GameObject)GameObject.Instantiate(GameManager.PrefabManager.Puddle, targetPosition, Quaternion.identity);
                // 3 is the same first argument that createPuddle passes for its puddles.
                TimedObject puddleSprite = new TimedObject(3, puddle, this.Ghosts[0].FieldPosition.GridPosition);
                GameManager.BattleManager.Puddle.Add(puddleSprite);

                // createTrash puts the trash on a random usable neighbour of (40,50), or nowhere
                // if none of them qualifies.
                this.createTrash(new Vector2i(40,50));
            }
            else if (GameManager.Level.LevelID == 17)
            {
                // stun the poltergeists
                GameManager.BattleManager.Ghosts[2].Profile.Stunned = 99999;
                // Level 17 takes the ghosts at indexes 2 to 9 out of play with a Stunned count of
                // 99999, invisible profiles and hidden renderers. The level must therefore hold at
                // least ten ghosts, in this order.
                GameManager.BattleManager.Ghosts[2].Profile.isInvisible = true;
                GameManager.BattleManager.Ghosts[2].GameObject.renderer.enabled = false;
                GameManager.BattleManager.Ghosts[3].Profile.Stunned = 99999;
                GameManager.BattleManager.Ghosts[3].GameObject.renderer.enabled = false;
                GameManager.BattleManager.Ghosts[3].Profile.isInvisible = true;
                GameManager.BattleManager.Ghosts[4].Profile.Stunned = 99999;
                GameManager.BattleManager.Ghosts[4].GameObject.renderer.enabled = false;
                GameManager.BattleManager.Ghosts[4].Profile.isInvisible = true;
                GameManager.BattleManager.Ghosts[5].Profile.Stunned = 99999;
                GameManager.BattleManager.Ghosts[5].GameObject.renderer.enabled = false;
                GameManager.BattleManager.Ghosts[5].Profile.isInvisible = true;
                GameManager.BattleManager.Ghosts[6].Profile.Stunned = 99999;
                GameManager.BattleManager.Ghosts[6].GameObject.renderer.enabled = false;
                GameManager.BattleManager.Ghosts[6].Profile.isInvisible = true;
                GameManager.BattleManager.Ghosts[7].Profile.Stunned = 99999;
                GameManager.BattleManager.Ghosts[7].GameObject.renderer.enabled = false;
                GameManager.BattleManager.Ghosts[7].Profile.isInvisible = true;
                GameManager.BattleManager.Ghosts[8].Profile.Stunned = 99999;
                GameManager.BattleManager.Ghosts[8].GameObject.renderer.enabled = false;
                GameManager.BattleManager.Ghosts[8].Profile.isInvisible = true;
                GameManager.BattleManager.Ghosts[9].Profile.Stunned = 99999;
                GameManager.BattleManager.Ghosts[9].GameObject.renderer.enabled = false;
                GameManager.BattleManager.Ghosts[9].Profile.isInvisible = true;
            }

            foreach (Hunter hunter in this.Hunters)
            {
                // Starts a 0.01-second iTween value tween from 0.9 to 1 on each hunter object,
                // reporting each value to ScaleUpdate.
                iTween.ValueTo(hunter.Gameobject, iTween.Hash("from", 0.9f, "to", 1, "time", 0.01f, "onupdate", "ScaleUpdate"));
            }

            // Sightings are checked once the door states are final. Move mode is then entered
            // through the hunting bar, and its range is painted.
            this.CheckSightingsForAllHunters();
            this.ResetCurrentActionInHuntingBar();
            this.HuntingBarClicked(HuntingBar.Button.MoveWeapon, false);
            this.HighlightActionRange(false,-1);
        }
    
        /**
         * Checks where the mouse is and highlight the accordingly images.
         * Redraws the cursor and sets it to the correct image.
         * Highlight the action range of the current hunter with a green border.
         * 
         * @param: forcedCheck (cursor image need to be redrawed)
         */
        public void UpdateAPCursor(bool forcedCheck = true)
        {
            // No cursor work happens while an action or the NPC turn holds the Waiting state;
            // AutomaticWaitCursor shows the wait cursor then.
            if (GameManager.ContainsState(GameManager.GameState.Waiting))
                return;

            // While firstCall is still set, DestroyableDecoration has not been filled for this
            // battle, and it is read below.
            if (this.firstCall)
                return;

            if (this.Hunters.Count == 0 || this.CurrentHunter == null)
                return;

            // A dead or panicking selected hunter cannot act. The mode therefore drops to Select
            // with the default cursor, and the range is recomputed with radius 0.
            if (this.CurrentHunter.Profile.isDead || this.CurrentHunter.Profile.isPanicking)
            {
                this.ResetCurrentActionInHuntingBar();
                this.CurrentAction = BattleAction.Select;
                GameManager.CursorManager.ChangeCursor(CursorType.Default);
                this.HighlightActionRange(false, -1);
                return;
            }

            // UpdateCursor sets a base image for the mode first, and the branches below refine it
            // for the field under the mouse.
            this.UpdateCursor();
            Vector2i newField = GameManager.FieldSelector.selectedField;
            if (!GameManager.ContainsState(GameManager.GameState.NPCTurn))
            {
                // Work happens only when the hovered field changed or the caller forces it. For
                // example, moving the mouse within one field with forcedCheck false leaves the
                // cursor as it is.
                if (forcedCheck || !Equals(this._lastSelectedField, newField))
                {
                    this._lastSelectedField = newField;
                    if (this.CurrentAction == BattleAction.Move ||
                        this.CurrentAction == BattleAction.Attack)
                    {
                        // Move and Attack share one button. Hovering a sighted ghost or any
                        // destroyable decoration switches to Attack and anything else switches to
                        // Move, but only when the hunter wields a weapon.
                        bool attackOnDecoration = GameManager.BattleManager.DestroyableDecoration.ContainsKey(newField);
                        bool attackOnGhost =
                            this.Ghosts.Any(
                                currentGhost => (currentGhost.FieldPosition.GridPosition.X == newField.X &&
                                                 currentGhost.FieldPosition.GridPosition.Y == newField.Y &&
                                                 currentGhost.Profile.IsSighted));

                        if (attackOnDecoration || attackOnGhost)
                        {
                            if (!this.CurrentHunter.Profile.wieldsWeapon())
                            {
                                attackOnDecoration = false;
                                attackOnGhost = false;
                            }
                        }

                        if (attackOnDecoration || attackOnGhost)
                        {
                            this.CurrentAction = BattleAction.Attack;
                            // Attack needs an AP and a line of sight that walls and doors block.
                            // Without either, the aim cursor shows as deactivated. Ghost targets
                            // get Aim and decoration targets get AimInventory.
                            if (this.CurrentHunter.Profile.CanConsumeAP())
                            {
                                Vertex<VertexData> hunterVertex;
                                GameManager.Pathfinding.FieldPositionToVertex(
                                    GameManager.BattleManager.CurrentHunter.Position.data.GridPosition,
                                    out hunterVertex);
                                Vertex<VertexData> fieldVertex;
                                GameManager.Pathfinding.FieldPositionToVertex(GameManager.FieldSelector.selectedField,
                                    out fieldVertex);
                                FilterEdges<EdgeData, VertexData> lineOfSightFilter =
                                    new FilterEdges<EdgeData, VertexData>(PathFindingFilter.EdgeFilterBlockWallsAndDoors);
                                if (
                                    GameManager.LineOfSight.HasLineOfSight(hunterVertex.data.GridPosition,
                                        fieldVertex.data.GridPosition, lineOfSightFilter))
                                {
                                    if (attackOnGhost)
                                        GameManager.CursorManager.ChangeCursor(CursorType.Aim, APVariation.One);
                                    else
                                        GameManager.CursorManager.ChangeCursor(CursorType.AimInventory, APVariation.One);
                                }
                                else
                                {
                                    GameManager.CursorManager.ChangeCursor(CursorType.Aim, APVariation.Deactivated);
                                }
                            }
                            else
                            {
                                GameManager.CursorManager.ChangeCursor(CursorType.Aim, APVariation.Deactivated);
                            }

                            // Attack mode clears the painted range, because HighlightActionRange
                            // with setZero true only disables highlights.
                            this.HighlightActionRange(true);
                        }
                        else
                        {
                            this.CurrentAction = BattleAction.Move;

                            // Repaints only when coming from another mode, since the Move range
                            // does not depend on the hovered field.
                            if (this.CurrentAction != this.highlightActionRangeLastAction)
                            {
                                this.HighlightActionRange(false);
                            }

                            // The cursor shows the AP cost of a step. Remaining movement points
                            // make the move free, a highlighted field without them costs one AP,
                            // and a field outside the painted range is deactivated. This reads the
                            // range that HighlightActionRange last painted.
                            if (this.CurrentHunter.Profile.HasRemainingMPs() &&
                                GameManager.Pathfinding.HighlightedFields.ContainsKey(newField))
                            {
                                GameManager.CursorManager.ChangeCursor(CursorType.Move, APVariation.None);
                            }
                            else if (GameManager.Pathfinding.HighlightedFields.ContainsKey(newField))
                            {
                                GameManager.CursorManager.ChangeCursor(CursorType.Move, APVariation.One);
                            }
                            else
                            {
                                GameManager.CursorManager.ChangeCursor(CursorType.Move, APVariation.Deactivated);
                            }
                        }
                    }
                    else if (this.CurrentAction == BattleAction.PlaceTrap)
                    {
                        if (this.CurrentAction != this.highlightActionRangeLastAction)
                        {
                            this.HighlightActionRange(false);
                        }

                        // Placing is blocked when the hunter holds no trap or a trap already lies
                        // on the field.
                        bool trapOnField =
                            !this.CurrentHunter.Profile.wieldsTrap() ||
                            this.Traps.Any(currentTrap => currentTrap.Position.Equals(newField));

                        if (trapOnField)
                        {
                            GameManager.CursorManager.ChangeCursor(CursorType.PlaceTrap, APVariation.Deactivated);
                        }
                        else
                        {
                            // Absolute offsets from the hunter to the field. For example, hunter
                            // (5,5) and field (8,6) give 3 and 1; with a throw distance of 2, the
                            // 3 exceeds it, so the hunter must walk first.
                            int counterX = this.CurrentHunter.Position.data.GridPosition.X - newField.X;
                            int counterY = GameManager.BattleManager.CurrentHunter.Position.data.GridPosition.Y - newField.Y;
                            if (counterX < 0)
                                counterX *= -1;
                            if (counterY < 0)
                                counterY *= -1;
                            bool throwAdditionalAPNeed = counterX > 1 || counterY > 1;
                            int throwDistance = this.CurrentHunter.Profile.getMainTrapThrowDistance();
                            throwAdditionalAPNeed = counterX > throwDistance || counterY > throwDistance;

                            // Inside the painted range, a throw within reach costs one AP. Beyond
                            // it the hunter must walk, which needs both APs or spare movement
                            // points. That case shows one AP when movement points remain and two
                            // otherwise.
                            if (GameManager.Pathfinding.HighlightedFields.ContainsKey(newField))
                            {
                                if (throwAdditionalAPNeed)
                                {
                                    if (this.CurrentHunter.Profile.CurrentAPs == 2 || this.CurrentHunter.Profile.CurrentMPs > 0)
                                    {
                                        if (this.CurrentHunter.Profile.CurrentMPs > 0)
                                            GameManager.CursorManager.ChangeCursor(CursorType.PlaceTrap, APVariation.One);
                                        else
                                            GameManager.CursorManager.ChangeCursor(CursorType.PlaceTrap, APVariation.Two);
                                    }
                                    else
                                    {
                                        GameManager.CursorManager.ChangeCursor(CursorType.PlaceTrap, APVariation.Deactivated);
                                    }
                                }
                                else
                                {
                                    GameManager.CursorManager.ChangeCursor(CursorType.PlaceTrap, APVariation.One);
                                }
                            }
                            else
                            {
                                GameManager.CursorManager.ChangeCursor(CursorType.PlaceTrap, APVariation.Deactivated);
                            }
                        }
                    }
                    else if (this.CurrentAction == BattleAction.PickupTrap)
                    {
                        if (this.CurrentAction != this.highlightActionRangeLastAction)
                        {
                            this.HighlightActionRange(false);
                        }

                        // A pickup needs a trap on a painted field and room in the inventory. A
                        // trap more than one field away on either axis needs a walk, priced like
                        // the placing case.
                        bool trapOnField = this.Traps.Any(currentTrap => currentTrap.Position.Equals(newField));

                        int counterX = this.CurrentHunter.Position.data.GridPosition.X - newField.X;
                        int counterY = this.CurrentHunter.Position.data.GridPosition.Y - newField.Y;
                        if (counterX < 0)
                            counterX *= -1;
                        if (counterY < 0)
                            counterY *= -1;
                        bool throwAdditionalAPNeed = counterX > 1 || counterY > 1;

                        if (trapOnField && GameManager.Pathfinding.HighlightedFields.ContainsKey(newField))
                        {
                            if (!this.Traps.Any(currentTrap => currentTrap.Position.Equals(newField)) ||
                                this.CurrentHunter.Profile.Inventory.IsFull)
                            {
                                GameManager.CursorManager.ChangeCursor(CursorType.GetTrap, APVariation.Deactivated);
                            }
                            else if (throwAdditionalAPNeed)
                            {
                                if (this.CurrentHunter.Profile.CurrentAPs == 2 || this.CurrentHunter.Profile.CurrentMPs > 0)
                                {
                                    if (this.CurrentHunter.Profile.CurrentMPs > 0)
                                        GameManager.CursorManager.ChangeCursor(CursorType.GetTrap, APVariation.One);
                                    else
                                        GameManager.CursorManager.ChangeCursor(CursorType.GetTrap, APVariation.Two);
                                }
                                else
                                {
                                    GameManager.CursorManager.ChangeCursor(CursorType.GetTrap, APVariation.Deactivated);
                                }
                            }
                            else
                            {
                                GameManager.CursorManager.ChangeCursor(CursorType.GetTrap, APVariation.One);
                            }
                        }
                        else
                        {
                            GameManager.CursorManager.ChangeCursor(CursorType.GetTrap, APVariation.Deactivated);
                        }
                    }
                    else if (this.CurrentAction == BattleAction.UseDoor)
                    {
                        if (this.CurrentAction != this.highlightActionRangeLastAction)
                        {
                            this.HighlightActionRange(false);
                        }

                        // Door mode works only on grid fields carrying a Door component.
                        if (GameManager.Pathfinding.Grid[newField.Y][newField.X].GetComponent<Door>() == null)
                        {
                            GameManager.CursorManager.ChangeCursor(CursorType.Door, APVariation.Deactivated);
                        }
                        else if (this.Hunters.Any(h => h.Position.data.GridPosition.X == newField.X && h.Position.data.GridPosition.Y == newField.Y))
                        {
                            GameManager.CursorManager.ChangeCursor(CursorType.Door);
                        }
                        else if (GameManager.Pathfinding.HighlightedFields.ContainsKey(newField))
                        {
                            // In range, movement points make the door free; otherwise it costs one
                            // AP if one is left.
                            if (this.CurrentHunter.Profile.CurrentMPs > 0)
                            {
                                GameManager.CursorManager.ChangeCursor(CursorType.Door);
                            }
                            else if (this.CurrentHunter.Profile.CanConsumeAP())
                            {
                                GameManager.CursorManager.ChangeCursor(CursorType.Door, APVariation.One);
                            }
                            else
                            {
                                GameManager.CursorManager.ChangeCursor(CursorType.Door, APVariation.Deactivated);
                            }
                        }
                        else
                        {
                            GameManager.CursorManager.ChangeCursor(CursorType.Door, APVariation.Deactivated);
                        }
                    }
                    else if (this.CurrentAction == BattleAction.UseLight)
                    {
                        if (this.CurrentAction != this.highlightActionRangeLastAction)
                        {
                            this.HighlightActionRange(false);
                        }

                        // Lights are switched at doors too, so the light cursor uses the same Door
                        // check and cost rules as door mode.
                        if (GameManager.Pathfinding.Grid[newField.Y][newField.X].GetComponent<Door>() == null)
                        {
                            GameManager.CursorManager.ChangeCursor(CursorType.Light, APVariation.Deactivated);
                        }
                        else if (this.Hunters.Any(h => h.Position.data.GridPosition.X == newField.X && h.Position.data.GridPosition.Y == newField.Y))
                        {
                            GameManager.CursorManager.ChangeCursor(CursorType.Light);
                        }
                        else if (GameManager.Pathfinding.HighlightedFields.ContainsKey(newField))
                        {
                            if (this.CurrentHunter.Profile.CurrentMPs > 0)
                            {
                                GameManager.CursorManager.ChangeCursor(CursorType.Light);
                            }
                            else if (this.CurrentHunter.Profile.CanConsumeAP())
                            {
                                GameManager.CursorManager.ChangeCursor(CursorType.Light, APVariation.One);
                            }
                            else
                            {
                                GameManager.CursorManager.ChangeCursor(CursorType.Light, APVariation.Deactivated);
                            }
                        }
                        else
                        {
                            GameManager.CursorManager.ChangeCursor(CursorType.Light, APVariation.Deactivated);
                        }
                    }
                    else if (this.CurrentAction == BattleAction.Select)
                    {
                        // Select mode clears the highlight instead of painting a range.
                        this.HighlightActionRange(true);
                    }
                }
            }
        }

        /**
         * Loads a level by ID.
         * The id is the sprite id AND also the map id, so when an error occurs check the naming of the sprites first.
         * @param id
         */
        public void LoadLevelByID(int id)
        {
            // Does nothing when the city pathfinding was aborted. Otherwise it loads the scene,
            // prepares the battle log and loads the level, then adds the Battle state that most
            // methods here check.
            if (GameManager.CityPathfinding.Aborted)
                return;

            GameManager.SceneManager.LoadScene(SceneManager.Scene.Battle);
            GameManager.BattleLog.PrepareForBattle();
            GameManager.Level.LoadLevel(id);

            GameManager.AddState(GameManager.GameState.Battle);
        }

        /**
         * Resets EVERY highlighted tiles of the huntingbar to an unclicked state.
         */
        public void ResetCurrentActionInHuntingBar()
        {
            // Restores the normal sprite of the button that belongs to the current mode. Move and
            // Attack share the MoveWeapon button, and Select has no button, so nothing changes for
            // it. Each change is followed by DisableButton and EnableButton on the same button,
            // which leaves it enabled.
            switch (this.CurrentAction)
            {
                case BattleAction.Attack:
                    GameManager.GuiReference.BattleGui.HuntingBar.ButtonMoveWeapon.normalSprite = "GUI Huntingbar AimWalk";
                    GameManager.GuiReference.BattleGui.HuntingBar.DisableButton(HuntingBar.Button.MoveWeapon);
                    GameManager.GuiReference.BattleGui.HuntingBar.EnableButton(HuntingBar.Button.MoveWeapon);
                    break;
                case BattleAction.Move:
                    GameManager.GuiReference.BattleGui.HuntingBar.ButtonMoveWeapon.normalSprite = "GUI Huntingbar AimWalk";
                    GameManager.GuiReference.BattleGui.HuntingBar.DisableButton(HuntingBar.Button.MoveWeapon);
                    GameManager.GuiReference.BattleGui.HuntingBar.EnableButton(HuntingBar.Button.MoveWeapon);
                    break;
                case BattleAction.PickupTrap:
                    GameManager.GuiReference.BattleGui.HuntingBar.ButtonPickupTrap.normalSprite = "GUI Huntingbar Pickup Trap";
                    GameManager.GuiReference.BattleGui.HuntingBar.DisableButton(HuntingBar.Button.PickupTrap);
                    GameManager.GuiReference.BattleGui.HuntingBar.EnableButton(HuntingBar.Button.PickupTrap);
                    break;
                case BattleAction.PlaceTrap:
                    GameManager.GuiReference.BattleGui.HuntingBar.ButtonSetTrap.normalSprite = "GUI Huntingbar Place Trap";
                    GameManager.GuiReference.BattleGui.HuntingBar.DisableButton(HuntingBar.Button.SetTrap);
                    GameManager.GuiReference.BattleGui.HuntingBar.EnableButton(HuntingBar.Button.SetTrap);
                    break;
                case BattleAction.UseDoor:
                    GameManager.GuiReference.BattleGui.HuntingBar.ButtonDoor.normalSprite = "GUI Huntingbar Door";
                    GameManager.GuiReference.BattleGui.HuntingBar.DisableButton(HuntingBar.Button.Door);
                    GameManager.GuiReference.BattleGui.HuntingBar.EnableButton(HuntingBar.Button.Door);
                    break;
                case BattleAction.UseLight:
                    GameManager.GuiReference.BattleGui.HuntingBar.ButtonLight.normalSprite = "GUI Huntingbar Light";
                    GameManager.GuiReference.BattleGui.HuntingBar.DisableButton(HuntingBar.Button.Light);
                    GameManager.GuiReference.BattleGui.HuntingBar.EnableButton(HuntingBar.Button.Light);
                    break;
            }
        }

        /**
         * Delegate for the hunting bar click event.
         * @param button
         */
        public void HuntingBarClickedForDelegate(HuntingBar.Button button)
        {
            this.HuntingBarClicked(button);
        }

        /**
         * Processes the click on the hunting bar button.
         * Buttons change the mouse cursors and performs a special actions.
         * 
         * disablePreviousButton = if set, door and light are used directly when the hunter stands on a door.
         */
        public void HuntingBarClicked(HuntingBar.Button button, bool disablePreviousButton = true)
        {
            // Mode buttons reset the old button, set CurrentAction and mark their own button
            // active. Sensor, Guard, Escape and End of Turn act at once. Every path ends in
            // UpdateAPCursor with a forced refresh.
            switch (button)
            {
                case HuntingBar.Button.MoveWeapon:
                    this.ResetCurrentActionInHuntingBar();
                    this.CurrentAction = BattleAction.Move;
                    GameManager.GuiReference.BattleGui.HuntingBar.ButtonMoveWeapon.normalSprite = "GUI Huntingbar AimWalk Active";
                    GameManager.GuiReference.BattleGui.HuntingBar.DisableButton(HuntingBar.Button.MoveWeapon);
                    GameManager.GuiReference.BattleGui.HuntingBar.EnableButton(HuntingBar.Button.MoveWeapon);
                break;
            case HuntingBar.Button.Sensor:
                // Using the scanner needs a wielded scanner and an AP. Without an AP only a text
                // appears, and the mode stays unchanged.
                if (GameManager.BattleManager.CurrentHunter.Profile.wieldsScanner())
                {
                    if (GameManager.BattleManager.CurrentHunter.Profile.CanConsumeAP())
                    {
                        GameManager.BattleManager.Scanner.UseScanner();
                    }
                    else
                    {
                        GameManager.ScrollingCombatText.HUDText(GameManager.Localization.GetString("SCTActionpointsempty"), Color.white, 0.5f);
                    }
                }
                break;
            case HuntingBar.Button.Door:
                // With disablePreviousButton true and the hunter on a door field, the click
                // toggles that door at once with ignoreEverything, which skips the path and AP
                // checks; otherwise door mode starts. Calls from code pass false, so they enter
                // the mode.
                if (disablePreviousButton && GameManager.Pathfinding.Grid[this.CurrentHunter.Position.data.GridPosition.Y][this.CurrentHunter.Position.data.GridPosition.X].GetComponent<Door>() != null)
                {
                    this.UseDoor(this.CurrentHunter.Position.data.GridPosition, true);
                    this.HighlightActionRange(false, -1);
                }
                else
                {
                    this.ResetCurrentActionInHuntingBar();
                    this.CurrentAction = BattleAction.UseDoor;
                    GameManager.GuiReference.BattleGui.HuntingBar.ButtonDoor.normalSprite = "GUI-Huntingbar-Door-Active";
                    GameManager.GuiReference.BattleGui.HuntingBar.DisableButton(HuntingBar.Button.Door);
                    GameManager.GuiReference.BattleGui.HuntingBar.EnableButton(HuntingBar.Button.Door);
                }
                break;
            case HuntingBar.Button.Light:
                // Same rule for lights: UseLight with ignoreEverything toggles the room light with
                // no cost.
                if (disablePreviousButton && GameManager.Pathfinding.Grid[this.CurrentHunter.Position.data.GridPosition.Y][this.CurrentHunter.Position.data.GridPosition.X].GetComponent<Door>() != null)
                {
                    this.UseLight(this.CurrentHunter.Position.data.GridPosition, true);
                }
                else
                {
                    this.ResetCurrentActionInHuntingBar();
                    this.CurrentAction = BattleAction.UseLight;
                    GameManager.GuiReference.BattleGui.HuntingBar.ButtonLight.normalSprite = "GUI-Huntingbar-Light-Active";
                    GameManager.GuiReference.BattleGui.HuntingBar.DisableButton(HuntingBar.Button.Light);
                    GameManager.GuiReference.BattleGui.HuntingBar.EnableButton(HuntingBar.Button.Light);
                }
                break;
            case HuntingBar.Button.SetTrap:
                this.ResetCurrentActionInHuntingBar();
                this.CurrentAction = BattleAction.PlaceTrap;
                GameManager.GuiReference.BattleGui.HuntingBar.ButtonSetTrap.normalSprite = "GUI-Huntingbar-PlaceTrap-Active";
                GameManager.GuiReference.BattleGui.HuntingBar.DisableButton(HuntingBar.Button.SetTrap);
                GameManager.GuiReference.BattleGui.HuntingBar.EnableButton(HuntingBar.Button.SetTrap);
                break;
            case HuntingBar.Button.PickupTrap:
                this.ResetCurrentActionInHuntingBar();
                this.CurrentAction = BattleAction.PickupTrap;
                GameManager.GuiReference.BattleGui.HuntingBar.ButtonPickupTrap.normalSprite = "GUI-Huntingbar-GetTrap-Active";
                GameManager.GuiReference.BattleGui.HuntingBar.DisableButton(HuntingBar.Button.PickupTrap);
                GameManager.GuiReference.BattleGui.HuntingBar.EnableButton(HuntingBar.Button.PickupTrap);
                break;
            case HuntingBar.Button.Guard:
                // The log uses the last space-separated word of the hunter's name; e.g. a
                // three-word name logs only the third word.
                GameManager.BattleLog.Add(this.CurrentHunter.Profile.Name.Split(' ')[this.CurrentHunter.Profile.Name.Split(' ').Count() - 1] + GameManager.Localization.GetString("BattlelogGuard"), Color.white);
                this.CurrentHunterGuard();
                break;
            case HuntingBar.Button.Escape:
                GameManager.BattleLog.Add(this.CurrentHunter.Profile.Name.Split(' ')[this.CurrentHunter.Profile.Name.Split(' ').Count() - 1] + GameManager.Localization.GetString("BattlelogEscaped"), Color.green);
                this.CurrentHunterEscape();
                break;
            case HuntingBar.Button.EndOfTurn:
                // On tutorial levels, End of Turn only advances the tutorial, so the NPC turn does
                // not start from this button there.
                if (!this.tutorialLevel)
                {
                    this.ResetCurrentActionInHuntingBar();
                    this.EndTurn();
                }
                else
                {
                    this.tutorials.tutorial1.TriggerNextStepInSomeSeconds();
                }
                break;
            }
            this.UpdateAPCursor();
        }

        /**
         * check if another hunter is next to current one
         * @param hunter1 first hunter
         * @param hunter2 second hunter
         * @return true if first is next to second hunter
         */
        public bool hunterNextToEachOther(Hunter hunter1, Hunter hunter2)
        {
            // Compares the absolute coordinate differences; both must be at most 1, so diagonal
            // neighbours and the same field count. For example, (3,3) and (4,2) give 1 and 1 and
            // return true, while (3,3) and (5,3) give 2 and return false.
            int counterX = hunter1.Position.data.GridPosition.X - hunter2.Position.data.GridPosition.X;
            int counterY = hunter1.Position.data.GridPosition.Y - hunter2.Position.data.GridPosition.Y;
            if (counterX < 0)
                counterX *= -1;
            if (counterY < 0)
                counterY *= -1;
            return counterX <= 1 && !(counterY > 1);
        }

        /**
         * Starts a new hunter turn.
         * Resets the round of every living hunter, detects hidden walls and shuffles the ghost order.
         * Selects the last selected hunter again (or the next one able to act).
         */
        public void FreshRound()
        {
            // Sightings are recomputed first, from the positions left by the NPC turn.
            this.CheckSightingsForAllHunters();
            foreach (Hunter livingHunter in this.Hunters.Where(currentHunter => !currentHunter.Profile.isDead))
            {
                // Each living hunter reveals hidden walls around its field. Panicking hunters keep
                // their AP icons hidden but still get ResetRound.
                GameManager.FieldSelector.DetectHiddenWalls(livingHunter.Position.data.GridPosition);
                if (!livingHunter.Profile.isPanicking)
                {
                    HunterGUI hunterGui = GameManager.GuiReference.Team.HunterGUIByIndex(livingHunter.Index);
                    hunterGui.AP1.gameObject.SetActive(true);
                    hunterGui.AP2.gameObject.SetActive(true);
                    hunterGui.AP1Frame.gameObject.SetActive(true);
                    hunterGui.AP2Frame.gameObject.SetActive(true);
                }
                livingHunter.ResetRound();
            }

            foreach (BasicGhost ghost in this.Ghosts)
            {
                // wasHit is cleared each round for every ghost, and sighted ghosts also reveal
                // hidden walls around them.
                ghost.Profile.wasHit = false;
                if (ghost.Profile.IsSighted)
                {
                    GameManager.FieldSelector.DetectHiddenWalls(ghost.FieldPosition.GridPosition);
                }
            }

            if (!this.bossLevel)
            {
                // The shuffle changes which ghost NPCTurn picks first next time; boss levels keep
                // the list order.
                this.Ghosts.Shuffle<BasicGhost>();
            }

            // When no hunter is able to act, the new round ends at once and the NPC turn begins
            // again.
            if (!this.Hunters.Any(currentHunter => !currentHunter.Profile.isDead && !currentHunter.Profile.isPanicking))
            {
                this.EndHunterTurn();
                return;
            }

            // lastSelectedHunterIndex comes from EndHunterTurn and must still be a valid list
            // index here. If that hunter cannot act, the first able hunter in list order is
            // selected instead.
            if (!this.Hunters[this.lastSelectedHunterIndex].Profile.isDead && !this.Hunters[this.lastSelectedHunterIndex].Profile.isPanicking)
            {
                this.SelectHunter(this.lastSelectedHunterIndex, false, true);
            }
            else
            {
                foreach (Hunter ableHunter in this.Hunters.Where(currentHunter => !currentHunter.Profile.isDead && !currentHunter.Profile.isPanicking))
                {
                    this.SelectHunter(ableHunter.Index, false, true);
                    break;
                }
            }

            Debug.Log("hunter turn");
            // The Selected flag is set on the hunter object here, because the forced selection
            // above does not set it. Move mode is then entered, and the cursor, buttons and range
            // are refreshed.
            this.CurrentHunter.hunter.Selected = true;
            this.ResetCurrentActionInHuntingBar();
            this.HuntingBarClicked(HuntingBar.Button.MoveWeapon, false);
            this.UpdateAPCursor();
            this.checkHuntingBarState();
            this.HighlightActionRange(false, -1);
        }

        /**
         * @return true if a living hunter is standing on the selected field
         */
        public bool FieldOccuppiedByHunter(Vector2i pos, out Hunter hunter)
        {
            // Only living hunters count. Single throws when two living hunters share pos, so this
            // relies on at most one living hunter per field.
            var nonEmptyFields = new List<Vector2i>();
            nonEmptyFields.AddRange(this.Hunters.Where(g => !g.Profile.isDead).Select(h => h.Position.data.GridPosition));
            if (nonEmptyFields.Any(h => h.Equals(pos)))
            {
                hunter = this.Hunters.Where(g => !g.Profile.isDead).Single(h => h.Position.data.GridPosition.Equals(pos));
                return true;
            }
            hunter = null;
            return false;
        }

        public bool FieldOccuppiedByGhost(Vector2i pos, out BasicGhost ghost)
        {
            var nonEmptyFields = new List<Vector2i>();
            // Unlike FieldOccuppied, unsighted ghosts count here. Single throws if two ghosts
            // share pos.
            nonEmptyFields.AddRange(this.Ghosts.Select(h => h.FieldPosition.GridPosition));
            if (nonEmptyFields.Any(h => h.Equals(pos)))
            {
                ghost = this.Ghosts.Single(g => g.FieldPosition.GridPosition.Equals(pos));
                return true;
            }
            ghost = null;
            return false;
        }

        /**
         * @return true if another (visible) entity is blocking the selected field (living hunter or sighted ghost)
         */
        public bool FieldOccuppied(Vector2i pos, bool ignoreHunter = false, bool ignoreGhosts = false)
        {
            // Counts living hunters and sighted ghosts only, so an unseen ghost does not block a
            // field. The two flags leave either group out.
            var nonEmptyFields = new List<Vector2i>();
            if (!ignoreHunter)
            {
                nonEmptyFields.AddRange(this.Hunters.Where(g => !g.Profile.isDead).Select(h => h.Position.data.GridPosition));
            }
            if (!ignoreGhosts)
            {
                nonEmptyFields.AddRange(this.Ghosts.Where(g => g.Profile.IsSighted).Select(h => h.FieldPosition.GridPosition));
            }
            return nonEmptyFields.Any(h => h.Equals(pos));
        }

        /**
         * Changes the action th the next one in the enumeration list
         */
        public void NextCursorAction()
        {
            // Cycling is ignored while Waiting or NPCTurn is set. The value from Next() is then
            // corrected step by step until it is a mode the hunter can use.
            if (!GameManager.ContainsState(GameManager.GameState.Waiting) && !GameManager.ContainsState(GameManager.GameState.NPCTurn))
            {
                this.ResetCurrentActionInHuntingBar();
                this.CurrentAction = this.CurrentAction.Next();
                // Attack is skipped when cycling. With an AP, the next mode is PlaceTrap if a trap
                // is wielded, PickupTrap if traps lie on the map, else UseDoor (Select on a
                // ParkorGraveyard level). Without an AP, the trap modes are skipped as well.
                if (this.CurrentAction == BattleAction.Attack)
                {
                    if (this.CurrentHunter.Profile.CanConsumeAP())
                    {
                        if (this.CurrentHunter.Profile.wieldsTrap())
                        {
                            this.CurrentAction = BattleAction.PlaceTrap;
                        }
                        else if (this.Traps.Count > 0)
                        {
                            this.CurrentAction = BattleAction.PickupTrap;
                        }
                        else if (this.ParkorGraveyard)
                        {
                            this.CurrentAction = BattleAction.Select;
                        }
                        else
                        {
                            this.CurrentAction = BattleAction.UseDoor;
                        }
                    }
                    else if (this.ParkorGraveyard)
                    {
                        this.CurrentAction = BattleAction.Select;
                    }
                    else
                    {
                        this.CurrentAction = BattleAction.UseDoor;
                    }
                }
                // Trap modes need an AP; without one, the cycle moves on to UseDoor, or to Select
                // on a ParkorGraveyard level.
                if (this.CurrentAction == BattleAction.PlaceTrap || this.CurrentAction == BattleAction.PickupTrap)
                {
                    if (!GameManager.BattleManager.CurrentHunter.Profile.CanConsumeAP())
                    {
                        if (this.ParkorGraveyard)
                        {
                            this.CurrentAction = BattleAction.Select;
                        }
                        else
                            this.CurrentAction = BattleAction.UseDoor;
                    }
                }
                // PlaceTrap without a wielded trap falls through to PickupTrap, and PickupTrap
                // with no trap on the map falls through to UseDoor or Select. For example, a
                // hunter with an AP, no trap in hand and no traps placed lands on UseDoor.
                if (this.CurrentAction == BattleAction.PlaceTrap && !this.CurrentHunter.Profile.wieldsTrap())
                {
                    this.CurrentAction = BattleAction.PickupTrap;
                }
                if (this.CurrentAction == BattleAction.PickupTrap && this.Traps.Count == 0)
                {
                    if (this.ParkorGraveyard)
                    {
                        this.CurrentAction = BattleAction.Select;
                    }
                    else
                        this.CurrentAction = BattleAction.UseDoor;
                }
                // UseLight is offered only at night outside boss levels; otherwise the cycle ends
                // on Select.
                if (!GameManager.GameTimeSimulator.IsNighttime || this.bossLevel)
                {
                    if (this.CurrentAction == BattleAction.UseLight)
                    {
                        this.CurrentAction = BattleAction.Select;
                    }
                }
                // Modes are applied through HuntingBarClicked with false, so cycling does not
                // toggle a door or light under the hunter.
                switch (this.CurrentAction)
                {
                    case BattleAction.Select:
                        this.UpdateAPCursor();
                        break;
                    case BattleAction.Attack:
                        this.HuntingBarClicked(HuntingBar.Button.MoveWeapon, false);
                        break;
                    case BattleAction.Move:
                        this.HuntingBarClicked(HuntingBar.Button.MoveWeapon, false);
                        break;
                    case BattleAction.PickupTrap:
                        this.HuntingBarClicked(HuntingBar.Button.PickupTrap, false);
                        break;
                    case BattleAction.PlaceTrap:
                        this.HuntingBarClicked(HuntingBar.Button.SetTrap, false);
                        break;
                    case BattleAction.UseDoor:
                        this.HuntingBarClicked(HuntingBar.Button.Door, false);
                        break;
                    case BattleAction.UseLight:
                        this.HuntingBarClicked(HuntingBar.Button.Light, false);
                        break;
                }
            }
        }

        /**
         * Redraws the cursor sprite based on the current action.
         */
        public void UpdateCursor()
        {
            // Runs only in battle and outside NPC phases. These images ignore the hovered field,
            // and UpdateAPCursor corrects them for it.
            if (!GameManager.ContainsState(GameManager.GameState.Battle))
                return;
            if (GameManager.ContainsState(GameManager.GameState.NPCActive) | GameManager.ContainsState(GameManager.GameState.NPCTurn))
                return;
            switch (this.CurrentAction)
            {
                case BattleAction.Select:
                    GameManager.CursorManager.ChangeCursor(CursorType.Default);
                    break;
                case BattleAction.Move:
                    // Move is free while movement points remain and shows one AP otherwise.
                    if (this.CurrentHunter.Profile.HasRemainingMPs())
                    {
                        GameManager.CursorManager.ChangeCursor(CursorType.Move, APVariation.None);
                    }
                    else
                    {
                        GameManager.CursorManager.ChangeCursor(CursorType.Move, APVariation.One);
                    }
                    break;
                case BattleAction.Attack:
                    GameManager.CursorManager.ChangeCursor(CursorType.Aim, APVariation.One);
                    break;
                case BattleAction.UseDoor:
                    GameManager.CursorManager.ChangeCursor(CursorType.Door);
                    break;
                case BattleAction.UseLight:
                    GameManager.CursorManager.ChangeCursor(CursorType.Light);
                    break;
                case BattleAction.PickupTrap:
                    GameManager.CursorManager.ChangeCursor(CursorType.GetTrap, APVariation.One);
                    break;
                case BattleAction.PlaceTrap:
                    GameManager.CursorManager.ChangeCursor(CursorType.PlaceTrap, APVariation.One);
                    break;
                // Every BattleAction member has a case, so this throw only triggers for a value
                // outside the enum.
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /**
         * Really deletes all hunters gameobject and their associated scripts.
         * Hard cleanup after a level so no more than 3 hunters will be present in the next game (used after a finished mission)
         * Otherwise the method SetupBattle and FirstCall would load more than 3 hunters in the game.
         */
        public void DeleteAllHunter()
        {
            // Clears the battle list first. Then each hunter referenced by the car seats, roster
            // and market has its game object destroyed, and those three inventories are emptied
            // after all the loops. Each of their entries must hold a HunterItem.
            this.Hunters.Clear();
            foreach (Hunter h in GameManager.CarSeats.Contents.Select(item => (item.Value as HunterItem).ReferencedHunter))
            {
                UnityEngine.Object.Destroy(h.Gameobject);
            }
            foreach (Hunter h in GameManager.Roster.Contents.Select(item => (item.Value as HunterItem).ReferencedHunter))
            {
                UnityEngine.Object.Destroy(h.Gameobject);
            }
            foreach (Hunter h in GameManager.Market.Contents.Select(item => (item.Value as HunterItem).ReferencedHunter))
            {
                UnityEngine.Object.Destroy(h.Gameobject);
            }
            GameManager.CarSeats.Contents.Clear();
            GameManager.Roster.Contents.Clear();
            GameManager.Market.Contents.Clear();
        }
        /**
         * Join a hunter in the 3 seats (in the car)
         */
        public Hunter JoinHunter(HunterProfile.ProfileType type, bool AddToList)
        {
            // The new hunter object is created far off-screen at (-10000, 10000) and linked both
            // ways with its hunter component and profile. Position stays null until SpawnHunter
            // places it. AddToList puts the hunter straight into Hunters.
            Hunter temp = new Hunter();
            temp.Gameobject = (GameObject)UnityEngine.Object.Instantiate(GameManager.GuiReference.HunterPrefab, new Vector3(-10000, 10000), Quaternion.identity);
            temp.hunter = temp.Gameobject.GetComponent<global::Selnotor.Ghostcontrol.GameMechanics.Hunter>();
            temp.hunter.GUIHunter = temp;
            temp.Position = null;
            temp.Profile.Type = type;
            temp.Profile.Hunter = temp;
            if(AddToList)
                this.Hunters.Add(temp);
            return temp;
        }

        /**
         * Creates all active hunters on the map.
         * Hides the previous hunters.
         * Hardcodes the different spawning points.
         * Instantiates only the hunters with the correct type.
         */
        public void InstantiateHunters()
        {
            // Old battle hunters are hidden, not destroyed, before the list is rebuilt from
            // GameManager.ActiveHunters.
            foreach (Hunter hunter in this.Hunters)
            {
                hunter.Gameobject.renderer.enabled = false;
            }
            this.Hunters.Clear();
            // The order of the active hunters decides their list index and therefore their spawn
            // point.
            List<Hunter> activeHunters = GameManager.ActiveHunters();
            for (int i = 0; i < activeHunters.Count; i++)
            {
                // Tutorial levels stop after the first hunter, leaving a single hunter in the
                // list.
                if (this.tutorialLevel && i > 0)
                {
                    return;
                }
                Hunter hunter = activeHunters[i];
                this.Hunters.Add(hunter);
                hunter.Gameobject.renderer.enabled = true;
                // The list index picks the spawn point: 0, 1 and 2 map to Spawn1 to Spawn3. A
                // fourth active hunter throws, so at most three may be active.
                switch (i)
                {
                    case 0:
                        this.SpawnHunter(GameManager.Level.Spawn1, i);
                        break;
                    case 1:
                        this.SpawnHunter(GameManager.Level.Spawn2, i);
                        break;
                    case 2:
                        this.SpawnHunter(GameManager.Level.Spawn3, i);
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
        }

        /**
         * Spawn a ghost on a given position.
         * Each ghostType has it's own unique script.
         * field.BlockedByEntity Ghost IDs will not be deleted after ghost death (if a puddle is on top, the ghost
         * can be revived with his initial stats and 0 damage taken (only simulated spawn, the real ghost remain dead).
         */
        public void SpawnGhost(Vector2i spawnField, GhostType ghostType, bool summonedGhost = false)
        {
            BasicGhost ghost;
            GameObject ghostPrefab;

            // Each GhostType maps to its ghost class and prefab; an unlisted type throws before
            // anything is instantiated.
            switch (ghostType)
            {
                case GhostType.HalloweenSpirit:
                    ghost = new HalloweenSpirit();
                    ghostPrefab = GameManager.GuiReference.GhostPrefabs.HalloweenSpirit;
                    break;
                case GhostType.Spectre:
                    ghost = new Spectre();
                    ghostPrefab = GameManager.GuiReference.GhostPrefabs.Spectre;
                    break;
                case GhostType.Poltergeist:
                    ghost = new Poltergeist();
                    ghostPrefab = GameManager.GuiReference.GhostPrefabs.Poltergeist;
                    break;
                case GhostType.Slimeball:
                    ghost = new Slimeball();
                    ghostPrefab = GameManager.GuiReference.GhostPrefabs.Slimeball;
                    break;
                case GhostType.Pest:
                    ghost = new Pest();
                    ghostPrefab = GameManager.GuiReference.GhostPrefabs.Pest;
                    break;
                case GhostType.Pestling:
                    ghost = new Pestling();
                    ghostPrefab = GameManager.GuiReference.GhostPrefabs.Pestling;
                    break;
                case GhostType.FireSpirit:
                    ghost = new Selnotor.Ghostcontrol.GameMechanics.Firespirit();
                    ghostPrefab = GameManager.GuiReference.GhostPrefabs.Firespirit;
                    break;
                case GhostType.Screamer:
                    ghost = new Selnotor.Ghostcontrol.GameMechanics.Screamer();
                    ghostPrefab = GameManager.GuiReference.GhostPrefabs.Screamer;
                    break;
                case GhostType.Swarmling:
                    ghost = new Swarmling();
                    ghostPrefab = GameManager.GuiReference.GhostPrefabs.Swarmling;
                    break;
                case GhostType.VoodooSpectre:
                    ghost = new VoodooSpectre();
                    ghostPrefab = GameManager.GuiReference.GhostPrefabs.VoodooSpectre;
                    break;
                case GhostType.Lich:
                    ghost = new Lich();
                    ghostPrefab = GameManager.GuiReference.GhostPrefabs.Lich;
                    break;
                case GhostType.Rattler:
                    ghost = new Rattler();
                    ghostPrefab = GameManager.GuiReference.GhostPrefabs.Rattler;
                    break;
                case GhostType.Renderman:
                    ghost = new Renderman();
                    ghostPrefab = GameManager.GuiReference.GhostPrefabs.Renderman;
                    break;
                case GhostType.Swarm:
                    ghost = new Swarm();
                    ghostPrefab = GameManager.GuiReference.GhostPrefabs.Swarm;
                    break;
                case GhostType.MoppingMonk:
                    ghost = new MoppingMonk();
                    ghostPrefab = GameManager.GuiReference.GhostPrefabs.MoppingMonk;
                    break;
                case GhostType.TeaRex:
                    ghost = new TeaRex();
                    ghostPrefab = GameManager.GuiReference.GhostPrefabs.TeaRex;
                    break;
                case GhostType.TeaRexling:
                    ghost = new TeaRexling();
                    ghostPrefab = GameManager.GuiReference.GhostPrefabs.Swarmling;
                    break;
                case GhostType.FeebleApparition:
                    ghost = new FeebleApparition();
                    ghostPrefab = GameManager.GuiReference.GhostPrefabs.FeebleApparition;
                    break;
                case GhostType.Ghoul:
                    ghost = new Ghoul();
                    ghostPrefab = GameManager.GuiReference.GhostPrefabs.Ghoul;
                    break;
                default:
                    throw new ArgumentOutOfRangeException("ghostType");
            }
            // World position of the field, raised on z by the HunterZOffset setting.
            Vector3 position = GameManager.Pathfinding.FieldToPosition(spawnField);
            position.z += GameManager.Settings.GetFloat("HunterZOffset");
            ghost.GameObject = (GameObject)GameObject.Instantiate(ghostPrefab, position, Quaternion.identity);
            // The ID is one above the current maximum, or 1 for an empty list; e.g. ghosts with
            // IDs 1, 2 and 5 give the new ghost 6. The ID also marks the field in BlockedByEntity,
            // and CleanUp and removeTrexlings remove it by that ID.
            ghost.ID = this.Ghosts.Count == 0 ? 1 : this.Ghosts.Max(g => g.ID) + 1;
            // The vertex is found by scanning all graph vertices for spawnField; ToArray()[0]
            // throws when the field is not in the graph.
            ghost.FieldPosition = GameManager.Pathfinding.Graph.GetVertices().Where(v => Equals(v.data.GridPosition, spawnField)).ToArray()[0].data;
            ghost.FieldPosition.BlockedByEntity.Add(ghost.ID);
            ghost.Profile = ghost.GameObject.GetComponent<GhostProfile>();
            // New ghosts start hidden and unsighted.
            ghost.GameObject.renderer.enabled = false;
            ghost.Profile.IsSighted = false;
            ghost.Prepare();
            // Summoned ghosts are tied to CurrentGhost and start with 0 AP and 0 MP, stunned for 1
            // and already discovered. NPCTurn skips them for the rest of the current NPC turn,
            // because their AP is 0.
            if (summonedGhost)
            {
                ghost.Profile.summoner = this.CurrentGhost;
                ghost.Profile.summoned = true;
                ghost.Profile.CurrentAPs = 0;
                ghost.Profile.CurrentMPs = 0;
                ghost.Profile.Stunned = 1;
                ghost.Profile.Discovered = true;
            }
            else
            {
                ghost.Profile.Discovered = false;
            }
            // Back-reference from the profile to the ghost, set before the ghost joins the list.
            ghost.Profile.ghost = ghost;
            this.Ghosts.Add(ghost);
        }

        /**
         * Spawn an animal on a given position.
         * Each animal type has it's own unique script.
         */
        public void SpawnAnimal(Vector2i spawnField, AnimalType animalType)
        {
            BasicAnimal animal;
            GameObject animalPrefab;
            switch (animalType)
            {
                case AnimalType.Cat:
                    animal = new Cat();
                    animalPrefab = GameManager.GuiReference.AnimalsPrefabs.Cat;
                    break;
                case AnimalType.Dog:
                    animal = new Dog();
                    animalPrefab = GameManager.GuiReference.AnimalsPrefabs.Dog;
                    break;
                default:
                    throw new ArgumentOutOfRangeException("animalType");
            }

            // Animals keep the plain field coordinate rather than a vertex, and they get fresh AP
            // and MP right after Prepare.
            Vector3 position = GameManager.Pathfinding.FieldToPosition(spawnField);
            animal.GameObject = (GameObject)GameObject.Instantiate(animalPrefab, position, Quaternion.identity);
            animal.FieldPosition = spawnField;
            animal.Profile = animal.GameObject.GetComponent<AnimalProfile>();
            animal.GameObject.renderer.enabled = false;
            animal.Profile.IsSighted = false;
            animal.Prepare();
            animal.Profile.RefreshAP();
            animal.Profile.RefreshMP();
            this.Animals.Add(animal);
        }

        /**
         * Spawns a specified hunter to the map.
         * Needs the index of the hunter (0-2) where he is spawning.
         */
        public void SpawnHunter(Vector2i spawnField, int idx)
        {
            // idx must already index Hunters. The vertex is looked up by its "X,Y" name, e.g.
            // field (12, 7) becomes "12,7", and the hunter is deselected with refreshed AP.
            Hunter selected = this.Hunters[idx];
            Vector3 position = GameManager.Pathfinding.FieldToPosition(spawnField);
            selected.Gameobject.transform.position = position;
            selected.Position = GameManager.Pathfinding.Graph.FindFirst(spawnField.X + "," + spawnField.Y);
            selected.hunter.Selected = false;
            selected.Profile.RefreshAP();
        }

        /**
         * Initializes a trap at a given position or picks it up.
         */
        public void Trap(Vector2i targetPosition, string action, bool forced = false)
        {
            // The whole action needs an AP unless forced. counter is the path length to the
            // target, reduced for placing by the throw reach. It decides between acting at once,
            // walking first and refusing.
            if (this.CurrentHunter.Profile.CanConsumeAP() || forced)
            {
                BasicItem trapItemFromInventory = this.CurrentHunter.Profile.getMainTrap();
                int counter = 0;
                FilterEdges<EdgeData, VertexData> edgeFilter = new FilterEdges<EdgeData, VertexData>(PathFindingFilter.EdgeFilterBlockWallsAndDecoration);
                FilterVertex<VertexData> vertexFilter = new FilterVertex<VertexData>(PathFindingFilter.VertexFilterBlockDecoration);
                // No path is measured when the call is forced or the hunter already stands on the
                // target, so counter stays 0 and the action happens at once.
                if (!forced && !this.CurrentHunter.Position.data.GridPosition.Equals(targetPosition))
                {
                    //ignore trashcan decoration on placing trap action and do not wander around the outside the house
                    vertexFilter = new FilterVertex<VertexData>(PathFindingFilter.VertexFilterBlockNothing);
                    // Measured with walls and decoration blocking edges but no field blocking; the
                    // field filter is set back to decoration blocking right after.
                    counter = this.CurrentHunter.hunter.HowLongWouldBeYourPath(this.CurrentHunter.Position.data.GridPosition, targetPosition, edgeFilter, vertexFilter);
                    vertexFilter = new FilterVertex<VertexData>(PathFindingFilter.VertexFilterBlockDecoration);

                    if (action.Equals("place"))
                    {
                        // Placing can happen throwDistance - 1 fields short of the target; e.g. a
                        // path of 5 with a throw distance of 3 leaves counter at 3.
                        counter -= this.CurrentHunter.Profile.getMainTrapThrowDistance() - 1;
                    }
                }
                // The target must lie within the walking distance plus one field of reach; e.g. a
                // walking distance of 4 allows a counter of up to 5.
                if (counter <= this.CurrentHunter.Profile.WalkingDistance + 1)
                {
                    // A pickup needs a trap at the target. Placing needs a wielded trap and a
                    // target with no trap on it.
                    if (forced || action.Equals("pickup") && this.Traps.Any(t => t.Position.Equals(targetPosition)) && counter <= this.CurrentHunter.Profile.WalkingDistance + 1 || action.Equals("place") && this.CurrentHunter.Profile.wieldsTrap() && !this.Traps.Any(t => t.Position.Equals(targetPosition)) && counter <= this.CurrentHunter.Profile.WalkingDistance + 1)
                    {
                        // A counter below 2 acts from where the hunter stands. A longer reach
                        // needs both APs or spare movement points for the walk.
                        if (forced || counter < 2 || this.CurrentHunter.Profile.CurrentAPs == 2 || this.CurrentHunter.Profile.HasRemainingMPs())
                        {
                            if (!forced && counter >= 2)
                            {
                                // A hunter whose inventory is too heavy may still reach a target
                                // with a counter of 2, but nothing farther.
                                if (this.CurrentHunter.hunter.checkIfInventoryWeightIsTooHigh() && counter > 2)
                                {
                                    GameManager.ScrollingCombatText.HUDText(GameManager.Localization.GetString("SCTTooFarAway"), Color.white, 0.5f);
                                    GameManager.ScrollingCombatText.HUDTextTransformed(string.Format("{0}", GameManager.Localization.GetString("TooMuchWeight")), GameManager.BattleManager.CurrentHunter.Gameobject.transform.position, Color.white, "hunter", 1f);
                                    return;
                                }
                                // Walking branch: Waiting is set, and the hunter gets the action
                                // and the target field. Its path is shortened at the end, once for
                                // a pickup and throwDistance times for placing, before it walks;
                                // no trap is created or removed here. If RunYourPath returns
                                // false, Waiting is removed again.
                                GameManager.AddState(GameManager.GameState.Waiting);

                                if(action.Equals("pickup"))
                                {
                                    this.CurrentHunter.hunter.CurrentAction = GameMechanics.Hunter.BattleAction.PickupTrap;
                                }
                                else
                                {
                                    this.CurrentHunter.hunter.CurrentAction = GameMechanics.Hunter.BattleAction.PlaceTrap;
                                    for (int i = 0; i < this.CurrentHunter.Profile.getMainTrapThrowDistance() - 1; i++)
                                    {
                                        this.CurrentHunter.hunter.CutPathAtTheEnd();
                                    }
                                }
                                this.CurrentHunter.hunter.ActionTargetField = targetPosition;

                                this.CurrentHunter.hunter.CutPathAtTheEnd();
                                vertexFilter = new FilterVertex<VertexData>(PathFindingFilter.VertexFilterBlockAllButIgnoreNotSighted);
                                if (!this.CurrentHunter.hunter.RunYourPath(this.CurrentHunter.Position.data.GridPosition, targetPosition, false, false, 1, false, 0, edgeFilter, vertexFilter))
                                {
                                    GameManager.RemoveState(GameManager.GameState.Waiting);
                                }
                                return;
                            }
                            else
                            {
                                // Acting in place ends any remaining movement, so movement points
                                // drop to 0.
                                this.CurrentHunter.Profile.CurrentMPs = 0;
                            }

                            if (action.Equals("place"))
                            {
                                // Random.Range(0, 101) gives 0 to 100, so values up to 10 play a
                                // shoutout: 11 chances in 101, and only once the limiter time has
                                // passed.
                                if (Time.time > GameManager.BattleManager.shoutoutLimiter && Random.Range(0, 101) <= 10)
                                {
                                    GameManager.BattleManager.shoutoutLimiter = Time.time + 3;
                                    GameManager.BattleManager.CurrentHunter.hunter.Shoutout(GameManager.BattleManager.CurrentHunter.Profile.Gender, ShoutoutType.Falle_platziert, true);
                                }

                                // The placed trap gets its own item, cloned from the hunter's main
                                // trap, before that trap is removed from the inventory below.
                                BasicTrap newTrap = new BasicTrap(targetPosition);
                                newTrap.TrapItem = new Inventory.Trap();
                                newTrap.TrapItem.becomeAClone(trapItemFromInventory as Inventory.Trap);
                                newTrap.setupTrap();

                                GameObject trapPrefab = GameManager.PrefabManager.GenericTrap;
                                Vector3 targetPositionInVector = GameManager.Pathfinding.FieldToPosition(targetPosition);
                                targetPositionInVector.z += 0.01f;

                                string spriteName = newTrap.TrapItem.SpriteName;
                                // Without a sprite name the method returns here: no trap object is
                                // created, no AP is paid and the main trap stays in the inventory.
                                if (spriteName == null || spriteName == string.Empty)
                                {
                                    return;
                                }
                                // The sprite and animation clip are set on the prefab itself
                                // before Instantiate, so the new object starts with them; the
                                // prefab keeps that sprite for later calls.
                                trapPrefab.GetComponent<tk2dSprite>().SetSprite(spriteName);
                                tk2dSpriteAnimator animator = trapPrefab.GetComponent<tk2dSpriteAnimator>();
                                animator.CurrentClip = animator.Library.GetClipByName(spriteName);

                                //create new temp trap variable and put information in it, add temp var in the trap array

                                newTrap.GameObject = (GameObject)GameObject.Instantiate(trapPrefab, targetPositionInVector, Quaternion.identity);
                                newTrap.hunterOwnerIndex = this.CurrentHunter.Index;

                                GameManager.BattleLog.Add(newTrap.TrapItem.Name + GameManager.Localization.GetString("BattlelogTrapPlaced"), Color.white);

                                this.Traps.Add(newTrap);
                                this.CurrentHunter.Profile.removeMainTrapFromInventory();
                                GameManager.SoundManager.Play2DSound(GameManager.SoundManager.PlaceTrap, SoundGroup.Effects);

                                // On tutorial levels the Waiting state is cleared here.
                                if (this.tutorialLevel)
                                {
                                    GameManager.RemoveState(GameManager.GameState.Waiting);
                                }

                                // The first trap placed outside tutorials triggers tutorial 2 step
                                // (1, 7) until that tutorial is marked done.
                                if (!this.tutorialLevel && !GameManager.Statistics.TutorialTrapPlaced)
                                {
                                    GameManager.BattleManager.tutorials.tutorialID = 2;
                                    GameManager.BattleManager.tutorials.tutorial2.SetTutorial(1, 7);
                                }
                            }
                            else
                            {
                                // Pickup copies the caught-ghost count into the trap item and puts
                                // the item in the first empty inventory slot. It then removes the
                                // map object and the list entry. UpdateAPCursor deactivates this
                                // mode's cursor when the inventory is full.
                                BasicTrap pickedUpTrap = new BasicTrap(targetPosition);
                                pickedUpTrap = this.Traps.Find(t => t.Position.Equals(targetPosition));
                                int IDEmptyInventorySlot = this.CurrentHunter.Profile.Inventory.GetFirstEmptySlotID();
                                pickedUpTrap.TrapItem.CurrentAmountGhostsInside = pickedUpTrap.caughtGhosts;
                                pickedUpTrap.pickupTrapAnimation(this.CurrentHunter.Index, false);

                                GameManager.BattleLog.Add(pickedUpTrap.TrapItem.Name + GameManager.Localization.GetString("BattlelogTrapPickedup"), Color.white);

                                this.CurrentHunter.Profile.Inventory.Contents.Add(IDEmptyInventorySlot, pickedUpTrap.TrapItem);
                                this.CurrentHunter.Profile.Inventory.Changed();
                                GameObject.Destroy(this.Traps.Find(t => t.Position.Equals(targetPosition)).GameObject);
                                this.Traps.Remove(this.Traps.Find(t => t.Position.Equals(targetPosition)));
                                GameManager.SoundManager.Play2DSound(GameManager.SoundManager.PickupTrap, SoundGroup.Effects);
                            }
                            // Both immediate actions end the same way: face the target, play the
                            // animation and pay one AP. The mode then returns to Move if an AP or
                            // movement points remain, and to Select otherwise.
                            this.CurrentHunter.hunter.AutoFacing(GameManager.BattleManager.CurrentHunter.Position.data.GridPosition, targetPosition);
                            this.CurrentHunter.hunter.PlayDirectedAnimation();
                            this.CurrentHunter.Profile.ConsumeAP();
                            if (this.CurrentHunter.Profile.CanConsumeAP() || this.CurrentHunter.Profile.HasRemainingMPs())
                            {
                                this.ResetCurrentActionInHuntingBar();
                                this.HuntingBarClicked(HuntingBar.Button.MoveWeapon, false);
                            }
                            else
                            {
                                this.ResetCurrentActionInHuntingBar();
                                this.CurrentAction = BattleAction.Select;
                            }
                            this.checkHuntingBarState();
                            this.UpdateAPCursor();
                        }
                        else
                        {
                            // Shown when a walk is needed but the hunter has neither both APs nor
                            // movement points.
                            string notEnoughAp = "l:SCTActionspointsempty2".FormatEx(GameManager.DefaultResources);
                            GameManager.ScrollingCombatText.HUDText(notEnoughAp, Color.white, 0.5f);
                        }
                    }
                }
                else
                {
                    // Reached when counter exceeds the walking distance plus one.
                    GameManager.ScrollingCombatText.HUDText(GameManager.Localization.GetString("SCTOutOfRange"), Color.white, 1f);
                }
            }
            else
            {
                string notEnoughAp = "l:SCTActionpointsempty".FormatEx(GameManager.DefaultResources);
                GameManager.ScrollingCombatText.HUDText(notEnoughAp, Color.white, 0.5f);
            }
        }

        /**
         * Turns a light on or off.
         * @param targetPosition the door position
         * @returns if the lightswitch-SFX should play or not.
         */
        public bool UseLight(Vector2i targetPosition, bool ignoreEverything = false)
        {
            // Lights are switched from door fields; any other field only shows a text and returns
            // false.
            if (GameManager.Pathfinding.Grid[targetPosition.Y][targetPosition.X].GetComponent<Door>() != null)
            {
                RoomEntity room;
                // A door field outside every room throws.
                if (!GameManager.Level.GetRoom(targetPosition, out room))
                {
                    throw new Exception("Raum nicht gefunden (lichtschalter!)");
                }
                //ignore this function and just play for the lightswitchBroken the light on door click with no action cost or time (battle intro)
                if (room.Data.RoomType.Equals("Garden") || room.Data.RoomType.Equals("Tube") || room.Data.RoomType.Equals("Graveyard"))
                {
                    return false;
                }
                else if (ignoreEverything)
                {
                    // The sound is chosen from the state before the toggle, so a lit room plays
                    // the off sound.
                    this.PlayLightSound(room.Data.IsLit);
                    room.Data.IsLit = !room.Data.IsLit;
                    if (!GameManager.ContainsState(GameManager.GameState.NPCTurn))
                    {
                        this.LightSwitchUsed = true;
                        this.CheckSightingsForAllHunters();
                    }
                    return true;
                }

                FilterEdges<EdgeData, VertexData> edgeFilter = new FilterEdges<EdgeData, VertexData>(PathFindingFilter.EdgeFilterBlockWallsAndDecoration);
                FilterVertex<VertexData> vertexFilter = new FilterVertex<VertexData>(PathFindingFilter.VertexFilterBlockAllButIgnoreNotSighted);
                int counter = this.CurrentHunter.hunter.HowLongWouldBeYourPath(this.CurrentHunter.Position.data.GridPosition, targetPosition, edgeFilter, vertexFilter);

                // Range uses the walking distance when no movement points remain, and the
                // remaining movement points otherwise. For example, with 2 movement points left
                // only a door up to 2 steps away is in range, even with a walking distance of 4.
                if ((!this.CurrentHunter.Profile.HasRemainingMPs() && counter <= this.CurrentHunter.Profile.WalkingDistance) || (this.CurrentHunter.Profile.HasRemainingMPs() && counter <= this.CurrentHunter.Profile.CurrentMPs))
                {
                    // A switch on the hunter's own field (counter 0) needs no check; a walk needs
                    // an AP or movement points.
                    if (counter < 1 || this.CurrentHunter.Profile.CanConsumeAP() || this.CurrentHunter.Profile.HasRemainingMPs())
                    {
                        if (counter >= 1)
                        {
                            if (this.CurrentHunter.hunter.checkIfInventoryWeightIsTooHigh() && counter > 1)
                            {
                                GameManager.ScrollingCombatText.HUDText(GameManager.Localization.GetString("SCTTooFarAway"), Color.white, 0.5f);
                                GameManager.ScrollingCombatText.HUDTextTransformed(string.Format("{0}", GameManager.Localization.GetString("TooMuchWeight")), GameManager.BattleManager.CurrentHunter.Gameobject.transform.position, Color.white, "hunter", 1f);
                                return false;
                            }
                            // The walking branch hands the toggle to the hunter as a UseLight
                            // action with its target, under the Waiting state; the light itself
                            // does not change here.
                            this.CurrentHunter.hunter.CurrentAction = GameMechanics.Hunter.BattleAction.UseLight;
                            this.CurrentHunter.hunter.ActionTargetField = targetPosition;
                            GameManager.AddState(GameManager.GameState.Waiting);
                            this.CurrentHunter.hunter.MoveToField(this.CurrentHunter.Position.data.GridPosition, targetPosition, false, false, 0, false, 0, edgeFilter, vertexFilter);
                        }
                        else
                        {
                            // The immediate toggle costs neither an AP nor movement points.
                            this.PlayLightSound(room.Data.IsLit);
                            room.Data.IsLit = !room.Data.IsLit;
                            if (!GameManager.ContainsState(GameManager.GameState.NPCTurn))
                            {
                                this.LightSwitchUsed = true;
                                this.CheckSightingsForAllHunters();
                            }
                        }
                    }
                    else
                    {
                        string notEnoughAp = "l:SCTActionpointsempty".FormatEx(GameManager.DefaultResources);
                        GameManager.ScrollingCombatText.HUDText(notEnoughAp, Color.white, 0.5f);
                    }
                }
                else
                {
                    GameManager.ScrollingCombatText.HUDText(GameManager.Localization.GetString("SCTTooFarAway"), Color.white, 0.5f);
                }
                // True is returned for every door in a switchable room, including when the toggle
                // was refused for range or AP.
                return true;
            }
            else
            {
                GameManager.ScrollingCombatText.HUDText(GameManager.Localization.GetString("SCTOnlyOnDoor"), Color.red, 0.5f);
                return false;
            }
        }

        /// <summary>
        /// turnOff is the lit state before toggling: true plays the off sound and false plays the
        /// on sound.
        /// </summary>
        public void PlayLightSound(bool turnOff)
        {
            if (turnOff)
                GameManager.SoundManager.Play2DSound(GameManager.SoundManager.lightOff, SoundGroup.Effects);
            else
                GameManager.SoundManager.Play2DSound(GameManager.SoundManager.lightOn, SoundGroup.Effects);
        }

        /**
         * Toggles the door status at a given position.
         */
        public bool UseDoor(Vector2i targetPosition, bool ignoreEverything = false, bool onlyOpen = false, bool onlyClose = false)
        {
            if (GameManager.Pathfinding.Grid[targetPosition.Y][targetPosition.X].GetComponent<Door>() != null)
            {
                // onlyOpen and onlyClose make the call one-way: a door already in the wanted state
                // returns false with no change.
                if (onlyOpen && GameManager.Pathfinding.Grid[targetPosition.Y][targetPosition.X].GetComponent<Door>().Open)
                {
                    return false;
                }
                if (onlyClose && !GameManager.Pathfinding.Grid[targetPosition.Y][targetPosition.X].GetComponent<Door>().Open)
                {
                    return false;
                }

                // ignoreEverything toggles this door and its attached door with no range or AP
                // check. It plays the sound, hides or shows a damaged-wall sprite on the field,
                // and takes one movement point when any remain.
                if (ignoreEverything)
                {
                    GameManager.Pathfinding.Grid[targetPosition.Y][targetPosition.X].GetComponent<Door>().Open =
                        !GameManager.Pathfinding.Grid[targetPosition.Y][targetPosition.X].GetComponent<Door>().Open;
                    this.SetAttachedDoors(targetPosition);
                    if (GameManager.Pathfinding.Grid[targetPosition.Y][targetPosition.X].GetComponent<Door>().Open)
                    {
                        GameManager.SoundManager.PlayRandom2DSound(GameManager.SoundManager.OpenDoor, SoundGroup.Effects);

                        if (this.damagedWalls.Any(currentWall => currentWall.FieldPosition.Equals(targetPosition)))
                        {
                            var wallSprite = this.damagedWalls.Where(wall => wall.FieldPosition.Equals(targetPosition)).ToList()[0];
                            wallSprite.GameObject.renderer.enabled = false;
                        }
                    }
                    else
                    {
                        GameManager.SoundManager.PlayRandom2DSound(GameManager.SoundManager.CloseDoor, SoundGroup.Effects);

                        if (this.damagedWalls.Any(currentWall => currentWall.FieldPosition.Equals(targetPosition)))
                        {
                            var wallSprite = this.damagedWalls.Where(wall => wall.FieldPosition.Equals(targetPosition)).ToList()[0];
                            wallSprite.GameObject.renderer.enabled = true;
                        }
                    }
                    if (this.CurrentHunter.Profile.CurrentMPs > 0)
                    {
                        this.CurrentHunter.Profile.CurrentMPs -= 1;
                    }
                    // Sightings are refreshed only outside the NPC turn.
                    if (!GameManager.ContainsState(GameManager.GameState.NPCTurn))
                    {
                        this.CheckSightingsForAllHunters();
                    }
                    return true;
                }

                FilterEdges<EdgeData, VertexData> edgeFilter = new FilterEdges<EdgeData, VertexData>(PathFindingFilter.EdgeFilterBlockWallsAndDecoration);
                FilterVertex<VertexData> vertexFilter = new FilterVertex<VertexData>(PathFindingFilter.VertexFilterBlockAllButIgnoreNotSighted);
                // Same range and cost rules as UseLight. The path length is measured with walls
                // and decoration blocking edges and only sighted entities blocking fields.
                int counter = this.CurrentHunter.hunter.HowLongWouldBeYourPath(this.CurrentHunter.Position.data.GridPosition, targetPosition, edgeFilter, vertexFilter);

                if ((!this.CurrentHunter.Profile.HasRemainingMPs() && counter <= this.CurrentHunter.Profile.WalkingDistance) || (this.CurrentHunter.Profile.HasRemainingMPs() && counter <= this.CurrentHunter.Profile.CurrentMPs))
                {
                    if (counter < 1 || this.CurrentHunter.Profile.CanConsumeAP() || this.CurrentHunter.Profile.HasRemainingMPs())
                    {
                        if (counter >= 1)
                        {
                            if (this.CurrentHunter.hunter.checkIfInventoryWeightIsTooHigh() && counter > 1)
                            {
                                GameManager.ScrollingCombatText.HUDText(GameManager.Localization.GetString("SCTTooFarAway"), Color.white, 0.5f);
                                GameManager.ScrollingCombatText.HUDTextTransformed(string.Format("{0}", GameManager.Localization.GetString("TooMuchWeight")), GameManager.BattleManager.CurrentHunter.Gameobject.transform.position, Color.white, "hunter", 1f);
                                return false;
                            }
                            // The walking branch sets Waiting and hands the door to the hunter as
                            // a UseDoor action; the door state does not change here.
                            GameManager.AddState(GameManager.GameState.Waiting);
                            this.CurrentHunter.hunter.CurrentAction = GameMechanics.Hunter.BattleAction.UseDoor;
                            this.CurrentHunter.hunter.ActionTargetField = targetPosition;
                            this.CurrentHunter.hunter.MoveToField(this.CurrentHunter.Position.data.GridPosition, targetPosition, false, false, 0, false, 0, edgeFilter, vertexFilter);
                        }
                        else
                        {
                            // With the hunter on the door field (counter 0), the door toggles at
                            // once and one movement point is spent if any remain. No AP is
                            // consumed here.
                            GameManager.Pathfinding.Grid[targetPosition.Y][targetPosition.X].GetComponent<Door>().Open =
                                !GameManager.Pathfinding.Grid[targetPosition.Y][targetPosition.X].GetComponent<Door>().Open;

                            if (this.CurrentHunter.Profile.CurrentMPs > 0)
                            {
                                this.CurrentHunter.Profile.CurrentMPs -= 1;
                            }

                            if (!GameManager.ContainsState(GameManager.GameState.NPCTurn))
                            {
                                this.CheckSightingsForAllHunters();
                            }

                            if (GameManager.Pathfinding.Grid[targetPosition.Y][targetPosition.X].GetComponent<Door>().Open)
                            {
                                GameManager.SoundManager.PlayRandom2DSound(GameManager.SoundManager.OpenDoor, SoundGroup.Effects);


                                if (this.damagedWalls.Any(currentWall => currentWall.FieldPosition.Equals(targetPosition)))
                                {
                                    var wallSprite = this.damagedWalls.Where(wall => wall.FieldPosition.Equals(targetPosition)).ToList()[0];
                                    wallSprite.GameObject.renderer.enabled = false;
                                }
                            }
                            else
                            {
                                GameManager.SoundManager.PlayRandom2DSound(GameManager.SoundManager.CloseDoor, SoundGroup.Effects);


                                if (this.damagedWalls.Any(currentWall => currentWall.FieldPosition.Equals(targetPosition)))
                                {
                                    var wallSprite = this.damagedWalls.Where(wall => wall.FieldPosition.Equals(targetPosition)).ToList()[0];
                                    wallSprite.GameObject.renderer.enabled = true;
                                }
                            }
                        }
                    }
                    else
                    {
                        string notEnoughAp = "l:SCTActionpointsempty".FormatEx(GameManager.DefaultResources);
                        GameManager.ScrollingCombatText.HUDText(notEnoughAp, Color.white, 0.5f);
                    }
                }
                else
                {
                    GameManager.ScrollingCombatText.HUDText(GameManager.Localization.GetString("SCTTooFarAway"), Color.white, 0.5f);
                }
                // True is returned for every door field, even after a range or AP refusal.
                return true;
            }
            else
            {
                // The text shows only outside NPC phases; the call returns false either way.
                if (!GameManager.ContainsState(GameManager.GameState.NPCActive) && !GameManager.ContainsState(GameManager.GameState.NPCTurn))
                {
                    GameManager.ScrollingCombatText.HUDText(GameManager.Localization.GetString("SCTOnlyOnDoor"), Color.red, 0.5f);
                }
                return false;
            }
        }

        /**
         * Makes a check sight/sighted for every hunter
         */
        public void CheckSightingsForAllHunters()
        {
            // Only living hunters run Sightings, each from its current field. FreshRound,
            // firstCallActions and the door and light toggles call this after they change state.
            foreach (Hunter hunter in this.Hunters.Where(hunter => !hunter.Profile.isDead))
            {
                hunter.hunter.Sightings(hunter.Position.data.GridPosition);
            }
        }
        /**
         * Toggles (or sets) the door status of the matching attached door.
         * Returns the position and direction of the attached door.
         */
        public KeyValuePair<Vector2i, Direction> SetAttachedDoors(Vector2i targetPosition, int setValue= 0)
        {
            Vector2i changeDoor;
            // The default result (0,0) with Bottom is returned when no partner door exists.
            KeyValuePair<Vector2i, Direction> ChangedDoorIndex_direction = new KeyValuePair<Vector2i, Direction>(new Vector2i(0,0), global::Garvetra.Core.Direction.Bottom);
            Direction attachedDirection;
            // The door's facing gives the diagonal offset of its partner and the partner's facing:
            // Top (+1,+1) Bottom, Left (-1,+1) Right, Right (+1,-1) Left, Bottom (-1,-1) Top. For
            // example, a Top door at (6,3) pairs with (7,4). A targetPosition without a Door
            // component throws.
            switch(GameManager.Pathfinding.Grid[targetPosition.Y][targetPosition.X].GetComponent<Door>().Direction)
            {
                case Direction.Top:
                    changeDoor = new Vector2i(1, 1);
                    attachedDirection = Direction.Bottom;
                    break;
                case Direction.Left:
                    changeDoor = new Vector2i(-1, 1);
                    attachedDirection = Direction.Right;
                    break;
                case Direction.Right:
                    changeDoor = new Vector2i(1, -1);
                    attachedDirection = Direction.Left;
                    break;
                case Direction.Bottom:
                    changeDoor = new Vector2i(-1, -1);
                    attachedDirection = Direction.Top;
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
            // A partner counts only when its field exists, has a layer other than 0 and carries a
            // Door.
            if (GameManager.Pathfinding.Grid[targetPosition.Y + changeDoor.Y][targetPosition.X + changeDoor.X] != null)
            {
                if (GameManager.Pathfinding.Grid[targetPosition.Y + changeDoor.Y][targetPosition.X + changeDoor.X].layer != 0)
                {
                    if (GameManager.Pathfinding.Grid[targetPosition.Y + changeDoor.Y][targetPosition.X + changeDoor.X].GetComponent<Door>())
                    {
                        ChangedDoorIndex_direction = new KeyValuePair<Vector2i, Direction>(new Vector2i(targetPosition.X + changeDoor.X,
                        targetPosition.Y + changeDoor.Y), attachedDirection);
                        // setValue 1 opens, 2 closes and any other value toggles. The damaged-wall
                        // sprite on the partner field is hidden when the door ends open and shown
                        // when it ends closed.
                        switch (setValue)
                        {
                            case 1:
                                GameManager.Pathfinding.Grid[targetPosition.Y + changeDoor.Y][targetPosition.X + changeDoor.X].GetComponent<Door>().Open = true;
                                if (this.damagedWalls.Any(currentWall => currentWall.FieldPosition.Equals(new Vector2i(targetPosition.X + changeDoor.X, targetPosition.Y + changeDoor.Y))))
                                {
                                    var wallSprite = this.damagedWalls.Where(wall => wall.FieldPosition.Equals(new Vector2i(targetPosition.X + changeDoor.X, targetPosition.Y + changeDoor.Y))).ToList()[0];
                                    wallSprite.GameObject.renderer.enabled = false;
                                }
                                break;
                            case 2:
                                GameManager.Pathfinding.Grid[targetPosition.Y + changeDoor.Y][targetPosition.X + changeDoor.X].GetComponent<Door>().Open = false;
                                if (this.damagedWalls.Any(currentWall => currentWall.FieldPosition.Equals(new Vector2i(targetPosition.X + changeDoor.X, targetPosition.Y + changeDoor.Y))))
                                {
                                    var wallSprite = this.damagedWalls.Where(wall => wall.FieldPosition.Equals(new Vector2i(targetPosition.X + changeDoor.X, targetPosition.Y + changeDoor.Y))).ToList()[0];
                                    wallSprite.GameObject.renderer.enabled = true;
                                }
                                break;
                            default:
                                GameManager.Pathfinding.Grid[targetPosition.Y + changeDoor.Y][targetPosition.X + changeDoor.X].GetComponent<Door>().Open = !GameManager.Pathfinding.Grid[targetPosition.Y + changeDoor.Y][targetPosition.X + changeDoor.X].GetComponent<Door>().Open;

                                if (this.damagedWalls.Any(currentWall => currentWall.FieldPosition.Equals(new Vector2i(targetPosition.X + changeDoor.X, targetPosition.Y + changeDoor.Y))))
                                {
                                    var wallSprite = this.damagedWalls.Where(wall => wall.FieldPosition.Equals(new Vector2i(targetPosition.X + changeDoor.X, targetPosition.Y + changeDoor.Y))).ToList()[0];
                                    wallSprite.GameObject.renderer.enabled = !GameManager.Pathfinding.Grid[targetPosition.Y + changeDoor.Y][targetPosition.X + changeDoor.X].GetComponent<Door>().Open;
                                }
                                break;
                        }
                    }
                }
            }
            return ChangedDoorIndex_direction;
        }

        /**
         * Deselects the selected hunters.
         * Needed to select a new hunter (SelectHunter-function).
         */
        public void DeselectAllHunters()
        {
            // Clears the Selected flag of living hunters only; dead hunters keep theirs.
            foreach (Hunter CurrentHunter in Hunters.Where(currentHunter => !currentHunter.Profile.isDead))
            {
                CurrentHunter.hunter.Selected = false;
            }
        }

        /**
         * Selects the given hunter and select display, stats in interface.
         * Only if no ghost turn is active.
         */
        public void SelectHunter(int hunterIndex, bool manualSelection = false, bool forcedSelection = false, bool shoutout = false)
        {
            Debug.Log("selecthunter2");
            // forcedSelection works even while an NPC acts, and it also selects dead or panicking
            // hunters. Without it, nothing happens while NPCActive is set.
            if (forcedSelection || !GameManager.ContainsState(GameManager.GameState.NPCActive))
            {
                //check for exceptions
                if (hunterIndex > this.Hunters.Count - 1)
                    return;
                // An index past the end of the list, or an empty slot, returns with no change.
                if (this.Hunters[hunterIndex] == null)
                    return;

                // A full switch happens only when the index differs from the current selection;
                // selecting the same hunter again just shows its displays.
                if (GameManager.Selection.HunterIndex != hunterIndex)
                {
                    if (forcedSelection ||!this.Hunters[hunterIndex].Profile.isDead && !this.Hunters[hunterIndex].Profile.isPanicking)
                    {
                        //move selection in gui
                        UIPanel panel;
                        // Team panels exist for three hunters, so an index above 2 throws here.
                        switch (hunterIndex)
                        {
                            case 0:
                                panel = GameManager.GuiReference.Team.Hunter1.MainPanel;
                                break;
                            case 1:
                                panel = GameManager.GuiReference.Team.Hunter2.MainPanel;
                                break;
                            case 2:
                                panel = GameManager.GuiReference.Team.Hunter3.MainPanel;
                                break;
                            default:
                                throw new ArgumentOutOfRangeException("hunterIndex");
                        }
                        GameManager.GuiReference.Team.TeamSelector.gameObject.SetActive(true);
                        // The selector frame sits at the panel position shifted by (4, 7).
                        GameManager.GuiReference.Team.TeamSelector.transform.localPosition = panel.transform.localPosition + new Vector3(4f, 7f, 0f);

                        // hide stats of prev hunter
                        if (GameManager.SceneManager.CurrentScene == SceneManager.Scene.Battle && this.Hunters.Count > GameManager.Selection.HunterIndex)
                        {
                            // The previous hunter loses its Selected flag, life bars and AP
                            // display, but only in the battle scene and while its index is still
                            // inside the list.
                            this.Hunters[GameManager.Selection.HunterIndex].hunter.Selected = false;
                            this.Hunters[GameManager.Selection.HunterIndex].hunter.Lifebar.gameObject.SetActive(false);
                            this.Hunters[GameManager.Selection.HunterIndex].hunter.Lifebar2.gameObject.SetActive(false);
                            this.Hunters[GameManager.Selection.HunterIndex].hunter.HideAPDisplay();
                        }

                        //show stats of selected hunter
                        if (!GameManager.ContainsState(GameManager.GameState.NPCTurn) && GameManager.ContainsState(GameManager.GameState.Battle))
                        {
                            // The new hunter's displays show only during the hunter phase of a
                            // battle.
                            this.Hunters[hunterIndex].hunter.ShowAPDisplay();
                            this.Hunters[hunterIndex].hunter.Lifebar.gameObject.SetActive(true);
                            this.Hunters[hunterIndex].hunter.Lifebar2.gameObject.SetActive(true);
                        }
                        // From here on, CurrentHunter returns the new hunter.
                        GameManager.Selection.HunterIndex = hunterIndex;

                        // Manual selection also sets Selected on the hunter object; forced code
                        // selections leave that to the caller, as FreshRound does.
                        if (manualSelection)
                        {
                            this.Hunters[hunterIndex].hunter.Selected = true;

                            // Random.Range(0, 1000) below 2 gives a 2-in-1000 chance per manual
                            // selection. A hit in an unlit room at night adds a log line, and a
                            // hunter outside every room throws.
                            if (Random.Range(0, 1000) < 2)
                            {
                                RoomEntity room;
                                if (!GameManager.Level.GetRoom(this.Hunters[hunterIndex].Position.data.GridPosition, out room))
                                {
                                    throw new Exception("Raum nicht gefunden (lichtschalter!)");
                                }
                                if (!room.Data.IsLit && GameManager.GameTimeSimulator.IsNighttime)
                                {
                                    GameManager.BattleLog.Add(this.CurrentHunter.Profile.Name.Split(' ')[this.CurrentHunter.Profile.Name.Split(' ').Count() - 1] + GameManager.Localization.GetString("BattlelogGrue"), Color.white);
                                }
                            }

                            // The weight warning floats over the hunter on every manual selection
                            // while its inventory is too heavy.
                            if (GameManager.BattleManager.CurrentHunter.hunter.checkIfInventoryWeightIsTooHigh())
                            {
                                GameManager.ScrollingCombatText.HUDTextTransformed(string.Format("{0}", GameManager.Localization.GetString("TooMuchWeight")), GameManager.BattleManager.CurrentHunter.Gameobject.transform.position, Color.white, "hunter", 1f);
                            }
                        }
                        
                        if (shoutout && manualSelection)
                            GameManager.SoundManager.Play2DSound(GameManager.SoundManager.GUIClick, SoundGroup.Effects);

                        // Outside the NPC turn the mode returns to Move when the hunter has an AP
                        // or movement points, and to Select otherwise.
                        if (!GameManager.ContainsState(GameManager.GameState.NPCTurn))
                        {
                            if (this.CurrentHunter.Profile.CurrentAPs > 0 || this.CurrentHunter.Profile.HasRemainingMPs())
                            {
                                this.ResetCurrentActionInHuntingBar();
                                this.HuntingBarClicked(HuntingBar.Button.MoveWeapon, false);
                            }
                            else
                            {
                                this.ResetCurrentActionInHuntingBar();
                                this.CurrentAction = BattleAction.Select;
                            }
                        }
                        // Cursor, buttons and range are refreshed for the new hunter before
                        // returning.
                        this.UpdateAPCursor();
                        this.checkHuntingBarState();
                        this.HighlightActionRange(false);
                        return;
                    }
                }
                //show stats of selected hunter on same hunter selection
                if (!GameManager.ContainsState(GameManager.GameState.NPCTurn))
                {
                    // Also reached when a different hunter was refused for being dead or panicking
                    // without force; in that case the refused hunter's displays show while the
                    // selection stays unchanged.
                    this.Hunters[hunterIndex].hunter.ShowAPDisplay();
                    this.Hunters[hunterIndex].hunter.Lifebar.gameObject.SetActive(true);
                    this.Hunters[hunterIndex].hunter.Lifebar2.gameObject.SetActive(true);
                }
            }
        }

        /**
         * Highlight the walking/attack range of the current hunter with a green highlight map
         * Highlight the fields of visible ghosts with red.
         */
        public void HighlightActionRange(bool setZero = false, int setvalue = -1)
        {
            // Nothing happens during the NPC turn, outside battle or without the HunterSelected
            // state. Tutorial levels hand this to the tutorial object.
            if (GameManager.ContainsState(GameManager.GameState.NPCTurn) || !GameManager.ContainsState(GameManager.GameState.Battle) || !GameManager.ContainsState(GameManager.GameState.HunterSelected))
                return;

            if (this.tutorialLevel)
            {
                this.tutorials.HighlightActionRange();
                return;
            }

            if (this.Hunters.Count == 0 || this.CurrentHunter == null)
                return;

            int radius = 0;
            // Default filters block walls and decoration on edges and only sighted entities on
            // fields; the trap modes switch to decoration-only field blocking.
            FilterEdges<EdgeData, VertexData> edgeFilter = new FilterEdges<EdgeData, VertexData>(PathFindingFilter.EdgeFilterBlockWallsAndDecoration);
            FilterVertex<VertexData> vertexFilter = new FilterVertex<VertexData>(PathFindingFilter.VertexFilterBlockAllButIgnoreNotSighted);
            // setZero clears all highlights and records Select as the painted action.
            if(setZero)
            {
                this.highlightActionRangeLastAction = BattleAction.Select;
                GameManager.Pathfinding.DisableHighlights();
                return;
            }
            else if (setvalue == -1)
            {
                // With setvalue -1 the radius comes from the mode; any other setvalue is used as
                // the radius directly.
                switch (this.CurrentAction)
                {
                    case BattleAction.Move:
                        // The Move radius is the remaining movement points if any, else the
                        // walking distance while an AP is left. A hunter with too heavy an
                        // inventory gets 1. With neither AP nor movement points the mode falls
                        // back to Select and the radius stays 0.
                        this.highlightActionRangeLastAction = BattleAction.Move;
                        if (!GameManager.BattleManager.CurrentHunter.hunter.checkIfInventoryWeightIsTooHigh())
                        {
                            if (this.CurrentHunter.Profile.HasRemainingMPs())
                            {
                                radius = this.CurrentHunter.Profile.CurrentMPs;
                            }
                            else if (this.CurrentHunter.Profile.CanConsumeAP())
                            {
                                radius = this.CurrentHunter.Profile.WalkingDistance;
                            }
                            else
                            {
                                this.ResetCurrentActionInHuntingBar();
                                this.CurrentAction = BattleAction.Select;
                                this.UpdateAPCursor();
                            }
                        }
                        else
                        {
                            if (this.CurrentHunter.Profile.HasRemainingMPs() || this.CurrentHunter.Profile.CanConsumeAP())
                            {
                                radius = 1;
                            }
                            else
                            {
                                this.ResetCurrentActionInHuntingBar();
                                this.CurrentAction = BattleAction.Select;
                                this.UpdateAPCursor();
                            }
                        }
                        break;
                    case BattleAction.Attack:
                        // Attack shows no range: highlights are cleared and Select is recorded as
                        // painted.
                        radius = 0;
                        this.highlightActionRangeLastAction = BattleAction.Select;
                        GameManager.Pathfinding.DisableHighlights();
                        return;
                    case BattleAction.PlaceTrap:
                        // PlaceTrap adds the throw reach to the walk. For example, both APs with a
                        // walking distance of 4 and a throw distance of 2 give 6. With movement
                        // points it is movement points plus throw, with one AP only the throw
                        // distance, and a heavy hunter walks 1.
                        this.highlightActionRangeLastAction = BattleAction.PlaceTrap;
                        vertexFilter = new FilterVertex<VertexData>(PathFindingFilter.VertexFilterBlockDecoration);
                        int throwDistance = this.CurrentHunter.Profile.getMainTrapThrowDistance();
                        if (this.CurrentHunter.Profile.CurrentAPs == 2)
                        {
                            if (GameManager.BattleManager.CurrentHunter.hunter.checkIfInventoryWeightIsTooHigh())
                            {
                                radius = 1 + throwDistance;
                            }
                            else
                            {
                                radius = this.CurrentHunter.Profile.WalkingDistance + throwDistance;
                            }
                        }
                        else if (this.CurrentHunter.Profile.HasRemainingMPs())
                        {
                            if (GameManager.BattleManager.CurrentHunter.hunter.checkIfInventoryWeightIsTooHigh())
                            {
                                radius = 1 + throwDistance;
                            }
                            else
                            {
                                radius = this.CurrentHunter.Profile.CurrentMPs + throwDistance;
                            }
                        }
                        else if (this.CurrentHunter.Profile.CanConsumeAP())
                        {
                            radius = throwDistance;
                        }
                        else
                        {
                            radius = 0;
                        }
                        break;
                    case BattleAction.PickupTrap:
                        // PickupTrap adds one field of reach: movement points + 1, or walking
                        // distance + 1 with both APs, and 1 with a single AP. A heavy hunter who
                        // can still walk gets 2.
                        this.highlightActionRangeLastAction = BattleAction.PickupTrap;
                        vertexFilter = new FilterVertex<VertexData>(PathFindingFilter.VertexFilterBlockDecoration);
                        if (this.CurrentHunter.Profile.HasRemainingMPs())
                        {
                            if (GameManager.BattleManager.CurrentHunter.hunter.checkIfInventoryWeightIsTooHigh())
                            {
                                radius = 2;
                            }
                            else
                            {
                                radius = this.CurrentHunter.Profile.CurrentMPs + 1;
                            }
                        }
                        else if (this.CurrentHunter.Profile.CurrentAPs == 2)
                        {
                            if (GameManager.BattleManager.CurrentHunter.hunter.checkIfInventoryWeightIsTooHigh())
                            {
                                radius = 2;
                            }
                            else
                            {
                                radius = this.CurrentHunter.Profile.WalkingDistance + 1;
                            }
                        }
                        else if (this.CurrentHunter.Profile.CanConsumeAP())
                        {
                            radius = 1;
                        }
                        else
                        {
                            radius = 0;
                        }
                        break;
                    case BattleAction.UseLight:
                        // Light and door modes use the movement points if any, else the walking
                        // distance while an AP is left. A heavy hunter gets 1, and without an AP
                        // the radius is 0.
                        this.highlightActionRangeLastAction = BattleAction.UseLight;
                        if (this.CurrentHunter.Profile.HasRemainingMPs())
                        {
                            if (GameManager.BattleManager.CurrentHunter.hunter.checkIfInventoryWeightIsTooHigh())
                            {
                                radius = 1;
                            }
                            else
                            {
                                radius = this.CurrentHunter.Profile.CurrentMPs;
                            }
                        }
                        else if (this.CurrentHunter.Profile.CurrentAPs > 0)
                        {
                            if (GameManager.BattleManager.CurrentHunter.hunter.checkIfInventoryWeightIsTooHigh())
                            {
                                radius = 1;
                            }
                            else
                            {
                                radius = this.CurrentHunter.Profile.WalkingDistance;
                            }
                        }
                        else
                        {
                            radius = 0;
                        }
                        break;
                    case BattleAction.UseDoor:
                        this.highlightActionRangeLastAction = BattleAction.UseDoor;
                        if (this.CurrentHunter.Profile.HasRemainingMPs())
                        {
                            if (GameManager.BattleManager.CurrentHunter.hunter.checkIfInventoryWeightIsTooHigh())
                            {
                                radius = 1;
                            }
                            else
                            {
                                radius = this.CurrentHunter.Profile.CurrentMPs;
                            }
                        }
                        else if (this.CurrentHunter.Profile.CurrentAPs > 0)
                        {
                            if (GameManager.BattleManager.CurrentHunter.hunter.checkIfInventoryWeightIsTooHigh())
                            {
                                radius = 1;
                            }
                            else
                            {
                                radius = this.CurrentHunter.Profile.WalkingDistance;
                            }
                        }
                        else
                        {
                            radius = 0;
                        }
                        break;
                    case BattleAction.Select:
                        radius = 0;
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
            else
            {
                radius = setvalue;
            }

            if (this.CurrentHunter.Profile.CurrentAPs == 1 && this.CurrentHunter.hunter._isWalking)
            {
                radius = 0;
                //Fake ausgleich: sonst werden Extrafelder im nächsten Zug
                //fälschlicherweise highlighted und man könnte 1Ap mehr verweden
                //würde Features aber auch einschränken (man könnte nicht einmal ungenutzte
                //AP im nächsten Zug verwenden)
            }
            // A breadth-first search from the hunter's vertex, looked up by its "X,Y" name,
            // collects the vertices within radius steps under the filters. Old highlights are
            // cleared only after the search.
            List<Vertex<VertexData>> highlightedVertices = GameManager.Pathfinding.Graph.BreadthFirstSearch(GameManager.Pathfinding.Graph.FindFirst(this.CurrentHunter.Position.data.GridPosition.X + "," + this.CurrentHunter.Position.data.GridPosition.Y), radius, edgeFilter, vertexFilter);
            GameManager.Pathfinding.DisableHighlights();

            foreach (Vertex<VertexData> highlightedVertex in highlightedVertices.Where(v=> v != null && v.data != null))
            {
                // The hunter's own field is left out in Move and Attack modes but painted in the
                // others, where the door, light and trap actions accept the hunter's own field.
                if (highlightedVertex.data.GridPosition != this.CurrentHunter.Position.data.GridPosition || this.CurrentAction != BattleAction.Move && this.CurrentAction != BattleAction.Attack)
                {
                    GameManager.Pathfinding.HighlightField(highlightedVertex.data.GridPosition, Color.green);
                }
            }

            //overlay sight: highlight every ghost, which is currently sighted
            foreach (BasicGhost CurrentGhost in this.Ghosts.Where(g => g.Profile.IsSighted))
            {
                GameManager.Pathfinding.HighlightField(CurrentGhost.FieldPosition.GridPosition, Color.red, false);
            }
        }

        /**
         * Hunter will be selected based on a given field.
         * Only if a living hunter is standing on that field.
         */
        public void SelectHunterByField(Vector2i pos, bool manualSelection = false, bool forcedSelection = false)
        {
            // Every hunter on pos is passed to SelectHunter, dead ones included; SelectHunter
            // itself refuses dead or panicking hunters unless forced.
            for (int i = 0; i < this.Hunters.Count; i++)
            {
                if (Equals(this.Hunters[i].Position.data.GridPosition, pos))
                {
                    this.SelectHunter(i, manualSelection, forcedSelection);
                }
            }
        }

        /**
         * Checks the possible actions for trap/ap/guard/escape and disable them in the interface.
         * Based on profile stats (last AP for example) and game logic (tutorial).
         */
        public void checkHuntingBarState()
        {
            // Runs only in battle with a selected hunter. Tutorial levels return untouched, and
            // NPC phases or a missing hunter disable every button.
            if (!GameManager.ContainsState(GameManager.GameState.Battle)|| !GameManager.ContainsState(GameManager.GameState.HunterSelected))
                return;
            if (this.tutorialLevel)
            {
                return;
            }
            if (GameManager.ContainsState(GameManager.GameState.NPCTurn) || GameManager.ContainsState(GameManager.GameState.NPCActive))
            {
                GameManager.GuiReference.BattleGui.HuntingBar.SetStateForAllButtons(false);
                return;
            }
            if (this.Hunters.Count == 0 || this.CurrentHunter == null)
            {
                GameManager.GuiReference.BattleGui.HuntingBar.SetStateForAllButtons(false);
                return;
            }
            // Without an AP every AP button is off, but MoveWeapon comes back while movement
            // points remain, so the hunter can still walk.
            if (!this.CurrentHunter.Profile.CanConsumeAP())
            {
                GameManager.GuiReference.BattleGui.HuntingBar.SetStateForAllButtonsWithAP(false);
                if (this.CurrentHunter.Profile.HasRemainingMPs())
                    GameManager.GuiReference.BattleGui.HuntingBar.EnableButton(HuntingBar.Button.MoveWeapon);
            }
            else
            {
                // With an AP, all AP buttons start on and are then narrowed. Set Trap needs a
                // wielded trap and turns red at 0.8 alpha otherwise, and Pickup Trap needs a trap
                // on the map. Guard is off in phase One or without a weapon, and Sensor needs a
                // scanner.
                GameManager.GuiReference.BattleGui.HuntingBar.SetStateForAllButtonsWithAP(true);

                if (!this.CurrentHunter.Profile.wieldsTrap())
                {
                    GameManager.GuiReference.BattleGui.HuntingBar.ButtonSetTrap.isEnabled = false;
                    GameManager.GuiReference.BattleGui.HuntingBar.ButtonSetTrap.GetComponentInChildren<UISprite>().color = Color.red;
                    GameManager.GuiReference.BattleGui.HuntingBar.ButtonSetTrap.GetComponentInChildren<UISprite>().alpha = 0.8f;
                }
                else
                {
                    GameManager.GuiReference.BattleGui.HuntingBar.ButtonSetTrap.isEnabled = true;
                    GameManager.GuiReference.BattleGui.HuntingBar.ButtonSetTrap.GetComponentInChildren<UISprite>().color = Color.white;
                    GameManager.GuiReference.BattleGui.HuntingBar.ButtonSetTrap.GetComponentInChildren<UISprite>().alpha = 1;
                }

                if (this.Traps.Count == 0)
                {
                    GameManager.GuiReference.BattleGui.HuntingBar.ButtonPickupTrap.isEnabled = false;
                }
                else
                {
                    GameManager.GuiReference.BattleGui.HuntingBar.ButtonPickupTrap.isEnabled = true;
                }

                if (GameManager.Phase == GameManager.GamePhase.One || !this.CurrentHunter.Profile.wieldsWeapon())
                {
                    GameManager.GuiReference.BattleGui.HuntingBar.ButtonGuard.isEnabled = false;
                }

                if (!this.CurrentHunter.Profile.wieldsScanner())
                {
                    GameManager.GuiReference.BattleGui.HuntingBar.ButtonSensor.isEnabled = false;
                }
            }
            // Buttons that cost no AP are enabled here, and the rules below switch some of them
            // off again, so these steps must stay in this order.
            GameManager.GuiReference.BattleGui.HuntingBar.SetStateForAllButtonsWithoutAP(true);

            // Light is off by day and on boss levels; ParkorGraveyard levels lose both Light and
            // Door.
            if (!GameManager.GameTimeSimulator.IsNighttime || this.bossLevel)
            {
                GameManager.GuiReference.BattleGui.HuntingBar.DisableButton(HuntingBar.Button.Light);
            }

            if (this.ParkorGraveyard)
            {
                GameManager.GuiReference.BattleGui.HuntingBar.DisableButton(HuntingBar.Button.Light);
                GameManager.GuiReference.BattleGui.HuntingBar.DisableButton(HuntingBar.Button.Door);
            }

            // Escape is usable only on the entrance field.
            if (!this.CurrentHunter.Position.data.GridPosition.Equals(this.entranceField))
            {
                GameManager.GuiReference.BattleGui.HuntingBar.DisableButton(HuntingBar.Button.Escape);
            }
        }

        /**
         * Changes the cursor to a "waiting" cursor during a ghost turn.
         * Disables the huntingbar buttons.
         */
        private void AutomaticWaitCursor()
        {
            // Runs on every game state change. In battle, Waiting or NPCTurn show the wait cursor
            // and disable the whole bar; any other state restores the buttons and cursor for the
            // selected hunter.
            if (!GameManager.ContainsState(GameManager.GameState.Battle))
                return;
            if (GameManager.ContainsState(GameManager.GameState.Waiting) || GameManager.ContainsState(GameManager.GameState.NPCTurn))
            {
                GameManager.CursorManager.ChangeCursor(CursorType.Wait);
                GameManager.GuiReference.BattleGui.HuntingBar.SetStateForAllButtons(false);
            }
            else
            {
                this.checkHuntingBarState();
                this.UpdateAPCursor();
            }
        }

        /**
         * check if all hunters (that are not panicking) have no more AP and MP left
         * while it is still the hunter turn.
         */
        public bool HunterTurnForceFinished()
        {
            // True during the hunter phase once no non-panicking hunter can pay an AP or has
            // movement points left. For example, one hunter with 0 AP but 2 movement points keeps
            // it false.
            return (!GameManager.ContainsState(GameManager.GameState.NPCTurn) && !Hunters.Any(h => h.Profile.CanConsumeAP() && !h.Profile.isPanicking) && !Hunters.Any(h => h.Profile.HasRemainingMPs() && !h.Profile.isPanicking));
        }

        /**
         * Starts the ghost turn.
         * Sets the waiting flag.
         * Resets the ghosts and animals for the next round and hides the hunter displays.
         */
        public void EndHunterTurn()
        {
            // Runs only in battle. Hunters are hidden, the selection is remembered and Waiting is
            // set. Ghosts and animals then get ResetRound, and only after that is NPCTurn added,
            // which lets Update start the actors on a later frame.
            if (!GameManager.ContainsState(GameManager.GameState.Battle))
                return;

            // After the first hunter phase the Swiftly achievement is no longer possible.
            this.firstRound = false;

            // reset weaponcooldown, because poltergeist etc.
            // might use a weapon to kill somebody before the
            // hunter turn
            foreach (Hunter h in this.Hunters)
            {
                h.hunter.reduceWeaponCooldown();
                h.hunter.Lifebar.gameObject.SetActive(false);
                h.hunter.Lifebar2.gameObject.SetActive(false);
                h.hunter.HideAPDisplay();
                // Clears any pending hunter action before the NPCs move.
                h.hunter.CurrentAction = GameMechanics.Hunter.BattleAction.Nothing;
            }
            // CurrentHunter must not be null here; FreshRound selects this index again.
            this.lastSelectedHunterIndex = this.CurrentHunter.Index;


            GameManager.AddState(GameManager.GameState.Waiting);
            foreach (BasicGhost ghost in this.Ghosts)
            {
                ghost.Profile.ResetRound();
            }
            foreach (BasicAnimal ghost in this.Animals)
            {
                ghost.Profile.ResetRound();
            }
            GameManager.AddState(GameManager.GameState.NPCTurn);
            GameManager.GuiReference.BattleGui.Marker.SetActive(false);
            Debug.Log("ghost turn");

            GameManager.Pathfinding.DisableHighlights();
            GameManager.GuiReference.BattleGui.HuntingBar.SetStateForAllButtons(false);
            //Prepare panicking hunters for their move during the ghost turn
            foreach (Hunter h in this.Hunters.Where(currentHunter => currentHunter.Profile.isPanicking))
            {
                // Panicking hunters get exactly 1 AP and no movement, so NPCTurn picks each of
                // them while that AP is unspent.
                h.Profile.CurrentAPs = 1;
                h.Profile.CurrentMPs = 0;
            }

            // hide tooltip
            UITooltip.ShowText(null, "nothing");

            // hide "now it's your turn"-label
            GameManager.GuiReference.BattleGui.Marker.SetActive(false);

            // update tooltip
            GameManager.FieldSelector.OnSelectNewField(GameManager.FieldSelector.selectedField);
        }

        /**
         * Main thinking process of the ghosts.
         * New ghost is activated every time the GameState.NPCActive is inactive.
         * If all ghosts has done their turn, the hunter pahse begins.
         * 
         * First priority is other ghost, 2th priority are animals and 3th hunter.
         */
        public void NPCTurn()
        {
            // Starts at most one actor per call, in the order ghosts, animals, panicking hunters,
            // and sets NPCActive for it; Update calls again once NPCActive is cleared. Each loop
            // takes its first match and breaks, so an actor stays first in line until its AP runs
            // out.
            this.DeselectAllHunters();
            bool allDone = true;
            foreach (BasicGhost CurrentGhost in this.Ghosts.Where(currentGhost => !(currentGhost.Profile.CurrentAPs == 0)))
            {
                // A ghost with 2 AP is starting its turn. If any trap has Pain above 0, every trap
                // already triggered is re-armed for it.
                if (CurrentGhost.Profile.CurrentAPs == 2)
                {
                    if (this.Traps.Any(trap => trap.Pain > 0))
                    {
                        foreach (BasicTrap CurrentTrap in this.Traps.Where(currentTrap => currentTrap.TrapAlreadyTriggered))
                        {
                            CurrentTrap.TrapAlreadyTriggered = false;
                        }

                    }
                }
                GameManager.AddState(GameManager.GameState.NPCActive);
                allDone = false;
                this.CurrentGhost = CurrentGhost;
                CurrentGhost.Act();
                break;
            }
            if (allDone)
            {
                // Animals act only after every ghost has 0 AP.
                foreach (BasicAnimal CurrentGhost in this.Animals.Where(currentAnimal => currentAnimal.Profile.CanConsumeAP()))
                {
                    GameManager.AddState(GameManager.GameState.NPCActive);
                    allDone = false;
                    this.CurrentAnimal = CurrentGhost;
                    CurrentGhost.Act();
                    break;
                }
            }
            if (allDone)
            {
                // Panicking living hunters act last, each selected by force before Panic.
                foreach (Hunter CurrentGhost in this.Hunters.Where(currentHunter => currentHunter.Profile.isPanicking && currentHunter.Profile.CurrentAPs != 0 && !currentHunter.Profile.isDead))
                {
                    GameManager.AddState(GameManager.GameState.NPCActive);
                    allDone = false;
                    this.SelectHunter(CurrentGhost.Index, false, true);
                    CurrentGhost.hunter.Panic();
                    break;
                }
            }
            if (allDone)
            {
                // Everyone is done. Burning rooms burn down one step, and puddles whose time is
                // over are removed back to front, so RemoveAt keeps the remaining indexes valid.
                // The NPC states are then cleared and FreshRound begins the hunter phase.
                RoomEntity[] rooms = GameManager.Level.GetRooms();
                foreach (RoomEntity roomToDecreaseBurning in rooms.Where(r => r.Data.isBurning()))
                {
                    roomToDecreaseBurning.Data.reduceBurning();
                }
                for (int i = this.Puddle.Count - 1; i >= 0; i--)
                {
                    if (this.Puddle[i].RoundIsOver())
                    {
                        this.Puddle.RemoveAt(i);
                    }
                }
                GameManager.RemoveState(GameManager.GameState.NPCTurn);
                GameManager.RemoveState(GameManager.GameState.Waiting);
                GameManager.BattleManager.FreshRound();
                GameManager.GuiReference.BattleGui.Marker.SetActive(true);
            }
        }

        /**
         * Check all conditions for level end.
         * Victory: all ghosts are dead OR 
         * Defeat: all hunters panicking OR all hunters killed OR interior damage is to high
         * 
         * If results are positive save them, rearange hunters to seats.
         */
        public void CheckIfLevelShouldEnd()
        {
            // The battle goes on, and the method returns, while ghosts remain, at least one hunter
            // is not dead, and it is a boss level or interior damage is below LevelValue. For
            // example, damage of 480 against a value of 500 keeps a normal level going, while 500
            // ends it.
            if (this.Ghosts.Count > 0)
            {
                if (Hunters.Any(CurrentHunter => !CurrentHunter.Profile.isDead))
                {
                    if (this.bossLevel || GameManager.Level.InteriorDamage < GameManager.BattleManager.LevelValue)
                    {
                        return;
                    }
                }
            }
            // From here the battle is over: blockStart stops Update and the cursor goes to Select.
            this.blockStart = true;
            this.ResetCurrentActionInHuntingBar();
            this.CurrentAction = BattleAction.Select;
            this.UpdateAPCursor();
            // bossLevel reads false from here on, including in the damage checks further down.
            this.bossLevel = false;
            // reset scanner tooltip settings for next mission
            this.Scanner.additionalTooltipInformationLevel = 0;
            this.Scanner.showSpecialAbilities = false;
            // A copy of the full team is taken before departed hunters are removed; the completion
            // window receives it.
            List<Hunter> AllHuntersOfThisMission = new List<Hunter>();
            foreach (var VARIABLE in this.Hunters)
            {
                AllHuntersOfThisMission.Add(VARIABLE);
            }
                // allHunterDeadAndPanicking becomes true when no hunter is alive or panicking,
                // i.e. every hunter has isDead set and isPanicking clear, which also holds for an
                // empty list. Otherwise allHunterPanicking is true when no hunter is both alive
                // and calm. Either case adds a tenth of LevelValue to interior damage in integer
                // division, e.g. 50 for a value of 505.
                bool allHunterDeadAndPanicking = false;
            bool allHunterPanicking = false;
            if (!Hunters.Any(h => (!h.Profile.isDead || h.Profile.isPanicking)))
            {
                allHunterDeadAndPanicking = true;
                GameManager.Level.InteriorDamage += GameManager.BattleManager.LevelValue / 10;
            }
            else if (!Hunters.Any(h => !h.Profile.isDead && !h.Profile.isPanicking))
            {
                allHunterPanicking = true;
                GameManager.Level.InteriorDamage += GameManager.BattleManager.LevelValue / 10;
            }
            // Each trap still on the map runs placeTrapInInventory with false.
            foreach (BasicTrap trap in Traps)
            {
                trap.placeTrapInInventory(false);
            }
            bool shouted = false;
            // High damage outside boss levels plays a shoutout from a random hunter if the limiter
            // allows, and shouted then blocks the victory shoutout below.
            if (GameManager.Level.InteriorDamage >= GameManager.BattleManager.LevelValue && !this.bossLevel && Time.time > GameManager.BattleManager.shoutoutLimiter)
            {
                GameManager.BattleManager.shoutoutLimiter = Time.time + 3;
                shouted = true;
                int RandomHunterToShout = Random.Range(0, GameManager.BattleManager.Hunters.Count);
                GameManager.BattleManager.shoutoutLimiter = Time.time + 3;
                GameManager.BattleManager.Hunters[RandomHunterToShout].hunter.Shoutout(GameManager.BattleManager.Hunters[RandomHunterToShout].Profile.Gender, ShoutoutType.High_Damage, true);
            }
            // Hides left hunter
            List<Hunter> HunterToCleanUp = this.Hunters.Where(h => h.Profile.isDead && !h.Profile.isPanicking).ToList();
            // Hunters that are dead but not panicking leave the team. Their displays are hidden,
            // and each item moves to the HQ inventory while it has room; traps first pay out their
            // ectoplasm and are reset. Their open inventory window closes, car seat key Index + 1
            // is freed, and they are removed from Hunters.
            foreach (Hunter child in HunterToCleanUp)
            {
                child.hunter.HideAPDisplay();
                child.hunter.Lifebar.gameObject.SetActive(false);
                child.hunter.Lifebar2.gameObject.SetActive(false);
                foreach (BasicItem item in child.Profile.Inventory.Contents.Values)
                {
                    if (!GameManager.HQInventory.IsFull)
                    {
                        if (item is Inventory.Trap)
                        {
                            Inventory.Trap tempTrap = (Inventory.Trap)item;
                            GameManager.CurrentHQ.GainEctoplasma(tempTrap.collectedEctopoints);
                            tempTrap.Reset();
                        }
                        GameManager.HQInventory.Contents.Add(GameManager.HQInventory.GetFirstEmptySlotID(), item);
                        GameManager.HQInventory.Changed();
                    }
                }
                if (GameManager.GuiReference.HunterInventories.OpenWindows.ContainsKey(child.Profile.Name))
                {
                    // save data, viability is less than informatin loss by keeping connection
                    GameManager.GuiReference.HunterInventories.RemoveWindow(child.Profile.Name);
                }
                GameManager.CarSeats.Contents.Remove(child.Index + 1);
                GameManager.CarSeats.Changed();

                this.Hunters.Remove(child);
            }
            // Clears up all hunters if every hunter has left the battle
            if (allHunterDeadAndPanicking)
            {
                // With nobody left standing, all car seats are cleared as well.
                this.Hunters.Clear();
                GameManager.CarSeats.Contents.Clear();
                GameManager.CarSeats.Changed();
            }
            // check index count
            for (int i = 0; i < this.Hunters.Count; i++)
            {
                // Remaining hunters are renumbered from 0, so Index and the profile index match
                // their new list positions; weapon cooldown and selection are reset.
                this.Hunters[i].hunter.resetWeaponCooldown();
                this.Hunters[i].Index = i;
                this.Hunters[i].Profile.hunterIndex = i;
                this.Hunters[i].hunter.Selected = false;
            }

            // Hunters with both isDead and isPanicking set are the ones CurrentHunterEscape
            // marked. They return to normal with the idle animation, and a 0.1-second tween
            // reports 1 to ScaleUpdate.
            List<Hunter> PanickingHunter = this.Hunters.Where(h => h.Profile.isDead && h.Profile.isPanicking).ToList();
            foreach (Hunter child in PanickingHunter)
            {
                child.Profile.isDead = false;
                child.Profile.isPanicking = false;
                child.hunter.SetCorrectIdleAnimation(GameMechanics.Hunter.BattleStance.Idle, true, true);
                iTween.ValueTo(child.Gameobject, iTween.Hash("from", 1f, "to", 1f, "time", 0.1f, "onupdate", "ScaleUpdate"));
            }
            // Bonus ectoplasm is the number of ghosts removed during the battle; e.g. 5 at the
            // start and 2 left give 3, and it does not go below 0.
            int BonusEctoplasm = this.ghostCount - this.Ghosts.Count;
            if (BonusEctoplasm < 0)
                BonusEctoplasm = 0;
            // Victory happens only when no ghost is left; any other outcome that reaches here is a
            // defeat.
            if (this.Ghosts.Count == 0)
            {
                if (!shouted && Time.time > GameManager.BattleManager.shoutoutLimiter)
                {
                    GameManager.BattleManager.shoutoutLimiter = Time.time + 3;
                    shouted = true;
                    bool shoutoutSuccesful = false;
                    int cR2 = 0;
                    // Up to five random picks look for a non-null hunter to shout.
                    do //find a hunter where the shout can play
                    {
                        int RandomHunterToShout = Random.Range(0, GameManager.BattleManager.Hunters.Count);
                        if (GameManager.BattleManager.Hunters[RandomHunterToShout] != null)
                        {
                            GameManager.BattleManager.Hunters[RandomHunterToShout].hunter.Shoutout(GameManager.BattleManager.Hunters[RandomHunterToShout].Profile.Gender, ShoutoutType.Job_Done, true);
                            shoutoutSuccesful = true;
                        }
                        cR2++;
                    } while (!shoutoutSuccesful && cR2 < 5);
                }

                // Level 37 grants none of the three achievements below.
                if (GameManager.Level.LevelID != 37)
                {
                    if (!this.LightSwitchUsed && !GameManager.Statistics.AchievementDarkness)
                    {
                        GameManager.AchievementController.AchievementDarkness();
                    }
                    if (!GameManager.Statistics.AchievementHealer)
                    {
                        if (GameManager.Statistics.MissionsCompletedWithoutHealing >= 4) // there were 5 missions so the number is 4
                            GameManager.AchievementController.AchievementHealer();
                        else
                            GameManager.Statistics.MissionsCompletedWithoutHealing++;
                    }
                    if (this.firstRound)
                    {
                        GameManager.AchievementController.AchievementSwiftly();
                    }
                }
                this.tutorialLevel = false;

                // Each hunter still standing gets the battle-won Moral EP, plus the full-HP bonus
                // when its sanity loss stayed under 10 percent. For example, a start of 80, a
                // current value of 75 and a maximum of 100 give 5 percent, which earns the bonus.
                foreach (Hunter child in this.Hunters.Where(currentHunter => !currentHunter.Profile.isDead && !currentHunter.Profile.isPanicking)) //avoid the teleported hunter
                {
                    child.Profile.GainEP(HunterProfile.ProfileValue.Moral, this.GainEP_Moral_BattleWon);
                    float takenDamageInBattle = child.Profile.beginningSanity - child.Profile.CurrentSanity;
                    float takenPercentageInBattle = takenDamageInBattle / child.Profile.CalculateMaxSanity() * 100;
                    if (takenPercentageInBattle < 10)
                    {
                        child.Profile.GainEP(HunterProfile.ProfileValue.Moral, this.GainEP_Moral_BattleWonFullHP);
                    }
                }

                //reset panicking
                foreach (Hunter child in this.Hunters)
                {
                    HunterGUI tempGui;
                    tempGui = GameManager.GuiReference.Team.HunterGUIByIndex(child.Index);
                    child.Profile.isPanicking = false;
                    tempGui.AP1.gameObject.SetActive(false);
                    tempGui.AP2.gameObject.SetActive(false);
                    tempGui.AP1Frame.gameObject.SetActive(false);
                    tempGui.AP2Frame.gameObject.SetActive(false);
                }
                // The salary is twice LevelValue times the SalaryPercentage setting, floored; e.g.
                // 500 and 0.1 give 100. Levels 16 and 17 override both the salary and the bonus
                // ectoplasm with fixed amounts.
                this.salary = Mathf.FloorToInt(GameManager.BattleManager.LevelValue * 2 * GameManager.Settings.GetFloat("SalaryPercentage"));
                if (GameManager.Level.LevelID == 16)
                {
                    BonusEctoplasm = 1;
                    this.salary = 5000;
                }
                else if (GameManager.Level.LevelID == 17)
                {
                    BonusEctoplasm = 2;
                    this.salary = 50000;
                }
                GameManager.AchievementController.MissionWon(this.Animals);

                if (GameManager.Statistics.MissionsWon == 2) // you completed your third mission
                {
                    GameManager.GuiReference.Tutorial.Tutor.gameObject.SetActive(false);
                    GameManager.GuiReference.Tutorial.GeistTutor.gameObject.SetActive(true);

                    GameManager.TutorialWaitingForClick = true;
                    GameManager.GuiReference.Tutorial.Show(GameManager.Localization.GetString("TutorialMissionSuccessHeader"),
                                                           GameManager.Localization.GetString("TutorialMissionSuccess").Replace("\\n", System.Environment.NewLine), true);
                }

                GameManager.GuiReference.CompletionWindow.Show(BonusEctoplasm, this.salary, GameManager.Level.InteriorDamage, true, AllHuntersOfThisMission);
                // Seven or more ghosts removed in one mission grant the mass-ghosts achievement.
                if (BonusEctoplasm >= 7)
                {
                    GameManager.AchievementController.AchievementMassGhosts();
                }
            }
            else
            {
                // Defeat clears panic flags and hunter actions. A one-time tutorial explains an
                // all-insane or all-panicked loss, and the completion window gets no salary plus
                // the three loss reasons.
                this.tutorialLevel = false;
                foreach (Hunter child in this.Hunters)
                {
                    child.Profile.isPanicking = false;
                    child.hunter.CurrentAction = GameMechanics.Hunter.BattleAction.Nothing;
                }
                
                if (allHunterDeadAndPanicking && !GameManager.Statistics.TutorialAllHunterInsane)
                {
                    GameManager.Statistics.TutorialAllHunterInsane = true;
                    GameManager.GuiReference.Tutorial.Tutor.gameObject.SetActive(false);
                    GameManager.GuiReference.Tutorial.GeistTutor.gameObject.SetActive(true);

                    GameManager.TutorialWaitingForClick = true;
                    GameManager.GuiReference.Tutorial.Show(GameManager.Localization.GetString("TutorialAllInsaneHeader"),
                                                           GameManager.Localization.GetString("TutorialAllInsane").Replace("\\n", System.Environment.NewLine), true);
                }
                else if (allHunterPanicking && !GameManager.Statistics.TutorialAllHunterPanicked)
                {
                    GameManager.Statistics.TutorialAllHunterPanicked = true;
                    GameManager.GuiReference.Tutorial.Tutor.gameObject.SetActive(false);
                    GameManager.GuiReference.Tutorial.GeistTutor.gameObject.SetActive(true);

                    GameManager.TutorialWaitingForClick = true;
                    GameManager.GuiReference.Tutorial.Show(GameManager.Localization.GetString("TutorialAllPanickedHeader"),
                                                           GameManager.Localization.GetString("TutorialAllPanicked").Replace("\\n", System.Environment.NewLine), true);
                }

                bool highDamage = false;
                if (GameManager.Level.InteriorDamage >= GameManager.BattleManager.LevelValue && !this.bossLevel)
                {
                    highDamage = true;
                }

                GameManager.Statistics.MissionsLost++;
                GameManager.GuiReference.CompletionWindow.Show(BonusEctoplasm, 0, GameManager.Level.InteriorDamage, false, AllHuntersOfThisMission, allHunterPanicking, allHunterDeadAndPanicking, highDamage);
            }
            // CleanUp runs for both outcomes.
            this.CleanUp();
        }

        /**
         * Cleanup everything of the current level.
         * Deletes every gameobject that was created.
         * Resets everything so that a new level could be started.
         */
        public void CleanUp()
        {
            // Removes everything the battle created and returns the shared flags to their
            // pre-battle values, ready for the next SetupBattle and first Update.
            GameManager.FieldSelector.Reset();
            this.tutorials.CleanUp();
            this.firstRound = true;
            UITooltip.ShowText(null, "nothing");

            GameManager.Level.ResetDamage();

            // firstCall is set again, so the next battle runs firstCallActions.
            this.firstCall = true;
            this.tutorialLevel = false;
            this.BlockAction = false;
            foreach (BasicGhost currentGhost in this.Ghosts)
            {
                // Each ghost first frees its field's BlockedByEntity entry by ID, then its game
                // object is destroyed.
                currentGhost.FieldPosition.BlockedByEntity.RemoveWhere(i => i == currentGhost.ID);
                GameObject.Destroy(currentGhost.Profile.gameObject);
            }
            foreach (BasicTrap currentTrap in this.Traps)
            {
                GameObject.Destroy(currentTrap.GameObject);
            }
            foreach (BasicAnimal currentAnimal in this.Animals)
            {
                GameObject.Destroy(currentAnimal.GameObject);
            }
            foreach (TimedObject currentPuddle in this.Puddle)
            {
                GameObject.Destroy(currentPuddle.GameObject);
            }
            foreach (TimedObject currentTrash in this.Trash)
            {
                GameObject.Destroy(currentTrash.GameObject);
            }
            foreach (TimedObject currentWall in this.damagedWalls)
            {
                GameObject.Destroy(currentWall.GameObject);
            }
            // Remaining hunters are revived and calmed, and their movement and scanner use are
            // reset. Morale is refilled to its maximum and all battle displays are hidden; the
            // hunters themselves stay.
            foreach (Hunter currentHunter in this.Hunters)
            {
                currentHunter.Profile.isDead = false;
                currentHunter.Profile.isPanicking = false;
                currentHunter.Profile.usedScanner = false;
                currentHunter.Profile.CurrentMPs = 0;
                currentHunter.Profile.CurrentMoral = currentHunter.Profile.Moral.Max;
                currentHunter.hunter.Selected = false;
                currentHunter.hunter.MarkerSprite.SetActive(false);
                currentHunter.hunter.HideAPDisplay();
                currentHunter.hunter.Lifebar.gameObject.SetActive(false);
                currentHunter.hunter.Lifebar2.gameObject.SetActive(false);
                // Hunter field blocking is removed only while Battle and HunterSelected are both
                // set; HunterSelected itself is removed further down.
                if (GameManager.ContainsState(GameManager.GameState.Battle) && GameManager.ContainsState(GameManager.GameState.HunterSelected))
                    currentHunter.Position.data.BlockedByHunter.RemoveWhere(i => i == currentHunter.Index);
            }
            if (this.tutorialLevel)
            {
                this.tutorials.CleanUp();
            }
            // The lists and GameManager.Doors are emptied after the objects above were destroyed.
            this.Ghosts.Clear();
            this.Traps.Clear();
            GameManager.Doors.Clear();
            this.Animals.Clear();
            this.Puddle.Clear();
            this.Trash.Clear();
            this.damagedWalls.Clear();
            // Unsubscribes the handler that SetupBattle added.
            GameManager.GuiReference.BattleGui.HuntingBar.OnButtonClicked -= this.HuntingBarClickedForDelegate;
            GameObject.Destroy(this.Exit);
            // All turn states are dropped, so a new battle starts outside any NPC phase.
            GameManager.RemoveState(GameManager.GameState.Waiting);
            GameManager.RemoveState(GameManager.GameState.NPCActive);
            GameManager.RemoveState(GameManager.GameState.NPCTurn);
            GameManager.RemoveState(GameManager.GameState.HunterSelected);
            // Preloaded sound caches are emptied.
            GameManager.SoundManager.ClearCache(ref GameManager.SoundManager.PreloadedAttack);
            GameManager.SoundManager.ClearCache(ref GameManager.SoundManager.PreloadedHit);
            GameManager.SoundManager.ClearCache(ref GameManager.SoundManager.PreloadedDiscovered);
            GameManager.SoundManager.ClearCache(ref GameManager.SoundManager.PreloadedSucked);
            GameManager.SoundManager.ClearCache(ref GameManager.SoundManager.PreloadedShoutOuts);
        }

        /**
         * Guards the currect hunter. Guarded hunter has no AP and will be skipped while the ghostturn.
         * Set the next available hunter as current hunter ( will be helfpul in two hunter setup)
         */
        public void CurrentHunterGuard()
        {
            // Guard is unavailable in phase One. Otherwise the hunter gives up all AP and
            // movement, is flagged as guarding, and OnAPChanged is called with 0.
            if (GameManager.Phase == GameManager.GamePhase.One)
                return;
            this.CurrentHunter.Profile.CurrentAPs = 0;
            this.CurrentHunter.Profile.CurrentMPs = 0;
            this.CurrentHunter.Profile.guard = true;
            this.CurrentHunter.Profile.OnAPChanged(0);
            int offset = this.CurrentHunter.Index;
            // The next hunter is the first one in list order with AP left, not necessarily the one
            // after the guard. If none has AP, the selection moves one index on with wrap-around,
            // e.g. index 2 of 3 hunters goes to 0. Both selections are not forced.
            if (GameManager.BattleManager.Hunters.Any(h => h.Profile.CurrentAPs > 0))
            {
                int nextAvalableHunterWithOffset = GameManager.BattleManager.Hunters.Where(h => h.Profile.CurrentAPs > 0).ToList()[0].Index;
                GameManager.BattleManager.SelectHunter(nextAvalableHunterWithOffset);
            }
            else
            {
                offset = (offset + 1) % GameManager.BattleManager.Hunters.Count;
                GameManager.BattleManager.SelectHunter(offset);
            }
        }

        /**
         * Makes the hunter runs away from the battle.
         * If he is on the escape field.
         */
        public void CurrentHunterEscape()
        {
            // Escape works only on the entrance field.
            if (this.CurrentHunter.Position.data.GridPosition.X == this.entranceField.X && this.CurrentHunter.Position.data.GridPosition.Y == this.entranceField.Y)
            {
                // Escaped hunters are marked both dead and panicking, and CheckIfLevelShouldEnd
                // uses this pair to bring them back after the mission.
                GameManager.BattleManager.CurrentHunter.Profile.isDead = true;
                GameManager.BattleManager.CurrentHunter.Profile.isPanicking = true;
                GameManager.BattleManager.CurrentHunter.Position.data.BlockedByHunter.RemoveWhere(i => i == GameManager.BattleManager.CurrentHunter.Index);

                // With no hunter left alive, Waiting is set so no further action starts before the
                // delayed end check.
                if (!this.Hunters.Any(hunter => !hunter.Profile.isDead))
                {
                    GameManager.AddState(GameManager.GameState.Waiting);
                }
                // Shrinks the hunter over 2 seconds from a scale value of 1 to 0.0001, and
                // schedules the level check 3 seconds later.
                iTween.ValueTo(GameManager.BattleManager.CurrentHunter.Gameobject, iTween.Hash("from", 1f, "to", 0.0001f, "time", 2f, "onupdate", "ScaleUpdate"));
                GameManager.BattleManager.CheckLevelStateInSomeSeconds();
                HunterGUI tempGui = GameManager.GuiReference.Team.HunterGUIByIndex(GameManager.BattleManager.CurrentHunter.Index);
                tempGui.AP1.gameObject.SetActive(false);
                tempGui.AP2.gameObject.SetActive(false);
                bool switchDone = false;
                // Searches the hunters after this one in index order, with wrap-around, and
                // selects the first that is neither dead nor panicking. For example, with 3
                // hunters and index 1 it tries 2, then 0, and stops when it is back at 1.
                int i = this.CurrentHunter.Index + 1;
                while (!switchDone)
                {
                    if (i > this.Hunters.Count - 1)
                    {
                        i = 0;
                    }
                    if (i == this.CurrentHunter.Index)
                        break;
                    if (!GameManager.BattleManager.Hunters[i].Profile.isDead && !GameManager.BattleManager.Hunters[i].Profile.isPanicking)
                    {
                        this.SelectHunter(i, true);
                        switchDone = true;
                        break;
                    }
                    i++;
                }
            }
            else
            {
                Debug.Log("Currenthunter Position is not entrance field!");
            }
        }

        /**
         * Spawns a trash object on a random field next to the given position.
         * Should not be spawned outside the grid or on a field of layer 0.
         */
        public void createTrash(Vector2i position)
        {
            // The candidates are the eight neighbours of position.
            List<Vector2i> commonFields = new List<Vector2i>();
            commonFields.Add(new Vector2i(position.X + 1, position.Y + 1));
            commonFields.Add(new Vector2i(position.X + 1, position.Y - 1));
            commonFields.Add(new Vector2i(position.X - 1, position.Y + 1));
            commonFields.Add(new Vector2i(position.X - 1, position.Y - 1));
            commonFields.Add(new Vector2i(position.X - 1, position.Y));
            commonFields.Add(new Vector2i(position.X + 1, position.Y));
            commonFields.Add(new Vector2i(position.X, position.Y + 1));
            commonFields.Add(new Vector2i(position.X, position.Y - 1));

            // The first pass only shuffles; each later pass drops the candidate just rejected and
            // shuffles again. The loop ends at the first candidate whose grid field exists and has
            // a layer other than 0. If all eight fail, no trash is created.
            bool skipRemove = true;

            do
            {
                if (skipRemove)
                    skipRemove = false;
                else
                {
                    commonFields.RemoveAt(0);

                    if (commonFields.Count <= 0)
                    {
                        return;
                    }
                }
                commonFields.Shuffle<Vector2i>();

            } while ((GameManager.Pathfinding.Grid[commonFields[0].Y][commonFields[0].X] == null ||
                      GameManager.Pathfinding.Grid[commonFields[0].Y][commonFields[0].X].layer == 0));


            Vector3 targetPositionInVector = GameManager.Pathfinding.FieldToPosition(commonFields[0]);
            GameObject trash = (GameObject)GameObject.Instantiate(GameManager.PrefabManager.Trash, targetPositionInVector, Quaternion.identity);
            // Trash uses 9999 as its TimedObject argument, like the debris from damageSurrounding.
            TimedObject someTrash = new TimedObject(9999, trash, commonFields[0]);
            this.Trash.Add(someTrash);
        }

        /**
         * Delayed level check if last ghost is beaten.
         */
        public void CheckLevelStateInSomeSeconds(int wonCounter = 3)
        {
            // Starts the countdown that Update uses; e.g. the default 3 makes
            // CheckIfLevelShouldEnd run after about three seconds of frame time. Calling this
            // again restarts the countdown.
            this._wonCounter = wonCounter;
        }

        /**
         * Sets all action points to 0 and forces an endturn.
         */
        public void EndTurn()
        {
            // Every hunter loses its AP while movement points stay untouched, then the NPC turn
            // starts.
            foreach(Hunter h in GameManager.BattleManager.Hunters)
            {
                h.Profile.CurrentAPs = 0;
            }
            this.EndHunterTurn();
        }

        /**
         * Select next available hunter,
         * Used in multiple circumstances including the automatically selection after a hunter
         * finished his path.
         */
        public void SelectNextAvailableHunter()
        {
            
            // Without a current hunter nothing happens. Otherwise the hunters after the current
            // one are tried in index order with wrap-around. The first that is neither dead nor
            // panicking is selected by force and HunterSelected is added; when none qualifies, the
            // selection stays.
            bool switchDone = false;
            if (GameManager.BattleManager.CurrentHunter == null)
            {
                return;
            }
            int i = GameManager.BattleManager.CurrentHunter.Index + 1;
            while (!switchDone)
            {
                if (i > GameManager.BattleManager.Hunters.Count - 1)
                {
                    i = 0;
                }
                if (i == GameManager.BattleManager.CurrentHunter.Index)
                    break;
                if (!this.Hunters[i].Profile.isDead && !this.Hunters[i].Profile.isPanicking)
                {
                    this.SelectHunter(this.Hunters[i].Index, true, true);
                    GameManager.AddState(GameManager.GameState.HunterSelected);
                    switchDone = true;
                    break;
                }
                i++;
            }
        }

        /**
         * Spawn a puddle object.
         * used if a ghost hits a hunter (maxpain happen) or if the
         * gemini-angel reach it's turncounter.
         */
        public void createPuddle(Vector2i position, bool animal = false)
        {
            Vector3 targetPosition;
            // Only one puddle per field: an existing puddle at position ends the call.
            if (GameManager.BattleManager.Puddle.Any(currentPuddle => currentPuddle.FieldPosition.Equals(position)))
            {
                return;
            }

            // The puddle goes under the current ghost, or under the current animal when animal is
            // set. A missing actor or game object ends the call.
            if (!animal)
            {
                if (this.CurrentGhost == null || this.CurrentGhost.GameObject == null)
                {
                    return;
                }
                targetPosition = this.CurrentGhost.GameObject.transform.position;
            }
            else
            {
                if (this.CurrentAnimal == null || this.CurrentAnimal.GameObject == null)
                {
                    return;
                }
                targetPosition = this.CurrentAnimal.GameObject.transform.position;
            }

            // The z offset of 0.01 matches the level-16 puddle. A puddle already at the same world
            // position, or the same x and y, also ends the call.
            targetPosition.z += 0.01f;
            if (GameManager.BattleManager.Puddle.Any(currentPuddle => currentPuddle.GameObject.transform.position.Equals(targetPosition)))
            {
                Debug.Log("puddle position gefunden, sollte nicht passieren!");
                return;
            }
            if (GameManager.BattleManager.Puddle.Any(currentPuddle => currentPuddle.GameObject.transform.position.x == targetPosition.x &&
                                                                      currentPuddle.GameObject.transform.position.y == targetPosition.y))
            {
                Debug.Log("puddle position XY gefunden, sollte nicht passieren!");
                return;
            }
            GameObject puddle = (GameObject)GameObject.Instantiate(GameManager.PrefabManager.Puddle, targetPosition, Quaternion.identity);
            // The TimedObject argument is 3; NPCTurn removes the puddle once RoundIsOver reports
            // true.
            TimedObject puddleSprite = new TimedObject(3, puddle, position);
            GameManager.BattleManager.Puddle.Add(puddleSprite);
        }


        /**
         * Damage surrounding objects, used if a ghost is using the groundslam ability.
         * Other objects in theory are functional at last ones, but are gameobjects instead 
         * of 3D-Objects, and not included the groundslam-range, but those function are not used
         * in the game during playtime, because no ghost is able to move them.
         */
        public IEnumerator damageSurrounding(Vector2i targetField, int damage)
        {
            // Coroutine that damages the destroyable decoration at targetField, which must be a
            // key of DestroyableDecoration or the lookup throws. During the NPC turn a sighted
            // current ghost may trigger a damage shoutout: values 0 and 1 of Random.Range(0, 101),
            // 2 chances in 101.
            if (GameManager.ContainsState(GameManager.GameState.NPCTurn))
            {
                if (this.CurrentGhost.Profile.IsSighted)
                {
                    if (Time.time > GameManager.BattleManager.shoutoutLimiter && Random.Range(0, 101) <= 1)
                    {
                        GameManager.BattleManager.shoutoutLimiter = Time.time + 3;
                        int randomHunterToShout = Random.Range(0, GameManager.BattleManager.Hunters.Count);
                        GameManager.BattleManager.Hunters[randomHunterToShout].hunter.Shoutout(GameManager.BattleManager.Hunters[randomHunterToShout].Profile.Gender, ShoutoutType.Schaden_am_Haus);
                    }
                }
            }
            DecorationValue deco = GameManager.BattleManager.DestroyableDecoration[targetField];

            // The damage is subtracted and shown as yellow floating text at the decoration.
            deco.Lifepoints -= damage;
            GameManager.ScrollingCombatText.HUDTextTransformed(string.Format("{0}", damage.ToString()), deco.gameObject.transform.position, Color.yellow, "none");
            if (deco.Lifepoints <= 0)
            {
                // When destroyed, its key is removed. Outside boss levels its value is also added
                // to interior damage and logged.
                GameManager.BattleManager.DestroyableDecoration.Remove(targetField);
                // dont collect laoot in boss mission
                if (!this.bossLevel)
                {
                    GameManager.Level.InteriorDamage += deco.GetValue();
                    GameManager.BattleLog.Add(GameManager.Localization.GetString("BattlelogFurnitureDestroyed") + GameManager.Finances.GetMoneyText(deco.GetValue()) + GameManager.Localization.GetString("BattlelogFurnitureDestroyed2"), Color.red);
                }
                GameManager.SoundManager.PlayDestroySound(deco.DecoType);
                // Each Decoration child is removed from the BlockedByDecoration sets of every
                // vertex and of every edge connected to one, so the pathfinding filters no longer
                // see it.
                Decoration[] decos = deco.gameObject.GetComponentsInChildren<Decoration>();
                List<Vertex<VertexData>> vertices = GameManager.Pathfinding.Graph.GetVertices();
                foreach (Decoration d in decos)
                {
                    foreach (Vertex<VertexData> vd in vertices)
                    {
                        vd.data.BlockedByDecoration.Remove(d);
                        foreach (Edge<EdgeData, VertexData> edge in GameManager.Pathfinding.Graph.GetConnectedEdges(vd))
                        {
                            edge.Data.BlockedByDecoration.Remove(d);
                        }
                    }
                }
                // One debris object per covered field is placed at that field, kept at the
                // decoration's local z, and stored as trash. That field's decoration key is
                // removed too, so the piece cannot be hit again through another field.
                foreach (GameObject field in deco.Fields)
                {
                    GameObject debris = (GameObject)GameObject.Instantiate(GameManager.PrefabManager.Debris, deco.gameObject.transform.position, Quaternion.identity);
                    debris.transform.parent = deco.gameObject.transform.parent;
                    debris.transform.localScale = Vector3.one;
                    float debrisZ = deco.gameObject.transform.localPosition.z;
                    debris.transform.position = field.gameObject.transform.position;
                    Vector3 pos = debris.transform.localPosition;
                    pos.z = debrisZ;
                    debris.transform.localPosition = pos;
                    Vector2i fieldIndex = GameManager.Pathfinding.PositionToField(field.transform.position);
                    TimedObject trash = new TimedObject(9999, debris, fieldIndex);
                    this.Trash.Add(trash);
                    if (GameManager.BattleManager.DestroyableDecoration.ContainsKey(fieldIndex))
                    {
                        GameManager.BattleManager.DestroyableDecoration.Remove(fieldIndex);
                    }
                }
                GameObject.Destroy(deco.gameObject);
                // Schedules the delayed end check three seconds ahead.
                GameManager.BattleManager.CheckLevelStateInSomeSeconds();
                //make a wait frame, because the BM depends on the actual level damage for win or loose
                yield return new WaitForEndOfFrame();
                // After the frame, the cursor is refreshed if it is the hunter phase.
                if (!GameManager.ContainsState(GameManager.GameState.NPCTurn))
                {
                    GameManager.BattleManager.UpdateAPCursor();
                }
            }
            else if (deco.name.Equals("Trashcan"))
            {
                // A Trashcan that survives the hit spills trash next to it instead.
                GameManager.BattleManager.createTrash(targetField);
            }
        }

        /**
         * Removes the trex lings from their fields (no longer blocking them).
         * used for super move "teleport and stun"
         */
        public void removeTrexlings()
        {
            // Frees the fields of every TeaRexling by removing its ID from BlockedByEntity. The
            // lings keep their FieldPosition, and addTrexlings places them again.
            List<BasicGhost> lings = this.Ghosts.Where(ghost => ghost.Profile.ghostType == GhostType.TeaRexling).ToList();

            foreach (BasicGhost ling in lings)
            {
                ling.FieldPosition.BlockedByEntity.RemoveWhere(i => i == ling.ID);
            }
        }

        /**
         * adds trex lings after invisibility phase.
         * positions just 9 possible locations for every trex move
         * trexling are placed in random order around the new trex location
         * if a hunter is standing on a position, the hunter will be teleported out
         * and stunned with damage for 1 round.
         * ATTENTION: Sight Problem: Hunter may be visible for a ghost,
         * even the hunter is behind a door or wall
         */
        public void addTrexlings()
        {
            // Eight slots around the ghost at index 0: the four diagonal neighbours, then the
            // fields two steps away left, right, up and down. For example, an anchor at (10,10)
            // yields (11,11), (11,9), (9,11), (9,9), (8,10), (12,10), (10,12) and (10,8).
            List<BasicGhost> lings = this.Ghosts.Where(ghost => ghost.Profile.ghostType == GhostType.TeaRexling).ToList();
            List<Vector2i> newPosition = new List<Vector2i>();
            newPosition.Add(new Vector2i(this.Ghosts[0].FieldPosition.GridPosition.X + 1, this.Ghosts[0].FieldPosition.GridPosition.Y + 1));
            newPosition.Add(new Vector2i(this.Ghosts[0].FieldPosition.GridPosition.X + 1, this.Ghosts[0].FieldPosition.GridPosition.Y - 1));
            newPosition.Add(new Vector2i(this.Ghosts[0].FieldPosition.GridPosition.X - 1, this.Ghosts[0].FieldPosition.GridPosition.Y + 1));
            newPosition.Add(new Vector2i(this.Ghosts[0].FieldPosition.GridPosition.X - 1, this.Ghosts[0].FieldPosition.GridPosition.Y - 1));
            newPosition.Add(new Vector2i(this.Ghosts[0].FieldPosition.GridPosition.X - 2, this.Ghosts[0].FieldPosition.GridPosition.Y));
            newPosition.Add(new Vector2i(this.Ghosts[0].FieldPosition.GridPosition.X + 2, this.Ghosts[0].FieldPosition.GridPosition.Y));
            newPosition.Add(new Vector2i(this.Ghosts[0].FieldPosition.GridPosition.X, this.Ghosts[0].FieldPosition.GridPosition.Y + 2));
            newPosition.Add(new Vector2i(this.Ghosts[0].FieldPosition.GridPosition.X, this.Ghosts[0].FieldPosition.GridPosition.Y - 2));

            // Lings take the slots in order. A slot without a vertex is used up, and that ling
            // keeps its old FieldPosition without blocking it again.
            foreach (BasicGhost ling in lings)
            {
                Vertex<VertexData> test;
                GameManager.Pathfinding.FieldPositionToVertex(newPosition[0], out test);
                if (test == null)
                {
                    Debug.Log("trexling invalid positioN!");
                    newPosition.RemoveAt(0);
                    continue;
                }
                ling.FieldPosition = test.data;
                newPosition.RemoveAt(0);
                ling.FieldPosition.BlockedByEntity.Add(ling.ID);
            }
            // A living hunter whose field now holds the rex or a ling is pushed to a free field
            // found by a radius-3 breadth-first search, stunned for 1 and dealt 6 damage.
            foreach (Hunter hunter in this.Hunters.Where(hunter => !hunter.Profile.isDead))
            {
                if (this.Ghosts.Any(g=> (g.Profile.ghostType == GhostType.TeaRexling || g.Profile.ghostType == GhostType.TeaRex) && g.FieldPosition.GridPosition.Equals(hunter.Position.data.GridPosition)))
                {
                    FilterEdges<EdgeData, VertexData> edgeFilter = new FilterEdges<EdgeData, VertexData>(PathFindingFilter.EdgeFilterBlockAll);
                    FilterVertex<VertexData> vertexFilter = new FilterVertex<VertexData>(PathFindingFilter.VertexFilterBlockAllButIgnoreTrex);
                    List<Vertex<VertexData>> res = GameManager.Pathfinding.Graph.BreadthFirstSearch(hunter.Position, 3, edgeFilter, vertexFilter);
                    foreach (Vertex<VertexData> node in res)
                    {
                        //check for vertex occupation by tea rex ghosts
                        if (this.Ghosts.Any(g => (g.Profile.ghostType == GhostType.TeaRexling || g.Profile.ghostType == GhostType.TeaRex) && g.FieldPosition.GridPosition.Equals(node.data.GridPosition)))
                        {
                            //do not set hunter position onto an occupied vertex
                            continue;
                        }
                        // NPCActive is set, so the NPC loop waits while the hunter is moved, and
                        // the hunter's field blocking moves from the old vertex to the new one.
                        GameManager.AddState(GameManager.GameState.NPCActive);
                        hunter.Profile.forcedMovement = true;
                        hunter.Position.data.BlockedByHunter.RemoveWhere(i => i == hunter.Index);
                        hunter.Position = GameManager.Pathfinding.Graph.FindFirst(node.data.GridPosition.X + "," + node.data.GridPosition.Y);
                        hunter.Position.data.BlockedByHunter.Add(hunter.Index);
                        hunter.Profile.Stunned = 1;
                        // When TakeDamage returns false, the hunter is placed on this node, its
                        // object is moved there, and the method returns, so hunters later in the
                        // list are not checked.
                        if (!hunter.Profile.TakeDamage(6, hunter, false))
                        {
                            hunter.Position.data.BlockedByHunter.RemoveWhere(i => i == hunter.Index);
                            hunter.Position = node;
                            hunter.Gameobject.transform.position = GameManager.Pathfinding.FieldToPosition(node.data.GridPosition);
                            hunter.Position.data.BlockedByHunter.Add(hunter.Index);
                            return;
                        }
                    }
                }
            }
        }
    }
}
