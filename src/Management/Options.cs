/*
 * Runs the options panel. Show pauses game time and the drive sound, hides the smartphone, fills
 * the controls from the current settings through LoadValues, and adds BlockOtherMenues unless that
 * state is already set. Hide undoes this: it removes the blocking state only if Show added it,
 * resumes normal speed only when the game has started and no battle is running, and restarts the
 * drive sound while driving.
 */
using UnityEngine;
using Selnotor.Ghostcontrol.GameMechanics;

namespace Selnotor.Ghostcontrol.Management
{
	[System.Serializable]
	public class Options {
		public GameObject Main;
		public UISlider Scaling;
		public UISlider SoundVolume;
		public UISlider MusicVolume;
		public UICheckbox LangGB;
		public UICheckbox LangFR;
		public UICheckbox LangDE;
		public UICheckbox LangShoutGB;
		public UICheckbox LangShoutFR;
		public UICheckbox LangShoutDE;
		public UISprite DisplayMode;
		public UILabel DisplayLabel;
		public UISlider VoiceVolume;
		/// <summary>
		/// True when BlockOtherMenues was already active at Show, so Hide leaves that state in
		/// place for whatever added it.
		/// </summary>
		bool blockMenuWasSet;

		public UILabel ChangeLanguageWarning;
		public GameObject DisplayFrame;
		
		public bool Opened() { return Main.activeInHierarchy; }
		public void Show() {
			Debug.Log ("einstellungen1");
			MusicVolume.numberOfSteps = 100;
			SoundVolume.numberOfSteps = 100;
			VoiceVolume.numberOfSteps = 100;
			if (GameManager.ContainsState (GameManager.GameState.Driving))
				GameManager.SoundManager.driveSound.Pause ();
			Main.SetActive (true);
			GameManager.GameTime.Speed = GameTime.SimulationSpeed.Pause;
			GameManager.ToggleSmartphone.Hide ();
			LoadValues ();
			Debug.Log ("einstellungen7");
			if (GameManager.ContainsState (GameManager.GameState.BlockOtherMenues)) {
				blockMenuWasSet = true;
			} else {
				GameManager.AddState (GameManager.GameState.BlockOtherMenues);
				blockMenuWasSet = false;
			}
		}
		public void LoadValues() {
			Debug.Log ("einstellungen3");
			MusicVolume.sliderValue = GameManager.MusicLoop.GetComponent<AudioSource> ().volume;
			SoundVolume.sliderValue = GameManager.SoundManager.SoundEffectVolume;
			VoiceVolume.sliderValue = GameManager.SoundManager.VoiceVolume;
			var uiRoot = GameObject.FindGameObjectWithTag ("GUIRoot").GetComponent<UIRoot> ();
			// The scaling slider has one step per pixel across three quarters of the screen
			// height, and its value measures how far manualHeight sits below the screen height.
			// Example: a height of 1080 gives 1080 - 270 = 810 steps; manualHeight 1080 gives 0,
			// and manualHeight 675 gives 405/810 = 0.5.
			var steps = Screen.height - Screen.height/4;
			Scaling.numberOfSteps = steps;
			Scaling.sliderValue = ((Screen.height - uiRoot.manualHeight) / (steps*1f));
			// Fullscreen
			if (Screen.fullScreen) {
				// The button offers the other mode: in fullscreen it shows the windowed sprite and
				// label, and in windowed mode it shows the fullscreen ones.
				DisplayMode.GetComponent<UISprite>().spriteName = "GUI-Options-Mode-Window";
				DisplayLabel.text = GameManager.Localization.GetString ("DisplayWindowed");
			}
			else {
				DisplayMode.GetComponent<UISprite>().spriteName = "GUI-Options-Mode-Fullscreen";
				DisplayLabel.text = GameManager.Localization.GetString ("DisplayFullscreen");
			}
			// Language
			var lang = GameManager.Localization.CurrentLanguage;
			// Shoutout Language
			var shoutLang = GameManager.Localization.CurrentShoutoutLanguage;
			Debug.Log ("einstellungen6");
			// A saved global Language overrides the current language for these checkboxes. The
			// shoutout language is not overridden this way.
			if (GameManager.Savegames.ContainsGlobalSingleton ("Language")) {
				lang = GameManager.Savegames.GetGlobalSingleton<string>("Language");
			}
			LangGB.isChecked = lang.Equals (Constants.IsoENG);
			LangFR.isChecked = lang.Equals (Constants.IsoFRA);
			LangDE.isChecked = lang.Equals (Constants.IsoDEU);
			
			LangShoutGB.isChecked = shoutLang.Equals (Constants.IsoENG);
			LangShoutFR.isChecked = shoutLang.Equals (Constants.IsoFRA);
			LangShoutDE.isChecked = shoutLang.Equals (Constants.IsoDEU);
		}
		public void Hide() {
			if (!blockMenuWasSet)
				GameManager.RemoveStateDelayed (GameManager.GameState.BlockOtherMenues);
			Main.SetActive (false);
			if (GameManager.ContainsState (GameManager.GameState.GameStarted) && !GameManager.ContainsState (GameManager.GameState.Battle))
				GameManager.GameTime.Speed = GameTime.SimulationSpeed.Normal;
			if (GameManager.ContainsState (GameManager.GameState.Driving)) {
				// The volume is set again before playing so the drive sound follows the Effects
				// volume, which the panel may have changed.
				GameManager.SoundManager.driveSound.volume = GameManager.SoundManager.GetSoundGroupLanguage(SoundGroup.Effects);
				GameManager.SoundManager.driveSound.Play ();
			}
		}
	}
}
