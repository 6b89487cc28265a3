/*
 * Provides developer cheats that act directly on the static GameManager, both as public methods
 * (save and load slots, ectoplasma, starting a level, advancing the game phase, forcing a win or
 * loss, money) and as keyboard shortcuts polled every frame in Update. The F12 screenshot works in
 * any build, while all other shortcuts only run in the editor or a debug build. Within that block,
 * the K, F8 and F1–F4 handlers return after they run, so nothing later is checked that frame; the
 * remaining keys are independent checks and several can fire in one frame. Many shortcuts first
 * check that GameManager is in the Battle state, because they read BattleManager ghosts, the
 * current level or the selected field.
 */
using System;
using Garvetra.Helper;
using System.Collections.Generic;
using System.Linq;
using Selnotor.Ghostcontrol.Entities;
using Selnotor.Ghostcontrol.GameMechanics;
using Selnotor.Ghostcontrol.Inventory;
using Selnotor.Ghostcontrol.Management;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Selnotor.Ghostcontrol.Demo
{
    /// <summary>
    /// Holds no state of its own; every value it reads or changes lives on GameManager and its
    /// managers.
    /// </summary>
    public class Cheats : MonoBehaviour
    {
        #region Unity

        /// <summary>
        /// Only writes a log line when the component starts; the key handling in Update needs no
        /// setup.
        /// </summary>
        private void Start()
        {
            Debug.Log("Registered Script Functions");
        }

        #endregion // Unity

        #region Save & Load

        /// <summary>
        /// Passes the slot number straight to the savegame manager; any range check on the slot is
        /// up to Savegames.
        /// </summary>
        public void LoadGame(int slot)
        {
            GameManager.Savegames.Load(slot);
        }

        /// <summary>
        /// Same pass-through as LoadGame, writing to the given slot instead of reading from it.
        /// </summary>
        public void SaveGame(int slot)
        {
            GameManager.Savegames.Save(slot);
        }

        #endregion // Save & Load

        #region Ectoplasma

        /// <summary>
        /// Adds the amount to the current HQ without checking it here, so a negative amount is
        /// passed on unchanged.
        /// </summary>
        public void GetEcto(int amount)
        {
            GameManager.CurrentHQ.GainEctoplasma(amount);
        }

        #endregion // Ectoplasma

        #region Level Manipulation

        /// <summary>
        /// Takes a free ghost marker, activates it, and records it both as the team's map position
        /// and as the battle manager's last ghost marker before the battle is reset and the level
        /// is loaded.
        /// </summary>
        public void StartLevel(int id)
        {
            var marker = GameManager.GhostManager.GetFreeMarker();
            marker.SetActive(true);
            GameManager.CurrentTeamPositionOnMap = marker;
            GameManager.BattleManager.LastGhostMarker = marker;
            // The previous battle's state is cleaned up before LoadLevelByID, so the new level is
            // loaded after the reset.
            GameManager.BattleManager.CleanUp();
            GameManager.BattleManager.LoadLevelByID(id);
        }

        /// <summary>
        /// Only moves the game phase forward and resets the per-phase mission counter when it does.
        /// </summary>
        public void SetGamePhase(int phase)
        {
            // Compares the request with the integer value of the current phase; for example, with
            // the current phase at value 2, a request for 1 or 2 returns here, and a request for 3
            // reaches the switch.
            if (phase <= (int) GameManager.Phase)
            {
                return;
            }
            // Maps 1 to 5 onto the GamePhase members; any value that passes the guard but is not
            // in that range, such as 6, throws a plain Exception.
            switch (phase)
            {
                case 1:
                    GameManager.Phase = GameManager.GamePhase.One;
                    break;

                case 2:
                    GameManager.Phase = GameManager.GamePhase.Two;
                    break;

                case 3:
                    GameManager.Phase = GameManager.GamePhase.Three;
                    break;

                case 4:
                    GameManager.Phase = GameManager.GamePhase.Four;
                    break;

                case 5:
                    GameManager.Phase = GameManager.GamePhase.Five;
                    break;

                default:
                    throw new Exception();
            }
            // Reached only after a real phase change, because the early return and the throwing
            // default both skip it.
            GameManager.Statistics.MissionsWonThisPhase = 0;
        }

        #endregion // Level Manipulation

        #region Win / Loose

        /// <summary>
        /// Ends the current mission as won; inside a battle it removes every ghost, and otherwise
        /// it notifies the story state machine.
        /// </summary>
        public void DoWin()
        {
            // Ingame-Missions
            if (GameManager.ContainsState(GameManager.GameState.Battle))
            {
                // Each ghost's ID is removed from its field's blocking set and its profile object
                // is destroyed; the list itself is cleared only after the loop has finished
                // enumerating it.
                foreach (BasicGhost ghost in GameManager.BattleManager.Ghosts)
                {
                    var currentGhost = ghost;
                    currentGhost.FieldPosition.BlockedByEntity.RemoveWhere(i => i == currentGhost.ID);
                    Destroy(currentGhost.Profile.gameObject);
                }
                GameManager.BattleManager.Ghosts.Clear();
                // Asks the battle manager to evaluate the end condition now that the ghost list is
                // empty.
                GameManager.BattleManager.CheckIfLevelShouldEnd();
            } 
              // Interlevel-Missions
            else
            {
                // Outside a battle this needs a scene object tagged StoryController that has a
                // PlayMakerFSM; the mission is reported by sending the event name OnMissionDone.
                var storyControl = GameObject.FindGameObjectWithTag("StoryController").GetComponent<PlayMakerFSM>();
                storyControl.SendEvent("OnMissionDone");
            }
        }

        /// <summary>
        /// Only acts during a battle: it copies the battle manager's LevelValue into the level's
        /// InteriorDamage and then lets the battle manager evaluate the end condition.
        /// </summary>
        public void DoLose()
        {
            if (GameManager.ContainsState(GameManager.GameState.Battle))
            {
                GameManager.Level.InteriorDamage = GameManager.BattleManager.LevelValue;
                GameManager.BattleManager.CheckIfLevelShouldEnd();
            }
        }

        #endregion // Win / Loose

        #region Money        

        /// <summary>
        /// Deposits with the second argument set to true and writes a green entry to the battle
        /// log.
        /// </summary>
        public void EarnMoney(int amount)
        {
            GameManager.Finances.Deposit(amount, true);
            GameManager.BattleLog.Add("Giving " + amount + " money", Color.green);
        }

        /// <summary>
        /// Counterpart of EarnMoney; the withdrawal is logged in red.
        /// </summary>
        public void Withdraw(int amount)
        {
            GameManager.Finances.Withdraw(amount);
            GameManager.BattleLog.Add("Taking " + amount + " money", Color.red);
        }

        /// <summary>
        /// Reads the current balance from the finance manager without changing it.
        /// </summary>
        public int GetBalance()
        {
            return GameManager.Finances.Balance;
        }

        #endregion // Money

        #region Dev-Tools

        /// <summary>
        /// Polls the keyboard once per frame; every branch uses GetKeyDown, so each press triggers
        /// its action only once.
        /// </summary>
        private void Update()
        {
#region Clean
            // Frames with no new key press skip all the checks below.
            if (Input.anyKeyDown)
            {
                if (Input.GetKeyDown(KeyCode.F12))
                {
                    // The file name is built from local time as day, month, year, hour, minute,
                    // second and millisecond, separated by spaces and ending in .png, so two
                    // screenshots in the same second still get different names.
                    var now = DateTime.Now;
                    var today = now.ToString("dd MM yyyy HH mm ss fff");
                    var name = string.Format(@"{0}.png", today);

                    Application.CaptureScreenshot(name);

                    // The saved name is echoed to the battle log so the file can be found.
                    GameManager.BattleLog.Add("Screenshot " + name + " saved", Color.gray);

                }
#endregion // Clean
#region DebugMode
                // Every shortcut below this point is limited to the editor and debug builds.
                if (Application.isEditor || Debug.isDebugBuild) // Ingame DevConsole
                {
                    // Either Control key together with K toggles the console, but the return runs
                    // on any K press, so a bare K also ends this frame's checks.
                    if (Input.GetKeyDown(KeyCode.K))
                    {
                        if (Input.GetKey(KeyCode.RightControl) || Input.GetKey(KeyCode.LeftControl))
                        {
                            GameManager.GuiReference.Console.Toggle();
                        }
                        return;
                    }
#endregion // DebugMode
#region Important
                    // Game time is moved forward by six hours first, and then the call manager is
                    // told to adapt to the new time.
                    if (Input.GetKeyDown(KeyCode.F8))
                    {
                        GameManager.GameTimeSimulator.MoveByHours(6);
                        GameManager.CallManager.AdaptToTimeChange();
                        return;
                    }
#endregion // Important
#region Levels
                    // Picks a random level from IDs 1 to 41, leaving out 13 to 17 and 37, which
                    // gives 35 candidates; the list is shuffled and its first entry is started.
                    if (Input.GetKeyDown(KeyCode.F1))
                    {
                        var list = new List<int>();
                        for (int i = 1; i <= 41; i++)
                        {
                            if (i > 12 && i < 18)
                            {
                                continue;
                            }
                            if (i == 37)
                            {
                                continue;
                            }

                            list.Add(i);
                        }
                        list.Shuffle();
                        StartLevel(list[0]);
                        return;
                    }
                    if (Input.GetKeyDown(KeyCode.F2))
                    {
                        // F2, F3 and F4 start levels 13, 16 and 17 directly, all of which are
                        // excluded from the F1 random pool.
                        StartLevel(13);
                        return;
                    }
                    if (Input.GetKeyDown(KeyCode.F3))
                    {
                        StartLevel(16);
                        return;
                    }
                    if (Input.GetKeyDown(KeyCode.F4))
                    {
                        StartLevel(17);
                        return;
                    }
#endregion // Levels
#region Gamemode
                    // WIN LEVEL
                    if (Input.GetKeyDown(KeyCode.W) && GameManager.ContainsState(GameManager.GameState.Battle))
                    {
                        // The key only works in a battle, so DoWin always takes its ghost-removing
                        // path here.
                        GameManager.BattleLog.Add("CHEAT: level gewonnen", Color.red);
                        DoWin();
                    }

                    // ECTOPLASMA
                    if (Input.GetKeyDown(KeyCode.L))
                    {
                        // Gives 10 ectoplasma in any game state, the same as GetEcto(10).
                        GameManager.CurrentHQ.GainEctoplasma(10);
                    }

                    // INSTANT SIGHTING
                    if (Input.GetKeyDown(KeyCode.Y) && GameManager.ContainsState(GameManager.GameState.Battle))
                    {
                        // An empty room list is only logged; the loop below then does nothing.
                        if (GameManager.Level.GetRooms().Length <= 0)
                        {
                            Debug.Log("PROBLEM");
                        }
                        GameManager.BattleLog.Add("CHEAT: Sighting deaktiviert", Color.red);
                        // Makes every room visible, sets the battle manager's cheatSightings flag,
                        // and marks every ghost as sighted with its renderer enabled; the ghost
                        // loop runs again for each room but leaves the same result.
                        for (int i = 0; i < GameManager.Level.GetRooms().Length; i++)
                        {
                            RoomEntity room = GameManager.Level.GetRooms()[i];
                            room.Data.IsVisible = true;
                            GameManager.BattleManager.cheatSightings = true;
                            foreach (BasicGhost ghost in GameManager.BattleManager.Ghosts) {
                                ghost.Profile.IsSighted = true;
                                ghost.GameObject.renderer.enabled = true;
                            }
                        }
                    }
                    
                    // INFO (RoomName, LevelID, LevelSetting, Position)
                    if (Input.GetKeyDown(KeyCode.O) && GameManager.ContainsState(GameManager.GameState.Battle)) {
                        RoomEntity testRoom;
                        // Looks up the room that contains the selected field and throws if there
                        // is none, so O needs a field inside a room.
                        if (!GameManager.Level.GetRoom(GameManager.FieldSelector.selectedField, out testRoom)) {
                            throw new Exception("Raum nicht gefunden (cheat!)");
                        }

                        // Writes the room name, level ID, level setting and selected field to the
                        // battle log in yellow.
                        GameManager.BattleLog.Add("Information: ", Color.yellow);
                        GameManager.BattleLog.Add("RoomName: " + testRoom.Data.Name, Color.yellow);
                        GameManager.BattleLog.Add("LevelID: " + GameManager.Level.LevelID, Color.yellow);
                        GameManager.BattleLog.Add("LevelSetting: " + GameManager.Level.LevelSetting, Color.yellow);
                        GameManager.BattleLog.Add("Current position: " + GameManager.FieldSelector.selectedField, Color.yellow);
                    }
#endregion // Gamemode
#region Battle
                    // MONEY
                    if (Input.GetKeyDown(KeyCode.A))
                    {
                        // Deposits a fixed 4000 in any state, with the same flag and log colour as
                        // EarnMoney.
                        GameManager.Finances.Deposit(4000, true);
                        GameManager.BattleLog.Add("Cheat: Giving " + 4000 + " money", Color.green);
                    }

                    // EXP
                    if (Input.GetKeyDown(KeyCode.Z))
                    {
                        // Adds 50 EP to each of five profile values of the current hunter; Sanity
                        // is not among them, and the state is not checked, so a current hunter
                        // must exist.
                        GameManager.BattleManager.CurrentHunter.Profile.GainEP(HunterProfile.ProfileValue.Aim, 50);
                        GameManager.BattleManager.CurrentHunter.Profile.GainEP(HunterProfile.ProfileValue.Constitution, 50);
                        GameManager.BattleManager.CurrentHunter.Profile.GainEP(HunterProfile.ProfileValue.Intelligence, 50);
                        GameManager.BattleManager.CurrentHunter.Profile.GainEP(HunterProfile.ProfileValue.Moral, 50);
                        GameManager.BattleManager.CurrentHunter.Profile.GainEP(HunterProfile.ProfileValue.Strength, 50);
                    }

                    // Debug Shoutouts
                    if (Input.GetKeyDown(KeyCode.Keypad1))
                    {
                        // Keypad keys 1 to 8 each play one shoutout from their own group of types,
                        // spoken by a randomly chosen hunter with that hunter's gender.
                        var shoutoutTypes = new List<ShoutoutType>();

                        // The integer Random.Range excludes its upper bound, so the index runs
                        // from 0 to Count - 1; at least one hunter is needed for the lookup below.
                        var hunterIndex = Random.Range(0, GameManager.BattleManager.Hunters.Count);
                        shoutoutTypes.Add(ShoutoutType.Discovered);
                        shoutoutTypes.Add(ShoutoutType.Discovered_Ghost);
                        // Shuffling and then taking the first element picks one type at random
                        // from the group.
                        shoutoutTypes.Shuffle();
                        GameManager.BattleManager.Hunters[hunterIndex].hunter.Shoutout(
                                GameManager.BattleManager.Hunters[hunterIndex].Profile.Gender, shoutoutTypes[0], true);
                    }
                    // Keypad2 uses the same pattern with the four trap and capture types.
                    if (Input.GetKeyDown(KeyCode.Keypad2))
                    {
                        var shoutoutTypes = new List<ShoutoutType>();

                        var hunterIndex = Random.Range(0, GameManager.BattleManager.Hunters.Count);
                        shoutoutTypes.Add(ShoutoutType.Falle_ausgeloest);
                        shoutoutTypes.Add(ShoutoutType.Falle_platziert);
                        shoutoutTypes.Add(ShoutoutType.Falle_verfehlt);
                        shoutoutTypes.Add(ShoutoutType.Geist_gefangen);
                        shoutoutTypes.Shuffle();
                        GameManager.BattleManager.Hunters[hunterIndex].hunter.Shoutout(
                            GameManager.BattleManager.Hunters[hunterIndex].Profile.Gender, shoutoutTypes[0], true);
                    }
                    // Keypad3 uses the same pattern with four location and setting types.
                    if (Input.GetKeyDown(KeyCode.Keypad3))
                    {
                        var shoutoutTypes = new List<ShoutoutType>();

                        var hunterIndex = Random.Range(0, GameManager.BattleManager.Hunters.Count);
                        shoutoutTypes.Add(ShoutoutType.Friedhof);
                        shoutoutTypes.Add(ShoutoutType.Halloween);
                        shoutoutTypes.Add(ShoutoutType.Kinderzimmer);
                        shoutoutTypes.Add(ShoutoutType.Nacht);
                        shoutoutTypes.Shuffle();
                        GameManager.BattleManager.Hunters[hunterIndex].hunter.Shoutout(
                            GameManager.BattleManager.Hunters[hunterIndex].Profile.Gender, shoutoutTypes[0], true);
                    }
                    if (Input.GetKeyDown(KeyCode.Keypad4))
                    {
                        var shoutoutTypes = new List<ShoutoutType>();

                        var hunterIndex = Random.Range(0, GameManager.BattleManager.Hunters.Count);
                        shoutoutTypes.Add(ShoutoutType.Geist_geht_ausser_Sicht);
                        shoutoutTypes.Add(ShoutoutType.Getroffen);
                        shoutoutTypes.Shuffle();
                        GameManager.BattleManager.Hunters[hunterIndex].hunter.Shoutout(
                            GameManager.BattleManager.Hunters[hunterIndex].Profile.Gender, shoutoutTypes[0], true);
                    }
                    // Keypad5 groups the damage and sanity types.
                    if (Input.GetKeyDown(KeyCode.Keypad5))
                    {
                        var shoutoutTypes = new List<ShoutoutType>();

                        var hunterIndex = Random.Range(0, GameManager.BattleManager.Hunters.Count);
                        shoutoutTypes.Add(ShoutoutType.High_Damage);
                        shoutoutTypes.Add(ShoutoutType.Hit_Sanity_above70);
                        shoutoutTypes.Add(ShoutoutType.Hit_Sanity_below70);
                        shoutoutTypes.Add(ShoutoutType.Low_Sanity);
                        shoutoutTypes.Shuffle();
                        GameManager.BattleManager.Hunters[hunterIndex].hunter.Shoutout(
                            GameManager.BattleManager.Hunters[hunterIndex].Profile.Gender, shoutoutTypes[0], true);
                    }
                    if (Input.GetKeyDown(KeyCode.Keypad6))
                    {
                        var shoutoutTypes = new List<ShoutoutType>();

                        var hunterIndex = Random.Range(0, GameManager.BattleManager.Hunters.Count);
                        shoutoutTypes.Add(ShoutoutType.Job_Done);
                        shoutoutTypes.Add(ShoutoutType.Schuss_verfehlt);
                        shoutoutTypes.Add(ShoutoutType.Sensor);
                        shoutoutTypes.Add(ShoutoutType.Shooting);
                        shoutoutTypes.Shuffle();
                        GameManager.BattleManager.Hunters[hunterIndex].hunter.Shoutout(
                            GameManager.BattleManager.Hunters[hunterIndex].Profile.Gender, shoutoutTypes[0], true);
                    }
                    // Keypad7 draws from the seven ghost-kind types, the largest group.
                    if (Input.GetKeyDown(KeyCode.Keypad7))
                    {
                        var shoutoutTypes = new List<ShoutoutType>();

                        var hunterIndex = Random.Range(0, GameManager.BattleManager.Hunters.Count);
                        shoutoutTypes.Add(ShoutoutType.Lich_Ghoul);
                        shoutoutTypes.Add(ShoutoutType.Lich_Ghoul_Fluent_App);
                        shoutoutTypes.Add(ShoutoutType.Pest_Pestling);
                        shoutoutTypes.Add(ShoutoutType.Pest_Slimeball);
                        shoutoutTypes.Add(ShoutoutType.Poltergeist);
                        shoutoutTypes.Add(ShoutoutType.Slimeball);
                        shoutoutTypes.Add(ShoutoutType.Swarm_Swarmling);

                        shoutoutTypes.Shuffle();
                        GameManager.BattleManager.Hunters[hunterIndex].hunter.Shoutout(
                            GameManager.BattleManager.Hunters[hunterIndex].Profile.Gender, shoutoutTypes[0], true);
                    }
                    // ShoutoutType.Random is only one of the three candidates here and is passed
                    // on like the other types.
                    if (Input.GetKeyDown(KeyCode.Keypad8))
                    {
                        var shoutoutTypes = new List<ShoutoutType>();

                        var hunterIndex = Random.Range(0, GameManager.BattleManager.Hunters.Count);
                        shoutoutTypes.Add(ShoutoutType.Random);
                        shoutoutTypes.Add(ShoutoutType.Schaden_am_Haus);
                        shoutoutTypes.Add(ShoutoutType.Viele_Geister);
                        shoutoutTypes.Shuffle();
                        GameManager.BattleManager.Hunters[hunterIndex].hunter.Shoutout(
                            GameManager.BattleManager.Hunters[hunterIndex].Profile.Gender, shoutoutTypes[0], true);
                    }

                    // INVENTORY-FULL
                    if (Input.GetKeyDown(KeyCode.S))
                    {
                        // Gives the current hunter a random portrait, sets all six stats and their
                        // maximums to 75, and adds up to five items.
                        var hunter = GameManager.BattleManager.CurrentHunter;

                        var randomIndices = new List<int>
                        {
                            96,
                            11,
                            12,
                            91,
                            3
                        };
                        // Shuffling the list and taking its first entry picks one of the five
                        // listed portrait indices.
                        randomIndices.Shuffle();

                        hunter.Profile.PortraitIndex = randomIndices[0];

                        // Sanity is included here, unlike in the Z shortcut, and each maximum is
                        // assigned before the matching current value.
                        hunter.Profile.Constitution.Max = 75;
                        hunter.Profile.Intelligence.Max = 75;
                        hunter.Profile.Strength.Max = 75;
                        hunter.Profile.Sanity.Max = 75;
                        hunter.Profile.Moral.Max = 75;
                        hunter.Profile.Aim.Max = 75;

                        hunter.Profile.CurrentConstitution = 75;
                        hunter.Profile.CurrentIntelligence = 75;
                        hunter.Profile.CurrentSanity = 75;
                        hunter.Profile.CurrentMoral = 75;
                        hunter.Profile.CurrentStrength = 75;
                        hunter.Profile.CurrentAim = 75;

                        // Each item goes into the first empty slot, and the free-slot check comes
                        // first, so once the inventory is full the remaining items are skipped;
                        // each lookup takes the first item with the given ID from its list, so
                        // such an item must exist.
                        int index = 0;
                        if (hunter.Profile.hasFreeInventorySlots())
                        {
                            index = hunter.Profile.Inventory.GetFirstEmptySlotID(); // first empty slot id
                            GameManager.BattleManager.CurrentHunter.Profile.Inventory.Contents.Add(index, GameManager.Items.Weapons.Where(p => p.ID == 30).ToList()[0]);
                        }
                        if (hunter.Profile.hasFreeInventorySlots())
                        {
                            index = hunter.Profile.Inventory.GetFirstEmptySlotID(); // first empty slot id
                            GameManager.BattleManager.CurrentHunter.Profile.Inventory.Contents.Add(index, GameManager.Items.Traps.Where(p => p.ID == 14).ToList()[0]);
                        }
                        if (hunter.Profile.hasFreeInventorySlots())
                        {
                            index = hunter.Profile.Inventory.GetFirstEmptySlotID(); // first empty slot id
                            GameManager.BattleManager.CurrentHunter.Profile.Inventory.Contents.Add(index, GameManager.Items.Traps.Where(p => p.ID == 15).ToList()[0]);
                        }
                        if (hunter.Profile.hasFreeInventorySlots())
                        {
                            index = hunter.Profile.Inventory.GetFirstEmptySlotID(); // first empty slot id
                            GameManager.BattleManager.CurrentHunter.Profile.Inventory.Contents.Add(index, GameManager.Items.Sensors.Where(p => p.ID == 10).ToList()[0]);
                        }
                        if (hunter.Profile.hasFreeInventorySlots())
                        {
                            index = hunter.Profile.Inventory.GetFirstEmptySlotID(); // first empty slot id
                            GameManager.BattleManager.CurrentHunter.Profile.Inventory.Contents.Add(index, GameManager.Items.Sensors.Where(p => p.ID == 9).ToList()[0]);
                        }
                    }

                    // DAMAGE SELF
                    if (Input.GetKeyDown(KeyCode.D) && GameManager.ContainsState(GameManager.GameState.Battle))
                    {
                        // Logs the cheat and then deals 22 damage to the current hunter, passing
                        // that hunter as the second argument and false as the third; this only
                        // works in a battle.
                        GameManager.BattleLog.Add("CHEAT: damage current hunter(without panic-test)", Color.red);

                        GameManager.BattleManager.CurrentHunter.Profile.TakeDamage(22, GameManager.BattleManager.CurrentHunter, false);
                    }
#endregion // Battle
#region Interlevel
                    // NITRO
                    if (Input.GetKeyDown(KeyCode.G)) {
                        // Sets the car's NitroZeit to 5 and then restarts the city pathfinding
                        // tween with the current game speed.
                        GameManager.CurrentCar.NitroZeit = 5.0f;
                        GameManager.CityPathfinding.RestartTween(GameManager.GameTime.Speed);
                    }

                    if (Input.GetKeyDown(KeyCode.H)) {
                    }

                    // TEST LICHWARTEN
                    if (Input.GetKeyDown(KeyCode.J)) {	
                        // Shows the text -2 in red at the current hunter's position through the
                        // scrolling combat text.
                        GameManager.ScrollingCombatText.HUDTextTransformed((string.Format("{0}", "-2")), GameManager.BattleManager.CurrentHunter.Gameobject.transform.position, Color.red, "hunter", 1);
                    }
#endregion // Interlevel
#region Ghosts
                    // Spuke spawnen
                    if (Input.GetKeyDown(KeyCode.E) &&
                        GameManager.ContainsState(GameManager.GameState.Battle))
                    {
                        // Spawns a Pest ghost on the selected field, passing false as the third
                        // argument.
                        GameManager.BattleManager.SpawnGhost(
                            new Vector2i(GameManager.FieldSelector.selectedField.X, GameManager.FieldSelector.selectedField.Y), GhostType.Pest, false);
                        // Sightings are checked again for every hunter, so the new ghost's
                        // visibility is evaluated in the same frame.
                        GameManager.BattleManager.CheckSightingsForAllHunters();
                    }

                    // Spuken
                    if (Input.GetKeyDown(KeyCode.R) &&
                        GameManager.ContainsState(GameManager.GameState.Battle))
                    {
                        // Same as E, but spawns a Pestling, followed by the same sighting check.
                        GameManager.BattleManager.SpawnGhost(
                            new Vector2i(GameManager.FieldSelector.selectedField.X, GameManager.FieldSelector.selectedField.Y), GhostType.Pestling, false);
                        GameManager.BattleManager.CheckSightingsForAllHunters();
                    }
#endregion // Ghosts
                }
            }
        }

#endregion // Dev-Tools
    }
}
