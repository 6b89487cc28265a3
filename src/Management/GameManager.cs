/*
 * Keeps the game's shared state in static fields on one class: database handles, subsystem
 * objects, inventories, the current city, headquarters, car and game phase, and a set of active
 * game-state flags. The static constructor runs Init, which reads settings and localization from
 * the game database and creates the subsystems. LateInit must run afterwards, once scene objects
 * such as the marker manager, GUI references and game time have been assigned, because it builds
 * the parts that depend on them. The setters for city, phase and headquarters raise their events
 * and update the condition strings, the story controller or the HQ scene objects. ResetGame puts
 * everything back to a new-game state, and helpers collect hunters from the roster and car seats.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Selnotor.Ghostcontrol.GameMechanics;
using Selnotor.Ghostcontrol.Inventory;
using Selnotor.Ghostcontrol.Management;
using Garvetra.Core;
using Garvetra.Helper;
using SimpleSQL;
using UnityEngine;
using Selnotor.Ghostcontrol.Interface;
using Selnotor.Ghostcontrol.Entities;

namespace Selnotor.Ghostcontrol.Management {
	public static class GameManager {
		#region fields

		/// <summary>
		/// Cached database handles, filled on first access by GameDb and SavegameDB; null means
		/// they have not been looked up yet.
		/// </summary>
		static SimpleSQLManager gamedbInstance = null;
		static SimpleSQLManager savegameInstance = null;
		/// <summary>
		/// Each event starts as an empty lambda, so it can be invoked without a null check even
		/// when nothing has subscribed.
		/// </summary>
		public static NotifyEvent OnGameStateChanged = () => { };
		public static NotifyEvent OnGamePhaseChanged = () => { };
		public static NotifyEvent OnHeadquarterChanged = () => { };
		public static OnCityChangedEvent OnCityChanged = (a) => { };

		public static AudioSource AudioSource;
		public static Settings Settings;
		public static GuiReferenceCollector GuiReference;
		public static SceneManager SceneManager;
		public static Finances Finances;
		public static Garvetra.Core.Localization Localization;
		public static Garvetra.Core.Localization CitySpecifics;
		public static GameTimeSimulator GameTimeSimulator;
		public static GameTime GameTime;
		public static LevelPathfinding Pathfinding;
		public static Level Level;
		public static BattleManager BattleManager;
		public static HQBackgroundActivityManager HQBackgroundActivityManager;
		public static Selection Selection;
		public static SoundManager SoundManager;
		public static PrefabManager PrefabManager;
		public static MarkerManager MarkerManager;
		public static Interface.Smartphone Smartphone;
		public static TintColors TintColors;
		public static CityPathfinding CityPathfinding;
		public static CursorManager CursorManager;
		public static Newspaper Newspaper;
		public static LineOfSight LineOfSight;
		public static CallManager CallManager;
		public static ScriptConsole Console;
		public static Statistics Statistics;
		public static TeamMarket TeamMarket;
		public static SCT ScrollingCombatText;
		/// <summary>
		/// Condition strings such as PHASE2 and GAMEPHASE2_ACTIVE, maintained by the Phase setter
		/// and created in Init.
		/// </summary>
		public static List<string> Conditions;


		#endregion
		
        #region dbs
        /// <summary>
        /// Looks up the object tagged GameDB once and keeps its SimpleSQLManager. Init reads
        /// Settings and Localization through this, so that tagged object must already exist when
        /// the static constructor runs.
        /// </summary>
        public static SimpleSQLManager GameDb {
            get {
				if (gamedbInstance == null) {
					gamedbInstance = GameObject.FindGameObjectWithTag("GameDB").GetComponent<SimpleSQLManager>();
				}
                return gamedbInstance;
            }
        }
        /// <summary>
        /// Same lazy lookup as GameDb, but for the object tagged SavegameDB.
        /// </summary>
        public static SimpleSQLManager SavegameDB {
            get {
				if (savegameInstance == null) {
					savegameInstance = GameObject.FindGameObjectWithTag("SavegameDB").GetComponent<SimpleSQLManager>();
				}
                return savegameInstance;
            }
        }
        #endregion

        #region state
		public enum City {
			/// <summary>
			/// The values are powers of two, but only one city is stored at a time.
			/// </summary>
			London = 1, Cologne = 2, SanFrancisco = 4
		}
		public delegate void OnCityChangedEvent(City city);
		private static City _currentCity;

		/// <summary>
		/// The setter first replaces the story controller and then raises OnCityChanged, so
		/// handlers already see the new controller. Assigning the same city again still recreates
		/// the controller and raises the event.
		/// </summary>
		public static City CurrentCity {
			get {
				return _currentCity;
			}
			set {
				_currentCity = value;
				InstantiateStoryController(value);
				OnCityChanged(value);
			}
		}

		#region game phase
		private static Car _currentCar;

		/// <summary>
		/// The setter copies the car's slot and seat counts into CarInventory and CarSeats, so both
		/// inventories must exist before a car is assigned. ResetGame and ResetCarAndHQ write
		/// _currentCar directly and skip this resizing.
		/// </summary>
		public static Car CurrentCar {
			get { return _currentCar; }
			set {
				_currentCar = value;
				CarInventory.Slots = value.Stats.Slots;
				CarSeats.Slots = value.Stats.Seats;
			}
		}
		public static Inventory.Inventory CarInventory;
		public static Inventory.Inventory HQInventory;
		public static Inventory.Inventory Roster;
		public static Inventory.Inventory Market;
		public static Inventory.Inventory CarSeats;
		public enum GamePhase : int {
			One=1, Two=2, Three=3, Four=4, Five=5
		}
		public static GamePhase _phase;
		/// <summary>
		/// The phase only moves forward. Re-setting the same phase still rebuilds the conditions
		/// and raises OnGamePhaseChanged. For example, going from One to Three removes
		/// GAMEPHASE1_ACTIVE and adds PHASE1 to PHASE3 plus GAMEPHASE3_ACTIVE. The PHASEn markers
		/// build up over time, while only the current GAMEPHASEn_ACTIVE marker stays.
		/// </summary>
		public static GamePhase Phase {
			get {
				return _phase;
			}
			set {
				// _phase starts at the enum default of 0, so the first assignment in Init accepts
				// any defined phase.
				if (value < Phase)
					return;
				// The counter is reset only when the phase actually changes, not when the same
				// phase is set again.
				if (value != _phase)
					Statistics.MissionsWonThisPhase = 0; // reset counter for missions won in the current phase
				// The car store tutorial is flagged only on the step from One to Two, only in a
				// started game, and only if that tutorial has not begun (state 0).
				if (Phase == GamePhase.One && value == GamePhase.Two && ContainsState(GameState.GameStarted) && Statistics.TutorialCarstoreState == 0)
					Statistics.TutorialCarstoreState = 1;
				_phase = value;
				RemoveActivePhaseConditions();
				switch (_phase) {
					case GamePhase.One:
						Conditions.TryAdd ("PHASE1");
						Conditions.TryAdd ("GAMEPHASE1_ACTIVE");
						break;
					case GamePhase.Two:
						Conditions.TryAdd ("PHASE1");
						Conditions.TryAdd ("PHASE2");
						Conditions.TryAdd ("GAMEPHASE2_ACTIVE");
						break;
					case GamePhase.Three:
						Conditions.TryAdd ("PHASE1");
						Conditions.TryAdd ("PHASE2");
						Conditions.TryAdd ("PHASE3");
						Conditions.TryAdd ("GAMEPHASE3_ACTIVE");
						break;
					case GamePhase.Four:
						Conditions.TryAdd ("PHASE1");
						Conditions.TryAdd ("PHASE2");
						Conditions.TryAdd ("PHASE3");
						Conditions.TryAdd ("PHASE4");
						Conditions.TryAdd ("GAMEPHASE4_ACTIVE");
						break;
					case GamePhase.Five:
						Conditions.TryAdd ("PHASE1");
						Conditions.TryAdd ("PHASE2");
						Conditions.TryAdd ("PHASE3");
						Conditions.TryAdd ("PHASE4");
						Conditions.TryAdd ("PHASE5");
						Conditions.TryAdd ("GAMEPHASE5_ACTIVE");
						break;
					// This is reached for values cast from outside 1 to 5. By this point _phase
					// has already been stored and the active markers have been removed.
					default:
						throw new ArgumentOutOfRangeException ();
				}
				OnGamePhaseChanged ();
			}
		}

		/// <summary>
		/// Removes only the ACTIVE markers. The cumulative PHASEn markers stay, which is why
		/// ResetGame removes PHASE2 to PHASE5 itself.
		/// </summary>
		private static void RemoveActivePhaseConditions() {
			Conditions.TryRemove ("GAMEPHASE1_ACTIVE");
			Conditions.TryRemove ("GAMEPHASE2_ACTIVE");
			Conditions.TryRemove ("GAMEPHASE3_ACTIVE");
			Conditions.TryRemove ("GAMEPHASE4_ACTIVE");
			Conditions.TryRemove ("GAMEPHASE5_ACTIVE");
		}
		#endregion

		/// <summary>
		/// Each flag is stored as a separate set entry, not combined as bits. AddState and
		/// RemoveState change it and raise OnGameStateChanged only when something actually changes.
		/// </summary>
		private static HashSet<GameState> _state;
		public enum GameState {
			HunterSelected = 1,
			Waiting = 2,
			StoreOpened = 4,
			Battle = 8,
			NPCTurn = 16,
			NPCActive = 32,
			PhoneCall = 64,
			Driving = 128,
			ShowSellPrices = 256,
			ShopOpened = 512,
			BlockOtherMenues = 1024,
			GameStarted = 2048,
		}
		#endregion

		public static MusicLoop MusicLoop;
		public static Selnotor.Ghostcontrol.Interface.ToggleSmartphone ToggleSmartphone;
		public static GameObject FloorHighlighter;
		public static GhostManager GhostManager;
		public static List<Door> Doors = new List<Door>();
		private static GameObject _currentTeamPositionOnMap;

		public static GameObject CurrentTeamPositionOnMap {
			get { return _currentTeamPositionOnMap; }
			set {
				_currentTeamPositionOnMap = value;
			}
		}
		public static MakeWallsInvisible WallToggler;
		public static FieldSelector FieldSelector;
		public static Cars Cars;
		public static Items Items;

		public static List<Headquarter> HQs;
		public static Savegames Savegames;
		public static int StoryState = 0;
		public static bool TutorialWaitingForClick = false;
		private static int _currentHQID = 0;

		/// <summary>
		/// The event is raised only while the game is playing, so access in edit mode does not
		/// touch scene objects.
		/// </summary>
		public static int CurrentHQID {
			get { return _currentHQID; }
			set {
				_currentHQID = value;
				if (Application.isPlaying)
					OnHeadquarterChanged();
			}
		}

		/// <summary>
		/// Indexes HQs directly, so CurrentHQID must be a valid index into the list from
		/// Headquarter.LoadAll.
		/// </summary>
		public static Headquarter CurrentHQ {
			get { return HQs[CurrentHQID]; }
		}
		public static BattleLog BattleLog;
		public static Achievements Achievements;
		public static AchievementController AchievementController;
		/// <summary>
		/// Default Resources for the ScriptConsole:
		/// </summary>
		public static Dictionary<string, IGettable> DefaultResources;

		public static RangePrecisionTable RangePrecision;
		public static GhostStats GhostRarity;
		public static PlayMakerFSM StoryController;
		public static Objectives Objectives;
		#region init
		/// <summary>
		/// Runs Init once, on the first use of any GameManager member.
		/// </summary>
		static GameManager() {
			UnityEngine.Debug.Log("GameManager initializing");
			Init();
		}
		/// <summary>
		/// Order matters here. Settings must exist before the city is read from it, and Conditions
		/// and Statistics before Phase is assigned. The city's story controller is skipped here
		/// unless the game is playing and PrefabManager is already assigned.
		/// </summary>
		public static void Init() {
			Application.runInBackground = false;
            Settings = new Settings(GameDb, "Settings");
            Savegames = new Savegames();
            Conditions = new List<string>();
            Statistics = new Statistics();
            GameTimeSimulator = new GameTimeSimulator();
            // StartingCity must hold an enum name such as London; any other text makes Enum.Parse
            // throw.
            CurrentCity = (City) Enum.Parse (typeof(City), Settings.GetString ("StartingCity"));
            Localization = new Garvetra.Core.Localization(GameDb, "Localization");
            // A saved language takes precedence, and the shoutout language falls back to it. With
            // no saved choice, the system language selects German or French, and every other
            // language gets English.
            if (Savegames.ContainsGlobalSingleton ("Language")) {
				Localization.CurrentLanguage = Savegames.GetGlobalSingleton<string>("Language");
				if(Savegames.ContainsGlobalSingleton("ShoutoutLanguage"))
					Localization.CurrentShoutoutLanguage = Savegames.GetGlobalSingleton<string> ("ShoutoutLanguage");
				else
					Localization.CurrentShoutoutLanguage = Localization.CurrentLanguage;
			}else {
				string lang = Application.systemLanguage.ToString ();
				switch (lang) {
					case "German":
						Localization.CurrentLanguage = "deu";
						Localization.CurrentShoutoutLanguage = "deu";
						break;
					case "French":
						Localization.CurrentLanguage = "fra";
						Localization.CurrentShoutoutLanguage = "fra";
						break;
					default:
						Localization.CurrentLanguage = "eng";
						Localization.CurrentShoutoutLanguage = "eng";
						break;
				}
			}
			
            Console = new ScriptConsole();
            AchievementController = new AchievementController();
            CitySpecifics = new Garvetra.Core.Localization(GameDb, "CitySpecifics");
            // CitySpecifics uses the city name as its language, so its texts are looked up per
            // city.
            CitySpecifics.CurrentLanguage = CurrentCity.ToString();

            // The short keys l, s and c are how the script console refers to these resources.
            DefaultResources = new Dictionary<string, IGettable>  { { "l", Localization }, { "s", Settings}, { "c", CitySpecifics} };
            HQs = Headquarter.LoadAll();
            // This raises OnHeadquarterChanged while playing, but HeadquarterChanged is subscribed
            // only further down, so it does not run here.
            CurrentHQID = 0;
            _state = new HashSet<GameState>();
            Finances = new Finances();
            Pathfinding = new LevelPathfinding();
            BattleManager = new BattleManager();
            HQBackgroundActivityManager = new HQBackgroundActivityManager();
            Selection = new Selection();
            LineOfSight = new LineOfSight();
            CallManager = new CallManager();
            BattleLog = new BattleLog();
            // Defaults to phase 1 when the setting is missing.
            Phase = (GamePhase) Settings.GetInteger ("DefaultGamePhase", 1);

			Cars = new Selnotor.Ghostcontrol.GameMechanics.Cars();
			Cars.LoadAllFromdDB();
            Items = new Selnotor.Ghostcontrol.Inventory.Items();
            Items.Init();
			CarInventory = new Selnotor.Ghostcontrol.Inventory.Inventory(Selnotor.Ghostcontrol.Inventory.Inventory.InventoryType.Car);
            // HQ storage uses the first headquarters' slot count. Roster and Market get six slots
            // each, and CarSeats is sized when a car is assigned.
            HQInventory = new Selnotor.Ghostcontrol.Inventory.Inventory(Selnotor.Ghostcontrol.Inventory.Inventory.InventoryType.Default) { Slots = CurrentHQ.StorageSlots };
            Roster = new Selnotor.Ghostcontrol.Inventory.Inventory(Selnotor.Ghostcontrol.Inventory.Inventory.InventoryType.Personnel) { Slots = 6 };
            Market = new Selnotor.Ghostcontrol.Inventory.Inventory(Selnotor.Ghostcontrol.Inventory.Inventory.InventoryType.Personnel) { Slots = 6 };
            CarSeats = new Selnotor.Ghostcontrol.Inventory.Inventory(Selnotor.Ghostcontrol.Inventory.Inventory.InventoryType.Personnel);
			RangePrecision = new RangePrecisionTable();
			GhostRarity = new GhostStats();
			// HeadquarterChanged is subscribed here and then called once directly, so the storage
			// sets match the current upgrade counts.
			OnHeadquarterChanged += HeadquarterChanged;
			GameTimeSimulator.OnNextHour += OnNextHour;
			HeadquarterChanged();
        }
		public static void OnNextHour() {
			// Maps the hour to a clock sprite from 1 to 12. For example, hour 13 gives 13 % 12 + 1
			// = 2, and hour 0 gives 1.
			GuiReference.BigBen.SetSprite ("BigBen-Clock-" + (GameTimeSimulator.getHour () % 12 + 1));
		}
		/// <summary>
		/// Does nothing when not playing or when no object is tagged HQ. The active set's index
		/// equals the number of upgrades bought, so index 0 is the base set, and each count must
		/// stay within its array.
		/// </summary>
		private static void HeadquarterChanged() {
			if (!Application.isPlaying)
				return;
			GameObject hqObject = GameObject.FindGameObjectWithTag("HQ");
			if (hqObject == null)
				return;
			var HQ = hqObject.GetComponent<HeadquarterReference>();
			HQ.DisableAll();
			HQ.GhostStorageSets[CurrentHQ.GhostUpgradesBought].SetActive(true);
			HQ.StorageSets[CurrentHQ.StorageUpgradesBought].SetActive(true);
		}

		/// <summary>
		/// Needs MarkerManager, GuiReference and GameTime to be assigned from the scene first. The
		/// team marker starts at the current HQ's map position. Setting Phase to One here only
		/// takes effect if the phase is still One, because the setter ignores lower values.
		/// </summary>
		public static void LateInit() {
			TeamMarket = new TeamMarket();
            ScrollingCombatText = new SCT();
            CurrentTeamPositionOnMap = MarkerManager.GetMarker().HQs[CurrentHQID];
			CityPathfinding = new CityPathfinding ();
			CityPathfinding.Build ();
			WallToggler = GuiReference.WallToggleButton.GetComponent<MakeWallsInvisible>();
			Newspaper = new Newspaper();
			Phase = GamePhase.One;
			GameTime.Speed = GameTime.SimulationSpeed.Pause;
			GuiReference.Battlelog.Hide();
			GuiReference.SplashScreen.checkState ();
		}
		#endregion
		#region state accesors
        public static bool ContainsState(GameState state) {
            return _state.Contains(state);
        }

        /// <summary>
        /// A flag that is already present is ignored without raising the event.
        /// </summary>
        public static void AddState(GameState state) {
            if (_state.Contains(state)) {
                return;
            }
            _state.Add(state);
            OnGameStateChanged();
        }

        public static void RemoveState(GameState state) {
            if (_state.Contains(state)) {
                _state.Remove(state);
                OnGameStateChanged();
            }
        }

		/// <summary>
		/// Waits until the end of the current frame before removing the state, so code running
		/// later in the same frame still sees it. Coroutiner provides a coroutine host, since a
		/// static class cannot start coroutines itself.
		/// </summary>
		public static void RemoveStateDelayed(GameState state) {
			Coroutiner.StartCoroutine (removeStateDelayed (state));
		}

		internal static IEnumerator removeStateDelayed(GameState state) {
			yield return new WaitForEndOfFrame();
			RemoveState(state);
		}
		#endregion

		public static void Debug(string text) {
			UnityEngine.Debug.Log(text);
		}

		public static void PlayGUIClick() {
			AudioSource.PlayClipAtPoint(SoundManager.GUIClick, Camera.main.transform.position, SoundManager.SoundEffectVolume);
		}

        /// <summary>
        /// Hides the game UI, loads the credits scene and clears story, battle, finance, inventory
        /// and call state. Several fields are written directly rather than through setters, so
        /// their events and side effects are skipped on purpose.
        /// </summary>
        public static void ResetGame() {
            Smartphone.StopRinging();
            GuiReference.CompletionWindow.ForceHide();
            UnityEngine.Object.Destroy(GameObject.FindGameObjectWithTag("StoryController"));
            BattleManager.CleanUp();
            GuiReference.SerialNumber.Hide();
            GuiReference.ForegroundUI.SetActive(false);
            GuiReference.MainGui.Hide();
            GuiReference.BattleGui.Hide();
            GuiReference.ShowSplashScreen();
            GuiReference.Team.Hide();
            GuiReference.Quit.Hide();
            GuiReference.DemoEnded.Hide();
            GuiReference.EquipmentWindow.Hide();
            GuiReference.HQ.TeamManagement.Hide();
            GuiReference.Zoom.Hide();
            GuiReference.Battlelog.Hide();
            GuiReference.CityFreed.Hide();
            GuiReference.Stores.Hide();
            GuiReference.SerialNumber.Hide();
            GuiReference.Hospital.Hide();
            GuiReference.Quit.Hide();
            GuiReference.Objective.nextLabel = string.Empty;
            GuiReference.Objective.currentLabel = string.Empty;
            GuiReference.Objective.Hide();
            GuiReference.HQ.EquipmentManagement.Hide();
            GuiReference.SavegameDlg.Hide();
            GuiReference.HQ.EquipmentManagement.Hide();
            SceneManager.LoadScene(SceneManager.Scene.Credits);
			Objectives.Reset();
            MusicLoop.NextTrack = 3;
            MusicLoop.Restart();
			BattleManager.DeleteAllHunter ();
			Level.Clear ();
			StoryState = 0;
			HideMarker();
			Newspaper = new Newspaper();
			GuiReference.DemoEnded.Hide();
			GuiReference.SerialNumber.Hide();
			// Refills the car currently in use before Cars[0] replaces it further down.
			_currentCar.FillUp();
			BattleLog.Clear ();
			CurrentHQ.StoredEctoplasma = 0;
			CurrentHQ.GhostUpgradesBought = 0;
			CurrentHQ.StorageUpgradesBought = 0;
			Finances._daycount = 0;
			Finances.UpdateTrend();
			Finances.Balance = Settings.GetInteger("StartingMoney");
			Statistics.Reset();
			HQBackgroundActivityManager.DeleteDeskHunter();
			CarInventory.Contents.Clear();
			HQInventory.Contents.Clear();
			Roster.Contents.Clear();
			Market.Contents.Clear();
			CarSeats.Contents.Clear();
			GuiReference.Tutorial.Hide();
			GuiReference.Ectotank.Hide();
			GuiReference.HunterInventories.CloseAll();
			GuiReference.PurchaseHQ.Hide();
			CallManager.RemoveDelegate();
			CallManager = new CallManager ();
			// Writing the field directly lets the Phase setter below accept One, which it would
			// otherwise ignore as a step backwards.
			_phase = GamePhase.One;
			// The setter removes only the ACTIVE markers, so the cumulative markers are removed
			// here. PHASE1 stays, because phase One adds it anyway.
			Conditions.TryRemove ("PHASE2");
			Conditions.TryRemove ("PHASE3");
			Conditions.TryRemove ("PHASE4");
			Conditions.TryRemove ("PHASE5");
			Phase = GamePhase.One;
			_state.Clear();
			// These field writes skip OnHeadquarterChanged and the car slot resizing that the
			// setters would do.
			_currentHQID = 0;
			_currentCar = Cars[0];
			CurrentTeamPositionOnMap = MarkerManager.GetMarker().HQs[0];
			CityPathfinding.StopAll();
			GameTime.Speed = GameTime.SimulationSpeed.Pause;
			GuiReference.MainGui.TimeFrame.EnableControls();
        }

		private static void HideMarker() {
			MarkerManager.London.BossMarker1.SetActive(false);
			MarkerManager.London.BossMarker2.SetActive(false);
			MarkerManager.London.TutorialGhost.SetActive(false);
			foreach (var ghost in GhostManager.GetActiveGhosts()) {
				ghost.SetActive(false);
			}
		}

		public static void PrepareNewGame() {
			AddState(GameState.GameStarted);
		}

		/// <summary>
		/// Unlike ActiveHunters, this does not skip empty or non-hunter seats; each entry is cast
		/// to HunterItem and dereferenced.
		/// </summary>
		public static List<Hunter> GetHunterInCar() {
			if (CarSeats.Contents.Count == 0)
				return new List<Hunter>();
			return CarSeats.Contents.Select(h => (h.Value as HunterItem).ReferencedHunter).ToList();
		}

		public static List<Hunter> ActiveHunters() {
			var hunters = new List<Hunter>();
			// Skips empty seats and any item that is not a HunterItem.
			foreach (var entry in CarSeats.Contents.Where(entry => entry.Value != null)) {
				var hunterItem = entry.Value as HunterItem;
				if (hunterItem == null)
					continue;
				var hunter = hunterItem.ReferencedHunter;
				hunters.Add(hunter);
			}
			return hunters;
		}

		/// <summary>
		/// Averages the levels of hunters in the roster and car seats, rounds up, and never returns
		/// less than the phase number. For example, levels 2, 3 and 3 in phase Two average 2.67,
		/// which rounds to 3, and max(2, 3) gives 3. With no hunters, phase Two gives 2.
		/// </summary>
		public static int GetAverageHunterLevel() {
			List<int> levels = new List<int>();
			levels.AddRange(Roster.Contents.Values.Select(item => (item as HunterItem).ReferencedHunter.Profile.Level));
			levels.AddRange(CarSeats.Contents.Values.Select(item => (item as HunterItem).ReferencedHunter.Profile.Level));
			if(levels.Count==0)	// there are no hunters in the roster
				return (int) Phase;
			else
				return Mathf.Max((int) Phase, Mathf.CeilToInt((float) levels.Average()));
		}

		/// <summary>
		/// Empties the personal inventory of every hunter in the roster and car seats. Changed is
		/// called after each so listeners refresh.
		/// </summary>
		public static void ClearInventories() {
			foreach (var entry in Roster.Contents) {
				var hunter = (entry.Value as HunterItem).ReferencedHunter;
				hunter.Profile.Inventory.Contents.Clear();
				hunter.Profile.Inventory.Changed();
			}
			foreach (var entry in CarSeats.Contents) {
				var hunter = (entry.Value as HunterItem).ReferencedHunter;
				hunter.Profile.Inventory.Contents.Clear();
				hunter.Profile.Inventory.Changed();
			}
		}

		/// <summary>
		/// Loads the HQ scene and then the level for the chosen headquarters; any index that
		/// matches no HQ value loads no level. firstCall is set again so the background activity
		/// treats this as a fresh visit. The tutorial runs only on the first visit.
		/// </summary>
		public static void SwitchHQ(int hqIndex) {
			SceneManager.LoadScene(SceneManager.Scene.HQ);
			HQBackgroundActivityManager.firstCall = true;
			switch (hqIndex) {
				case (int) HQ.London:
				Level.LoadLevel(13);
				break;
				case (int) HQ.Cologne:
				Level.LoadLevel(14);
				break;
				case (int) HQ.SanFrancisco:
				Level.LoadLevel(15);
				break;
				}
			GuiReference.Team.Show();
			MusicLoop.FadeOut();
			MusicLoop.NextTrack = 5;
			MusicLoop.Restart();
			if (Statistics.FirstVisitHQ) {
				StartHQTutorial ();
			}
		}

		/// <summary>
		/// Blocks other menus, points only the car arrow, shows the first tutorial step and pauses
		/// time. If no object is tagged HQ, it returns after blocking menus and showing the tutor,
		/// without pausing.
		/// </summary>
		public static void StartHQTutorial() {
			AddState (GameState.BlockOtherMenues);
			GuiReference.Tutorial.Tutor.gameObject.SetActive(true);
			GuiReference.Tutorial.GeistTutor.gameObject.SetActive(false);
			GameObject hqObject = GameObject.FindGameObjectWithTag("HQ");
			if (hqObject == null)
				return;
			var HQ = hqObject.GetComponent<HeadquarterReference>();
			HQ.ArrowDesk.SetActive(false);
			HQ.ArrowEctoTank.SetActive(false);
			HQ.ArrowGate.SetActive(false);
			HQ.ArrowSafe.SetActive(false);
			HQ.ArrowCar.SetActive(true);
			GuiReference.Tutorial.TutorialStep = 0;
			GuiReference.Tutorial.ShowLocalized("HQTutorialHeaderCar", "HQTutorialContentCar", true);
			GameTime.Speed = Selnotor.Ghostcontrol.GameMechanics.GameTime.SimulationSpeed.Pause;
		}
		/// <summary>
		/// Destroys the existing controller before creating a new one, so only one is present. The
		/// new controller is parented under the cursor manager's object at the local origin, so
		/// CursorManager must be assigned.
		/// </summary>
		private static void InstantiateStoryController(GameManager.City value) {
			if (!Application.isPlaying)
				return;
			if (PrefabManager == null)
				return;
			if (StoryController != null) {
				UnityEngine.Object.Destroy(StoryController.gameObject);
			}
			GameObject prefab;
			switch (value) {
				case City.London:
					prefab = PrefabManager.StoryControllerLondon;
					break;
				case City.Cologne:
					prefab = PrefabManager.StoryControllerCologne;
					break;
				case City.SanFrancisco:
					prefab = PrefabManager.StoryControllerSanFrancisco;
					break;
				default:
					throw new ArgumentOutOfRangeException("value");
			}
			var go = (GameObject) UnityEngine.Object.Instantiate(prefab, Vector3.zero, Quaternion.identity);
			go.transform.parent = CursorManager.gameObject.transform;
			go.transform.localPosition = Vector3.zero;
			StoryController = go.GetComponent<PlayMakerFSM>();
		}
		#region serial
		public static void EnterSerial (string text) {
			Savegames.SetGlobalSingleton<string>("Serial", text);
		}
		
		/// <summary>
		/// Checks the stored serial text. When it has more than three dash-separated parts, only
		/// the first three are checked; for example, A-B-C-D is checked as A-B-C.
		/// </summary>
		public static bool IsRegistered(bool mainMenu) {
			if(Savegames.ContainsGlobalSingleton("Serial")) {
				Serial serial = new Serial("Selnotor");
				string code = Savegames.GetGlobalSingleton<string>("Serial");
				string[] partials = code.Split ('-');
				if (partials.Length > 3) {
					code = partials [0] + "-" + partials [1] + "-" + partials [2];
				}
				return serial.Check(code);
			}
			return false;
		}

		public static void RegisterGame() {
			GuiReference.HideSplashScreen();
			GuiReference.SerialNumber.Show();
		}
		#endregion
		/// <summary>
		/// Sends OnGameStart to every object carrying the current city's AI tag. Each of those
		/// objects needs a PlayMakerFSM component.
		/// </summary>
		public static void InitAI () {
			string tag = string.Empty;
			switch (CurrentCity) {
				case City.London:
					tag = "AI/London";
					break;
				case City.Cologne:
					tag = "AI/Cologne";
					break;
				case City.SanFrancisco:
					tag = "AI/SanFrancisco";
					break;
				default:
					throw new ArgumentOutOfRangeException ();
			}
			var go = GameObject.FindGameObjectsWithTag (tag).ToList();
			foreach (GameObject npc in go) {
				npc.GetComponent<PlayMakerFSM>().SendEvent("OnGameStart");
			}
		}

		/// <summary>
		/// Writes the fields directly, so no headquarters event fires and the car inventories are
		/// not resized.
		/// </summary>
		public static void ResetCarAndHQ() {
			_currentHQID = 0;
			_currentCar = Cars[0];
		}
	}
}
