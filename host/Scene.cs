// The "Game" scene as the Unity player loads it: the objects the code finds by name, path and tag, with their
// components and the serialized fields the scene file filled in (through Inspector). The art is blank.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Selnotor.Ghostcontrol.Demo;
using Selnotor.Ghostcontrol.Entities;
using Selnotor.Ghostcontrol.GameMechanics;
using Selnotor.Ghostcontrol.Interface;
using Selnotor.Ghostcontrol.Management;
using SimpleSQL;
using UnityEngine;
using Object = UnityEngine.Object;
using Smartphone = Selnotor.Ghostcontrol.Management.Smartphone;

namespace Ghostcontrol.Host
{
	public class Scene
	{
		public static readonly string[] Cities = { "London", "Cologne", "SanFrancisco" };

		// GameManager's static constructor runs once a process, at its first use; a later boot in the same process puts
		// back what its field initializers set and runs its Init again, so that the game starts as in a new process.
		static bool gameManagerStarted;
		static int boots;

		readonly List<GameObject> roots = new List<GameObject>();
		readonly string dataFolder;
		readonly string savegameFile;

		public GameObject Gui { get; private set; }

		// The seed of UnityEngine.Random for a game that plays the same each time; by default it comes from the clock.
		public int? Seed { get; set; }

		// A player built with Unity's "Development Build" option (Debug.isDebugBuild); by default a release build.
		public bool DevelopmentBuild { get; set; }

		public Scene(string savegameFile, string dataFolder = null)
		{
			this.dataFolder = dataFolder ?? Path.Combine(AppContext.BaseDirectory, "Data");
			this.savegameFile = savegameFile;
		}

		// Starts the game as the player does: the preloader scene asks for "Game", which is then loaded.
		public void Load()
		{
			EngineLoop.Reset();
			EngineLoop.DebugBuild = DevelopmentBuild;
			if (Seed.HasValue)
				UnityEngine.Random.seed = Seed.Value;
			GameObject preloader = new GameObject("Preloader");
			preloader.AddComponent<Preloader>();
			for (int i = 0; i < 10 && EngineLoop.RequestedLevel != "Game"; i++)
				EngineLoop.RunFrame();
			Object.DestroyImmediate(preloader);

			Databases();
			if (gameManagerStarted)
				RestartGameManager();
			gameManagerStarted = true;
			Assets.Register();
			Build();
			foreach (GameObject root in roots)
				root.SetActive(true);
			EngineLoop.RunFrame();
		}

		static void RestartGameManager()
		{
			GameManager.OnGameStateChanged = () => { };
			GameManager.OnGamePhaseChanged = () => { };
			GameManager.OnHeadquarterChanged = () => { };
			GameManager.OnCityChanged = city => { };
			GameManager.Doors = new List<Door>();
			GameManager.StoryState = 0;
			GameManager.TutorialWaitingForClick = false;
			GameManager._phase = 0;
			GameManager.Init();
		}

		#region helpers

		// The object at a path of names under a parent, created where missing, with the components given.
		public static GameObject Child(GameObject parent, string path, params Type[] components)
		{
			GameObject go = parent;
			foreach (string name in path.Split('/'))
			{
				Transform t = go.transform.Find(name);
				if (t == null)
				{
					t = new GameObject(name).transform;
					t.parent = go.transform;
					t.localPosition = Vector3.zero;
				}
				go = t.gameObject;
			}
			foreach (Type type in components)
				Inspector.Add(go, type);
			return go;
		}

		// A root object, kept inactive until the whole scene is there (activated in the order created).
		GameObject Root(string name, string tag = null)
		{
			GameObject go = new GameObject(name);
			go.SetActive(false);
			if (tag != null)
				go.tag = tag;
			roots.Add(go);
			return go;
		}

		// An object taken out of the scene as an asset, for prefab fields.
		public static GameObject Prefab(string name, params Type[] components)
		{
			GameObject go = new GameObject(name);
			EngineLoop.MakePrefab(go);
			foreach (Type type in components)
				Inspector.Add(go, type);
			return go;
		}

		#endregion

		#region scene

		void Databases()
		{
			// the game database is built afresh at each start, in a file of its own that goes when the process ends
			string file = Path.Combine(Path.GetTempPath(), "Ghostcontrol-GameDB-" + Environment.ProcessId + "-" + ++boots + ".db");
			File.Delete(file);
			AppDomain.CurrentDomain.ProcessExit += (sender, e) => File.Delete(file);
			GameObject go = new GameObject("GameDB") { tag = "GameDB" };
			SimpleSQLManager db = go.AddComponent<SimpleSQLManager>();
			db.databaseFile = file;
			db.ExecuteScript(File.ReadAllText(Path.Combine(dataFolder, "GameDB.sql")));

			go = new GameObject("SavegameDB") { tag = "SavegameDB" };
			db = go.AddComponent<SimpleSQLManager>();
			db.databaseFile = savegameFile;
			db.ExecuteScript(File.ReadAllText(Path.Combine(dataFolder, "SavegameDB.sql")));
		}

		void Build()
		{
			GameObject camera = Root("Main Camera", "MainCamera");
			Inspector.Add<Camera>(camera).orthographicSize = 400;
			Inspector.Add<tk2dCamera>(camera);
			Inspector.Add<CenterCamera>(camera);
			Inspector.Add<AudioSource>(camera);
			// fades the walls in front of the field under the mouse (FieldSelector's tweens report to the camera)
			Inspector.Add<SpriteAlphaUpdater>(camera);

			GameObject manager = Root("Manager");
			GameObject level = Root("Level");
			GameObject fieldSelector = Root("FieldSelector");
			Gui = Root("GUI", "GUIRoot");
			GameObject updater = Root("OnlineUpdater");
			Inspector.Add<Level>(level);
			Inspector.Add<FieldSelector>(fieldSelector);
			foreach (string name in new[] { "MarkerSpawn1", "MarkerSpawn2", "MarkerSpawn3", "MarkerEntry" })
				Child(level, name, typeof(tk2dSprite));

			gui = Child(manager, "GUIManagement").AddComponent<GuiReferenceCollector>();
			BuildGui();

			GameManagerSetup setup = manager.AddComponent<GameManagerSetup>();
			setup.SoundManagerPrefab = Assets.SoundManager();
			setup.Audio = camera.GetComponent<AudioSource>();
			setup.FloorHighlighter = Prefab("FloorHighlighter", typeof(tk2dSprite));
			setup.StoryController = StoryController(Child(manager, "StoryController"));
			setup.ToggleSmartphone = gui.MainGui.Smartphone.Arrow.gameObject.AddComponent<ToggleSmartphone>();
			setup.MusicLoop = Child(manager, "Music", typeof(AudioSource)).AddComponent<MusicLoop>();
			setup.MusicLoop.Tracks = new[] { Assets.Clip("Day"), Assets.Clip("Night"), Assets.Clip("Menu"), Assets.Clip("Battle"), Assets.Clip("HQ") };
			setup.MusicLoop.StartTrack = 3;
			setup.MusicLoop.NextTrack = 3;
			setup.TintColors = new TintColors { FogOfWar = Color.gray, UnlitNight = Color.gray, WindowNight = Color.white, Lit = Color.white, Day = Color.white, Ablazed = Color.red };
			Inspector.Fill(setup, manager);

			SceneManager scenes = Child(manager, "SceneManager").AddComponent<SceneManager>();
			scenes.Distance = 10;
			PrefabManager prefabs = Child(manager, "PrefabManager").AddComponent<PrefabManager>();
			prefabs.StoryControllerLondon = StoryController(Prefab("StoryControllerLondon")).gameObject;
			prefabs.StoryControllerCologne = StoryController(Prefab("StoryControllerCologne")).gameObject;
			prefabs.StoryControllerSanFrancisco = StoryController(Prefab("StoryControllerSanFrancisco")).gameObject;
			Assets.FillPrefabs(prefabs);
			MarkerManager markers = Child(manager, "MarkerManager").AddComponent<MarkerManager>();
			GhostManager ghosts = Child(manager, "GhostManager").AddComponent<GhostManager>();
			Child(manager, "News", typeof(NewsEntries), typeof(EndOfWeekCaption));
			Child(manager, "Cheats", typeof(Cheats));

			// the places the camera looks at: the level (HQ and battles) at the origin, the city maps and the credits aside
			GameObject places = Root("Scenes");
			foreach (string name in new[] { "HQ", "Battle", "Tutorial1", "Tutorial2", "Credits" })
				typeof(SceneManager).GetField(name).SetValue(scenes, Child(places, name).transform);
			scenes.Credits.position = new Vector3(0, 10000, 0);
			scenes.CurrentScene = SceneManager.Scene.Credits;
			camera.transform.position = scenes.Credits.position - Vector3.forward * scenes.Distance;
			for (int i = 0; i < Cities.Length; i++)
			{
				GameObject city = Root(Cities[i]);
				city.transform.position = new Vector3((i + 1) * 10000, 0, 0);
				typeof(MarkerManager).GetField(Cities[i]).SetValue(markers, CityMap(city, (List<GameObject>)typeof(GhostManager).GetField(Cities[i]).GetValue(ghosts)));
				typeof(SceneManager).GetField("City" + Cities[i]).SetValue(scenes, city.transform);
				Root("AITeam" + Cities[i], "AI/" + Cities[i]).AddComponent<PlayMakerFSM>();
			}

			Inspector.Add<OnlineUpdateManager>(updater).Separations = new TextAsset("");
		}

		static PlayMakerFSM StoryController(GameObject go)
		{
			go.tag = "StoryController";
			return go.AddComponent<PlayMakerFSM>();
		}

		GuiReferenceCollector gui;

		// The interface under the GUI root, as the panels of GuiReferenceCollector point at it.
		void BuildGui()
		{
			Gui.layer = LayerMask.NameToLayer("MainGUI");
			gui.GUIRoot = Gui.AddComponent<UIRoot>();
			gui.GUIMain = Child(Gui, "Camera", typeof(Camera), typeof(UICamera)).GetComponent<Camera>();
			gui.GUIMain.orthographicSize = 1;
			Child(Gui, "DragDropRoot").tag = "DragDropRoot";
			gui.WallToggleButton = Child(Gui, "WallToggleButton", typeof(UISprite), typeof(MakeWallsInvisible)).GetComponent<UISprite>();
			Assets.FillPrefabs(gui);
			Inspector.Fill(gui, Gui);
			Child(gui.SplashScreen.Main, "Version", typeof(UILabel), typeof(DisplayGameAndDBVersion));
			Child(gui.BattleGui.Marker, "MarkerTop", typeof(tk2dSprite));
			Child(gui.BattleGui.Marker, "MarkerBottom", typeof(tk2dSprite));
			Child(Gui, "Tooltip", typeof(UITooltip)).GetComponent<UITooltip>().text = Child(Gui, "Tooltip/Text", typeof(UILabel)).GetComponent<UILabel>();
			foreach (HunterGUI hunter in new[] { gui.Team.Hunter1, gui.Team.Hunter2, gui.Team.Hunter3 })
				Inspector.Add<GetItemAnimation>(hunter.GetSprite.gameObject);
			Child(gui.AITeam1, "Name", typeof(UILabel));
			Child(gui.AITeam2, "Name", typeof(UILabel));
			// the labels that no script writes: LocalizeUILabel puts the text of its key in them
			HQEquip equip = gui.HQ.EquipmentManagement;
			UILabel[] labels = { gui.SerialNumber.ErrorLabel, gui.Ectotank.FuelNotAvailable, gui.Ectotank.NitroNotAvailable, gui.Ectotank.UpgradeLabel,
				equip.WindowHeader, equip.CarInventoryHeader, equip.HQInventoryHeader, equip.HeaderTeam, equip.HeaderSeats };
			string[] keys = { "SerialNumberInvalid", "EctoMotorNeeded", "EctoMotorNeeded", "GhostTankUpgradeLabel",
				"HQTutorialCarHeader", "StoreCarStorage", "StoreHQStorage", "Team", "Seats" };
			for (int i = 0; i < labels.Length; i++)
				Inspector.Add<Selnotor.Ghostcontrol.Localization.LocalizeUILabel>(labels[i].gameObject).Key = keys[i];
			// the tank upgrade's label goes with the upgrade, which is hidden once the tank takes no more
			gui.Ectotank.UpgradeLabel.transform.parent = gui.Ectotank.UpgradeGroup.transform;
			gui.MainGui.Smartphone.Arrow.transform.parent.gameObject.AddComponent<Selnotor.Ghostcontrol.Interface.Smartphone>();
			Buttons.Wire(gui);
			Smartphone phone = gui.MainGui.Smartphone;
			phone.NewspaperContent.Main.transform.parent = phone.NewsPage.transform;
			phone.NewspaperControls.ArrowLeft.transform.parent.parent = phone.NewsPage.transform;
			Inspector.Add<UIDraggablePanel>(gui.Stores.EquipmentStore.EquipStore.gameObject);
			HidePanels(gui, new object[] { gui.SplashScreen, gui.MainGui.TimeFrame, gui.MainGui.Budget, gui.MainGui.FuelBar, phone.NewspaperContent, gui.SavegameDlg.Slot1, gui.SavegameDlg.Slot2, gui.SavegameDlg.Slot3 });
			gui.StopSign.SetActive(false);
			gui.NitroSign.SetActive(false);
		}

		// Panels start hidden, but for those given (and the panels of the interface that show them).
		static void HidePanels(object holder, object[] shown, int depth = 0)
		{
			foreach (FieldInfo field in holder.GetType().GetFields())
			{
				object panel = field.GetValue(holder);
				if (panel == null || depth > 3 || !field.FieldType.IsDefined(typeof(SerializableAttribute), false) || Array.IndexOf(shown, panel) >= 0)
					continue;
				object main = (field.FieldType.GetField("Main") ?? field.FieldType.GetField("MainPanel"))?.GetValue(panel);
				if (main is GameObject)
					((GameObject)main).SetActive(false);
				else if (main is Component)
					((Component)main).gameObject.SetActive(false);
				HidePanels(panel, shown, depth + 1);
			}
		}

		// A city map: the streets (junctions the car drives along) with the markers on them, and the team's car.
		CityMarker CityMap(GameObject city, List<GameObject> ghostMarkers)
		{
			GameObject streets = Child(city, "Streets");
			streets.tag = "CityPathfinding";
			CityMarker m = new CityMarker();
			List<Junction> crossings = new List<Junction>();
			for (int i = 0; i < 6; i++)
			{
				Junction crossing = Child(streets, "Crossing" + (i + 1)).AddComponent<Junction>();
				crossing.transform.localPosition = new Vector3(i * 100, 0, 0);
				crossing.Neighbours = i == 0 ? new Junction[0] : new[] { crossings[i - 1] };
				crossings.Add(crossing);
			}
			int count = 0;
			Func<string, Type, GameObject> marker = (name, type) =>
			{
				GameObject go = Child(streets, name, typeof(tk2dSprite), typeof(BoxCollider), typeof(MeshRenderer), typeof(tk2dUIItem), typeof(Junction));
				go.GetComponent<BoxCollider>().size = new Vector3(50, 50, 1);
				go.transform.localPosition = new Vector3(count % 6 * 100, 50 + count / 6 * 50, 0);
				go.GetComponent<Junction>().Neighbours = new[] { crossings[count++ % 6] };
				if (type != null)
				{
					Inspector.Add(go, type);
					// the cursor over a place the team drives to
					Inspector.Add<CustomCursor>(go).Cursor = CursorType.Stats;
				}
				return go;
			};
			m.HQs = new GameObject[3];
			m.PurchaseHQs = new GameObject[3];
			for (int i = 0; i < 3; i++)
			{
				m.HQs[i] = marker("HQ" + (i + 1), typeof(AutoToggleHQMarker));
				m.HQs[i].GetComponent<AutoToggleHQMarker>().HQID = i;
				m.HQs[i].AddComponent<MarkerHQ>();
				m.PurchaseHQs[i] = marker("BuyHQ" + (i + 1), typeof(AutoToggleHQBuyMarker));
				m.PurchaseHQs[i].AddComponent<OpenPurchaseHQ>();
				m.PurchaseHQs[i].GetComponent<AutoToggleHQBuyMarker>().HQID = i;
				m.PurchaseHQs[i].GetComponent<AutoToggleHQBuyMarker>().ActivatePhase = (GameManager.GamePhase)(i + 1);
			}
			m.EquipStores = new[] { marker("EquipStore", typeof(MarkerStore)) };
			m.CarStores = new[] { marker("CarStore", typeof(MarkerStore)) };
			m.GasStations = new[] { marker("GasStation", typeof(MarkerStore)) };
			m.CarStores[0].GetComponent<MarkerStore>().Store = MarkerStore.StoreType.CarStore;
			m.GasStations[0].GetComponent<MarkerStore>().Store = MarkerStore.StoreType.GasStation;
			m.Hospital = marker("Hospital", typeof(MarkerHospital));
			// A ghost marker is hidden until a call or the story shows it, so the graph, built from the junctions shown at
			// the start, doesn't hold it: it sits on a junction of its own name, which the route finds by that name.
			Func<string, GameObject> ghost = name =>
			{
				GameObject go = Child(marker(name, null), name, typeof(tk2dSprite), typeof(BoxCollider), typeof(MeshRenderer), typeof(tk2dUIItem), typeof(Junction), typeof(LoadLevel));
				go.GetComponent<BoxCollider>().size = new Vector3(50, 50, 1);
				go.SetActive(false);
				return go;
			};
			m.BossMarker1 = Boss(ghost("Boss1"), 16);
			m.BossMarker2 = Boss(ghost("Boss2"), 17);
			m.TutorialGhost = ghost("TutorialGhost");
			for (int i = 0; i < 8; i++)
				ghostMarkers.Add(ghost("Ghost" + (i + 1)));
			m.Team = Child(city, "Team", typeof(tk2dSprite), typeof(TeamMarker));
			m.Team.SetActive(false);
			return m;
		}

		static GameObject Boss(GameObject marker, int level)
		{
			LoadLevel load = marker.GetComponent<LoadLevel>();
			load.UseFixedID = true;
			load.LevelID = level;
			load.LevelSetting = "Boss";
			load.Lifetime = int.MaxValue;
			marker.tag = "BossMarker";
			return marker;
		}

		#endregion
	}
}
