// The scene's buttons: the game's click scripts on the interface objects they sat on, named by what they do. (No
// button sends its click to a public method of another object, as NGUI's UIButtonMessage would: each has a script.)
using System;
using Selnotor.Ghostcontrol.GameMechanics;
using Selnotor.Ghostcontrol.Interface;
using Selnotor.Ghostcontrol.Management;
using UnityEngine;
using Smartphone = Selnotor.Ghostcontrol.Management.Smartphone;

namespace Ghostcontrol.Host
{
	/// <summary>
	/// The scene's click scripts, wired onto the interface objects that GuiReferenceCollector's
	/// panels point at. Scene.BuildGui calls Wire after Inspector.Fill and Assets.FillPrefabs have
	/// filled those panels and prefabs, and before HidePanels, so each field read here already
	/// holds an object.
	/// </summary>
	public static class Buttons
	{
		// A button object under a parent with the script that takes its click, set up as the scene had it.
		static T Button<T>(GameObject parent, string name, Action<T> setup = null) where T : Component
		{
			// Scene.Child reuses a child of that name under the parent when there is one, so a
			// button's name only needs to be unique under its parent. Inspector.Add takes the type
			// at run time, hence the cast back to T.
			T script = (T)Inspector.Add(Scene.Child(parent, name), typeof(T));
			// setup runs after the script is on its object, so it can set the script's fields or
			// reach other components on the button, as the Windowed button does with its
			// UICheckbox.
			if (setup != null)
				setup(script);
			return script;
		}

		public static void Wire(GuiReferenceCollector gui)
		{
			// title screen, city and team leader
			Inspector.Add<SplashScreenClick>(gui.SplashScreen.Main);
			Button<OpenLoadScreen>(gui.SplashScreen.Main, "Load");
			Button<OpenCredits>(gui.SplashScreen.Main, "Credits", b => b.OpenFromSplash = true);
			Button<ShowQuitDlg>(gui.SplashScreen.Main, "Quit");
			Button<OpenSerialDlg>(gui.SplashScreen.Unregistered, "EnterSerial");
			Button<OpenLinkFromSettings>(gui.SplashScreen.Unregistered, "Buy");
			// Enum.Parse needs each name in Scene.Cities to match a member of GameManager.City,
			// e.g. "SanFrancisco"; otherwise it throws. The foreach variable is fresh in each
			// pass, so each lambda keeps its own city.
			foreach (string city in Scene.Cities)
				Button<SelectCity>(gui.CitySelection.Main, city, b => b.City = (GameManager.City)Enum.Parse(typeof(GameManager.City), city));
			HunterSelection hunters = gui.HunterSelection;
			UISprite[] portraits = { hunters.portrait1, hunters.portrait2, hunters.portrait3, hunters.portrait4, hunters.portrait5, hunters.portrait6, hunters.portrait7, hunters.portrait8 };
			// Portrait numbers start at 1: portrait1 gets 1 and portrait8 gets 8, the index plus
			// one.
			for (int i = 0; i < portraits.Length; i++)
				Inspector.Add<HunterSelectionPortrait>(portraits[i].gameObject).Portrait = i + 1;
			Inspector.Add<HunterSelectionDifficulty>(hunters.easy.gameObject).difficulty = "leicht";
			Inspector.Add<HunterSelectionDifficulty>(hunters.normal.gameObject).difficulty = "mittel";
			Inspector.Add<HunterSelectionDifficulty>(hunters.hard.gameObject).difficulty = "schwer";
			Button<StartNewGame>(hunters.Main, "Start");
			Button<CloseHunterSelection>(hunters.Main, "Back");

			// the smartphone and the phone calls
			Smartphone phone = gui.MainGui.Smartphone;
			// News on the home page and Home on the news page make the two pages lead to each
			// other.
			Button<SwitchSmartphonePage>(phone.HomePage, "News", b => b.Page = Smartphone.SmartphonePage.News);
			Button<OpenOptionsFromSmartphone>(phone.HomePage, "Options");
			Button<SaveGamesSmartphone>(phone.HomePage, "Save");
			Button<OpenLoadScreen>(phone.HomePage, "Load");
			Button<OpenCredits>(phone.HomePage, "Credits");
			Button<ShowQuitDlg>(phone.HomePage, "Quit");
			Button<SwitchSmartphonePage>(phone.NewsPage, "Home", b => b.Page = Smartphone.SmartphonePage.Home);
			Inspector.Add<BrowseNewspaperArticles>(phone.NewspaperControls.ArrowLeft.gameObject).Direction = BrowseNewspaperArticles.BrowseDirection.Backward;
			Inspector.Add<BrowseNewspaperArticles>(phone.NewspaperControls.ArrowRight.gameObject).Direction = BrowseNewspaperArticles.BrowseDirection.Forward;
			Button<AcceptCall>(phone.CallPage, "Accept");
			Button<DeclineCall>(phone.CallPage, "Decline");
			PhoneCall call = gui.MainGui.PhoneCall;
			// Each answer gets a child named "Label" holding a UILabel.
			foreach (PhoneCallAnswer answer in new[] { call.Answer1, call.Answer2, call.Answer3 })
				Scene.Child(answer.gameObject, "Label", typeof(UILabel));
			// The keyboard handler sits on the call's main object and holds the same three
			// answers.
			PhoneCallKeyboardInput keys = Inspector.Add<PhoneCallKeyboardInput>(call.Main);
			keys.Answer1 = call.Answer1;
			keys.Answer2 = call.Answer2;
			keys.Answer3 = call.Answer3;
			Inspector.Add<StopSign>(gui.StopSign);
			TimeFrame time = gui.MainGui.TimeFrame;
			// Pause, play and fast-forward each set one GameTime.SimulationSpeed value.
			Inspector.Add<SetGameSpeed>(time.ButtonPause.gameObject).Speed = GameTime.SimulationSpeed.Pause;
			Inspector.Add<SetGameSpeed>(time.ButtonPlay.gameObject).Speed = GameTime.SimulationSpeed.Normal;
			Inspector.Add<SetGameSpeed>(time.ButtonFF.gameObject).Speed = GameTime.SimulationSpeed.Quick;

			// menus and dialogs
			Inspector.Add<ToggleOptions>(gui.GUIRoot.gameObject);
			Options options = gui.Options;
			Button<CloseOptions>(options.Main, "Close");
			Inspector.Add<MusicVolumeChanged>(options.MusicVolume.gameObject);
			Inspector.Add<SFXVolumeChanged>(options.SoundVolume.gameObject);
			Inspector.Add<VoiceVolumeChanged>(options.VoiceVolume.gameObject);
			Inspector.Add<ScalingChanged>(options.Scaling.gameObject);
			// One SwitchScaling button per value of the enum, named by the value's ToString. The
			// loop variable is fresh in each pass, so each button keeps its own mode.
			foreach (SwitchScaling.Scaling mode in Enum.GetValues(typeof(SwitchScaling.Scaling)))
				Button<SwitchScaling>(options.Main, mode.ToString(), b => b.Mode = mode);
			// each row of language checkboxes is a radio group
			Transform languages = Scene.Child(options.Main, "Language").transform, shoutouts = Scene.Child(options.Main, "ShoutoutLanguage").transform;
			foreach (UICheckbox language in new[] { options.LangGB, options.LangFR, options.LangDE })
				language.transform.parent = language.radioButtonRoot = languages;
			foreach (UICheckbox language in new[] { options.LangShoutGB, options.LangShoutFR, options.LangShoutDE })
				language.transform.parent = language.radioButtonRoot = shoutouts;
			// Both rows use the same three keys for the same three checkboxes.
			Inspector.Add<SwitchLanguage>(options.LangGB.gameObject).LanguageKey = "eng";
			Inspector.Add<SwitchLanguage>(options.LangFR.gameObject).LanguageKey = "fra";
			Inspector.Add<SwitchLanguage>(options.LangDE.gameObject).LanguageKey = "deu";
			Inspector.Add<SwitchShoutoutLanguage>(options.LangShoutGB.gameObject).LanguageKey = "eng";
			Inspector.Add<SwitchShoutoutLanguage>(options.LangShoutFR.gameObject).LanguageKey = "fra";
			Inspector.Add<SwitchShoutoutLanguage>(options.LangShoutDE.gameObject).LanguageKey = "deu";
			Inspector.Add<SwitchToFullscreen>(options.DisplayMode.gameObject);
			Button<SwitchToWindowed>(options.Main, "Windowed", b => b.GetComponent<UICheckbox>().functionName = "OnActivateWindowed");
			// One SwitchVolume button for each pair of target and mode. Its name is the target's
			// name followed by the mode's name. The button count is the product of the two enums'
			// value counts.
			foreach (SwitchVolume.AudioSourceType target in Enum.GetValues(typeof(SwitchVolume.AudioSourceType)))
			{
				foreach (SwitchVolume.Mode mode in Enum.GetValues(typeof(SwitchVolume.Mode)))
					Button<SwitchVolume>(options.Main, target + mode.ToString(), b => { b.Target = target; b.mode = mode; });
			}
			Button<OpenLinkFromSettings>(options.Main, "Buy");
			Inspector.Add<SubmitToConsole>(gui.Console.Input.gameObject);
			Inspector.Add<TutorialButton>(gui.Tutorial.closeButton.gameObject);
			Button<CloseCompletionWindow>(gui.CompletionWindow.Main, "Close");
			Button<CloseObjective>(gui.Objective.Main, "Close");
			Inspector.Add<AchievementPopup>(gui.Achievements.Main);
			// the tooltips: money, car, hunters (team portraits, inventory windows)
			Inspector.Add<FinanceTooltip>(gui.MainGui.Budget.Main);
			Inspector.Add<ShowCarTooltip>(gui.HQ.EquipmentManagement.CarSprite.gameObject);
			Inspector.Add<ShowCarTooltip>(gui.Stores.EquipmentStore.CarSprite.gameObject);
			// The tooltip goes on the prefab's portrait, so each inventory window made from the
			// prefab carries it.
			Inspector.Add<ShowHunterTooltip>(gui.HunterInventories.HunterInventoryPrefab.GetComponent<HunterInventoryGUIReference>().Portrait.gameObject);
			Button<Selnotor.Ghostcontrol.Interface.PurchaseHQ>(gui.PurchaseHQ.Main, "Buy");
			Button<HidePurchaseHQ>(gui.PurchaseHQ.Main, "Close");
			SavegameSlot[] slots = { gui.SavegameDlg.Slot1, gui.SavegameDlg.Slot2, gui.SavegameDlg.Slot3 };
			for (int i = 0; i < slots.Length; i++)
			{
				// Slot is copied into a local, so the save and load buttons of the first
				// SavegameSlot both get 1, the second 2 and the third 3.
				int slot = i + 1;
				Inspector.Add<SaveCurrentGame>(slots[i].SaveButton.gameObject).Slot = slot;
				Inspector.Add<LoadSavegame>(slots[i].LoadButton.gameObject).Slot = slot;
			}
			Button<HideSavegames>(gui.SavegameDlg.Main, "Close");
			Button<Selnotor.Ghostcontrol.Interface.BackToMenu>(gui.GameOver.Main, "BackToMenu");
			// The Enter and Paste scripts get the same UIInput.
			UIInput serial = Scene.Child(gui.SerialNumber.Main, "Input", typeof(UIInput)).GetComponent<UIInput>();
			Scene.Child(gui.SerialNumber.Main, "Enter").AddComponent<EnterSerialNumber>().input = serial;
			Scene.Child(gui.SerialNumber.Main, "Paste").AddComponent<PasteSerial>().input = serial;
			Button<CloseSerialDlg>(gui.SerialNumber.Main, "Close");
			Button<OpenSerialDlg>(gui.DemoEnded.Main, "EnterSerial");
			Button<CloseDemoEnded>(gui.DemoEnded.Main, "Close");
			Button<CloseTimeout>(gui.Timeout.Main, "Close");
			Inspector.Add<CloseIntro>(gui.Intro.Main);
			Inspector.Add<CloseCredits>(gui.Credits.Main);
			// The credits text gets a scrolling script with its speed set to 40.
			Scene.Child(gui.Credits.Main, "Text", typeof(UILabel)).AddComponent<ScrollCredits>().Speed = 40;
			Button<QuitApp>(gui.Quit.Main, "Yes");
			Button<HideQuitDlg>(gui.Quit.Main, "No");
			Button<BackToMenu>(gui.Quit.Main, "BackToMenu");
			Inspector.Add<FillCarFuel>(gui.Stores.GasStation.FillButton.gameObject);
			Inspector.Add<PayHospital>(gui.Hospital.Button.gameObject);
			// One CloseStore script serves all three stores. Its Store field says which window a
			// button closes.
			Button<CloseStore>(gui.Stores.EquipmentStore.Main, "Close", b => b.Store = MarkerStore.StoreType.EquipmentStore);
			Button<CloseStore>(gui.Stores.CarStore.Main, "Close", b => b.Store = MarkerStore.StoreType.CarStore);
			Button<CloseStore>(gui.Stores.GasStation.Main, "Close", b => b.Store = MarkerStore.StoreType.GasStation);
			// In the same way, Closes tells the HQ menus' close button which menu it shuts.
			Button<CloseHQMenu>(gui.HQ.TeamManagement.Main, "Close", b => b.Closes = CloseHQMenu.Menu.Team);
			Button<CloseHQMenu>(gui.HQ.EquipmentManagement.Main, "Close", b => b.Closes = CloseHQMenu.Menu.Equipment);
			Button<CloseHQMenu>(gui.Ectotank.Main, "Close", b => b.Closes = CloseHQMenu.Menu.Ectotank);
			Button<UpgradeGhostTank>(gui.Ectotank.UpgradeGroup, "Upgrade");

			// the team and the battle
			HunterGUI[] team = { gui.Team.Hunter1, gui.Team.Hunter2, gui.Team.Hunter3 };
			// HunterIndex starts at 0 here, unlike the portrait numbers above, which start at 1.
			for (int i = 0; i < team.Length; i++)
			{
				// The portrait selects the hunter. The main panel opens the hunter's inventory in
				// battle and also shows the hunter's tooltip.
				Inspector.Add<SelectHunterByPortrait>(team[i].Portrait.gameObject).HunterIndex = i;
				Inspector.Add<OpenHunterBySlotInBattle>(team[i].MainPanel.gameObject).HunterIndex = i;
				Inspector.Add<ShowHunterTooltip>(team[i].MainPanel.gameObject);
			}
			HuntingBar bar = gui.BattleGui.HuntingBar;
			// Each HuntingBar.Button value looks for a public field named "Button" plus the
			// value's name. GetField returns null when no such field exists, and that value is
			// skipped, so only values with a matching field get a HuntingBarButton.
			foreach (HuntingBar.Button button in Enum.GetValues(typeof(HuntingBar.Button)))
			{
				System.Reflection.FieldInfo field = typeof(HuntingBar).GetField("Button" + button);
				if (field != null)
					Inspector.Add<HuntingBarButton>(((Component)field.GetValue(bar)).gameObject).Button = button;
			}
		}
	}
}
