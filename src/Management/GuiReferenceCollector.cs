/*
 * Gathers the interface's panels, prefabs and scene objects as public fields on one component,
 * which other code reaches through GameManager.GuiReference. The panel classes are created inline
 * and their objects are filled in from the inspector. Its methods toggle the splash screen and the
 * nitro sign.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Selnotor.Ghostcontrol.Management
{
	// Sits on Manager/GUIManagement and holds every panel, prefab and scene object of the interface.
	public class GuiReferenceCollector : MonoBehaviour {
		#region panels
		public MainGUI MainGui = new MainGUI();
		public BattleGUI BattleGui = new BattleGUI();
		public TeamGUI Team = new TeamGUI();
		public HQGUI HQ = new HQGUI();
		public EquipmentWindow EquipmentWindow = new EquipmentWindow();
		public GUIInventory HunterInventories = new GUIInventory();
		public StoreGUI Stores = new StoreGUI();
		public Options Options = new Options();
		public Console Console = new Console();
		public Updater Updater = new Updater();
		public Tutorial Tutorial = new Tutorial();
		public ObjectiveDone Objective = new ObjectiveDone();
		public CompletionWindow CompletionWindow = new CompletionWindow();
		public Hospital Hospital = new Hospital();
		public Achievements Achievements = new Achievements();
		public PurchaseHQ PurchaseHQ = new PurchaseHQ();
		public SavegameDlg SavegameDlg = new SavegameDlg();
		public Zoom Zoom = new Zoom();
		public GameOver GameOver = new GameOver();
		public Ectotank Ectotank = new Ectotank();
		public Battlelog Battlelog = new Battlelog();
		public HunterSelection HunterSelection = new HunterSelection();
		public CitySelection CitySelection = new CitySelection();
		public SplashScreen SplashScreen = new SplashScreen();
		public SerialNumber SerialNumber = new SerialNumber();
		public DemoEnded DemoEnded = new DemoEnded();
		public Timeout Timeout = new Timeout();
		public Intro Intro = new Intro();
		public Credits Credits = new Credits();
		public Quit Quit = new Quit();
		public CityFreed CityFreed = new CityFreed();
		public List<MessageWindow> ActiveWindows = new List<MessageWindow>();
		#endregion

		#region prefabs
		public Ghosts GhostPrefabs = new Ghosts();
		public Animals AnimalsPrefabs = new Animals();
		public GameObject HunterPrefab;
		public GameObject SlotPrefab;
		public GameObject PersonnelSlotPrefab;
		public GameObject HudTextPrefab;
		#endregion

		#region scene objects
		public Camera GUIMain;
		public UIRoot GUIRoot;
		public GameObject ForegroundUI;
		public GameObject StopSign;
		public GameObject NitroSign;
		public GameObject AITeam1;
		public GameObject AITeam2;
		public UISprite WallToggleButton;
		public tk2dSprite BigBen;
		public Light Sun;
		#endregion

		/// <summary>
		/// Credits and SerialNumber call this when they close, to return to the title screen.
		/// </summary>
		public void ShowSplashScreen() {
			SplashScreen.Main.SetActive(true);
		}

		/// <summary>
		/// Credits.Show calls this when it is opened from the title screen.
		/// </summary>
		public void HideSplashScreen() {
			SplashScreen.Main.SetActive(false);
		}

		// the nitro sign shows while the car drives with a nitro charge left and no nitro burning
		public void ActivateNitroSign() {
			var car = GameManager.CurrentCar;
			// All three conditions must hold. For example, an ecto motor with 2 charges and
			// NitroZeit 0 shows the sign, while NitroZeit 5 or 0 charges hides it.
			NitroSign.SetActive(car.HasEctoMotor() && car.NitroLadungen > 0 && car.NitroZeit <= 0);
		}
	}
}
