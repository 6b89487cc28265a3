/*
 * Wires the scene into the static GameManager at startup. It finds the manager objects in the
 * scene, instantiates the sound manager, copies its inspector references into GameManager and
 * scales the GUI and camera to the screen. It then hides every GUI panel except the splash screen,
 * picks the default car and starting money, and restores saved volumes. Registration must run
 * first, because the rest of Start reads GameManager.GuiReference and GameManager.SoundManager.
 * Afterwards, Update and LateUpdate drive the time display, battle manager and HQ background
 * activity every frame.
 */
using System;
using Selnotor.Ghostcontrol.GameMechanics;
using Selnotor.Ghostcontrol.Interface;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Selnotor.Ghostcontrol.Management
{
   /// <summary>
   /// Marked Serializable so Unity shows and saves these colours as a nested group in the
   /// GameManagerSetup inspector.
   /// </summary>
   [Serializable]
   public class TintColors
   {
      public Color FogOfWar;
      public Color UnlitNight;
      public Color WindowNight;
      public Color Lit;
      public Color Day;
      public Color Ablazed;
   }

   public class GameManagerSetup : MonoBehaviour
   {
      public GameTime GameTime;
      public AudioSource Audio;
      public MusicLoop MusicLoop;
      public TintColors TintColors;
      public AudioSource SmartphoneAudioSource;
      public ToggleSmartphone ToggleSmartphone;
      public CursorManager CursorManagement;
      public GameObject FloorHighlighter;
      public PlayMakerFSM StoryController;
      public Objectives Objectives;
      public GameObject SoundManagerPrefab;

      // Use this for initialization
      void Start()
      {
         Debug.Log("Game Manager Setup");

         RegisterSceneManager();
         RegisterGUIReference();
         RegisterSoundManager();
         RegisterPrefabManager();
         RegisterMarkerManager();
         GameManager.Objectives = Objectives;

         // Screens 900 pixels or taller get a half-height GUI and double camera zoom. A 1080-pixel
         // screen gives manualHeight 540 and zoom 2, while a 768-pixel screen keeps manualHeight
         // 768 and zoom 1. Integer division drops the half for odd heights.
         if (Screen.height >= 900)
         {
            GameManager.GuiReference.GUIRoot.manualHeight = Screen.height/2;
            Camera.main.GetComponent<tk2dCamera>().ZoomFactor = 2.0f;
            GameManager.Statistics.StartupCameraZoomFactor = 2.0f;
         }
         else
         {
            GameManager.GuiReference.GUIRoot.manualHeight = Screen.height;
            Camera.main.GetComponent<tk2dCamera>().ZoomFactor = 1.0f;
            GameManager.Statistics.StartupCameraZoomFactor = 1.0f;
         }


         GameManager.StoryController = StoryController;
         GameManager.FloorHighlighter = FloorHighlighter;
         GameManager.AudioSource = Audio;
         GameManager.MusicLoop = MusicLoop;
         GameManager.TintColors = TintColors;
         GameManager.GameTime = GameTime;
         GameManager.ToggleSmartphone = ToggleSmartphone;
         GameManager.CursorManager = CursorManagement;

         // Only the splash screen stays visible; every other panel listed here is hidden.
         GameManager.GuiReference.ShowSplashScreen();
         GameManager.GuiReference.BattleGui.Hide();
         GameManager.GuiReference.MainGui.Hide();
         GameManager.GuiReference.Team.Hide();
         GameManager.GuiReference.Stores.Hide();
         GameManager.GuiReference.HQ.Hide();
         GameManager.GuiReference.Console.Hide();
         GameManager.GuiReference.Options.Hide();
         GameManager.GuiReference.Ectotank.Hide();
         GameManager.GuiReference.Tutorial.Hide();
         GameManager.GuiReference.SavegameDlg.Hide();
         GameManager.GuiReference.GameOver.Hide();
         GameManager.GuiReference.Timeout.Hide();

         // The DefaultCar setting is the key passed to Cars.Get, and the car is filled up before
         // LateInit runs.
         GameManager.CurrentCar = GameManager.Cars.Get((int)GameManager.Settings.GetInteger("DefaultCar"));
         GameManager.CurrentCar.FillUp();

         // LateInit comes after every GameManager reference above has been assigned.
         GameManager.LateInit();
         GameManager.GuiReference.MainGui.Smartphone.SwitchPage(Smartphone.SmartphonePage.Home, true);

         SetInitialFinance();
         
         // Each volume is read from the global save data when present. Otherwise a default is
         // applied and written back so the next start finds it: voice 1, effects 0.5 and music
         // 0.5.
         if (GameManager.Savegames.ContainsGlobalSingleton("VoiceVolume"))
         {
            GameManager.SoundManager.VoiceVolume = GameManager.Savegames.GetGlobalSingleton<float>("VoiceVolume");
         }
         else
         {
            GameManager.SoundManager.VoiceVolume = 1;
            GameManager.Savegames.SetGlobalSingleton("VoiceVolume", GameManager.SoundManager.VoiceVolume);
         }

         if (GameManager.Savegames.ContainsGlobalSingleton("SFXVolume"))
         {
            GameManager.SoundManager.SoundEffectVolume = GameManager.Savegames.GetGlobalSingleton<float>("SFXVolume");
         }
         else
         {
            GameManager.SoundManager.SoundEffectVolume = 0.5f;
            GameManager.Savegames.SetGlobalSingleton("SFXVolume", GameManager.SoundManager.SoundEffectVolume);
         }

         if (GameManager.Savegames.ContainsGlobalSingleton("MusicVolume"))
         {
            GameManager.MusicLoop.GetComponent<AudioSource>().volume = GameManager.Savegames.GetGlobalSingleton<float>("MusicVolume");
         }
         else
         {
            GameManager.MusicLoop.GetComponent<AudioSource>().volume = 0.5f;
            GameManager.Savegames.SetGlobalSingleton("MusicVolume", GameManager.MusicLoop.GetComponent<AudioSource>().volume);
         }
      }

      void SetInitialFinance()
      {
         GameManager.Finances.Balance = GameManager.Settings.GetInteger("StartingMoney");
         // The sprite name joins Budget with the current city's enum name, for example
         // BudgetLondon when the city is London.
         GameManager.GuiReference.MainGui.Budget.BugetSack.spriteName = "Budget"+GameManager.CurrentCity;
      }

      // Collection registration
      void RegisterSceneManager()
      {
         // GameObject.Find returns null when no object matches this path, and the GetComponent
         // call that follows then throws; the other Find-based registrations behave the same way.
         var go = GameObject.Find("Manager/SceneManager");
         var script = go.GetComponent<SceneManager>();
         GameManager.SceneManager = script;
      }

      void RegisterGUIReference()
      {
         var go = GameObject.Find("Manager/GUIManagement");
         var script = go.GetComponent<GuiReferenceCollector>();
         GameManager.GuiReference = script;
      }

      void RegisterSoundManager()
      {
         // Unlike the other managers, the sound manager is created from a prefab and parented to
         // this object in the hierarchy.
         var go = (GameObject)Instantiate(SoundManagerPrefab, Vector3.zero, Quaternion.identity);
         go.transform.parent = transform;
         var script = go.GetComponent<SoundManager>();
         GameManager.SoundManager = script;
      }

      void RegisterPrefabManager()
      {
         var go = GameObject.Find("Manager/PrefabManager");
         var script = go.GetComponent<PrefabManager>();
         GameManager.PrefabManager = script;
      }

      void RegisterMarkerManager()
      {
         var go = GameObject.Find("Manager/MarkerManager");
         var script = go.GetComponent<MarkerManager>();
         GameManager.MarkerManager = script;
      }

      void Update()
      {
         // Called by Unity once per frame and relies on GameManager.GuiReference having been set
         // during Start.
         GameManager.GuiReference.MainGui.TimeFrame.TimeState();
         GameManager.BattleManager.Update();
      }

      void LateUpdate()
      {
         // LateUpdate runs after every Update of the frame, so HQ background activity updates
         // after the battle manager.
         GameManager.HQBackgroundActivityManager.Update();
      }
   }
}
