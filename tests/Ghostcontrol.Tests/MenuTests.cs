/*
 * Drives the game through scripted input (clicks, keys, sliders, typing and frame steps) with the
 * Game host, then checks the state of the static GameManager and its GUI references for the menu,
 * options, savegames, serial entry, database boot and levelling. Each test builds its own Game.
 * Constructing `new Game(1, game.Savegame)` starts again over the first run's saved data, which is
 * how the tests check what persists across starts. Snapshot, Items and Hunters flatten the
 * in-memory game into one string, so a whole savegame can be compared with a single equality.
 */
using System.Linq;
using Garvetra.Helper;
using Ghostcontrol.Host;
using Selnotor.Ghostcontrol.GameMechanics;
using Selnotor.Ghostcontrol.Interface;
using Selnotor.Ghostcontrol.Inventory;
using Selnotor.Ghostcontrol.Management;
using UnityEngine;
using Xunit;
using Inventory = Selnotor.Ghostcontrol.Inventory.Inventory;

namespace Ghostcontrol.Tests
{
	// The menu, the options, the savegames and the licence (jobs J03-J14), and the loaders and helpers they rest on.
	public class MenuTests
	{
		/// <summary>
		/// Read through GameManager on every access, so it always reflects the game that is current
		/// when an assertion runs.
		/// </summary>
		static GuiReferenceCollector Gui { get { return GameManager.GuiReference; } }

		/// <summary>
		/// Lists the slots in key order as "key:TypeNameID", so slot 1 holding a Weapon with ID 3
		/// gives "1:Weapon3". Sorting by key makes the string independent of dictionary order, so
		/// equal contents give equal strings.
		/// </summary>
		static string Items(Inventory inventory)
		{
			return string.Join(",", inventory.Contents.OrderBy(c => c.Key).Select(c => c.Key + ":" + c.Value.GetType().Name + c.Value.ID));
		}

		static string Hunters(Inventory inventory)
		{
			// Same as Items but for hunter slots: each profile becomes a slash-joined record of
			// its stats, its effect IDs joined by "+", and its own inventory. The cast throws on
			// any item that is not a HunterItem, so only seat, roster and market inventories are
			// passed in.
			return string.Join(",", inventory.Contents.OrderBy(c => c.Key).Select(c =>
			{
				HunterProfile p = ((HunterItem)c.Value).ReferencedHunter.Profile;
				return string.Join("/", c.Key, p.Name, p.PortraitIndex, p.Type, p.Gender, p.Level, p.CurrentStrength, p.Strength.Max, p.CurrentAim, p.Aim.Max,
					p.CurrentSanity, p.Sanity.Max, string.Join("+", p.Effects.Select(e => e.ID)), Items(p.Inventory));
			}));
		}

		// What a savegame holds, as the game has it in memory.
		static string Snapshot()
		{
			// The fields are joined by " | " in a fixed order. The time is formatted down to the
			// minute only, so seconds play no part in the comparison.
			return string.Join(" | ", GameManager.CurrentCity, GameManager.CurrentCar.Stats.ID, GameManager.CurrentCar.CurrentFuel, GameManager.Phase,
				GameManager.Finances.Balance, GameManager.Finances._daycount, GameManager.BattleManager.difficulty, GameManager.CurrentHQID,
				GameManager.GameTimeSimulator.DateTime.ToString("yyyy-MM-dd HH:mm"), GameManager.Statistics.FirstVisitHQ,
				Items(GameManager.CarInventory), Items(GameManager.HQInventory), Hunters(GameManager.CarSeats), Hunters(GameManager.Roster),
				Hunters(GameManager.Market), string.Join(",", GameManager.Newspaper.PublishedNews));
		}

		/// <summary>
		/// On the street the save attempt is refused and the dialog stays shut. In the HQ the safe
		/// opens the dialog and slot 1 is written. A second start must then load slot 1 back
		/// exactly as it was snapshotted.
		/// </summary>
		[Fact]
		public void SavesOnlyInTheHQAndLoadsTheGameBackOnTheNextStart()
		{
			var game = new Game();
			// A new game in Cologne with portrait 3 on hard; the five frames let the street scene
			// come up before the smartphone is used.
			game.Run("click GUI/SplashScreen", "click GUI/CitySelection/Cologne", "click GUI/HunterSelection/portrait3",
				"click GUI/HunterSelection/hard", "click GUI/HunterSelection/Start", "frames 5");
			// Run returns its output as text, and the localized refusal has to appear in it.
			string refused = game.Run("click GUI/MainGui/Smartphone/HomePage/Save", "show GUI/Camera");
			Assert.Contains(GameManager.Localization.GetString("SCTOnlyInHQ"), refused);
			Assert.False(Gui.SavegameDlg.Main.activeSelf);

			// into the HQ, through its tutorial, and a day later (the news and the team market change)
			game.Run("click Cologne/Streets/HQ1", "frames 30", "click GUI/Tutorial/closeButton", "click GUI/Tutorial/closeButton",
				"click GUI/Tutorial/closeButton", "click GUI/Tutorial/closeButton", "click GUI/MainGui/TimeFrame/ButtonFF", "frames 3000");
			// About a day at fast forward must have published news, so the snapshot also covers
			// the newspaper.
			Assert.NotEmpty(GameManager.Newspaper.PublishedNews);
			// a spectre's curse, a debuff that a savegame keeps
			GameManager.GetHunterInCar()[0].Profile.GainDebuff(BaseEffect.CreateByID(10, string.Empty, -5));
			game.Run("click Level/HQ*/HQ/Safe");
			// Opening the safe pauses the clock. Because the snapshot contains the time, a running
			// clock could change it between snapshot and save.
			Assert.Equal(GameTime.SimulationSpeed.Pause, GameManager.GameTime.Speed);
			string saved = Snapshot();
			game.Run("click GUI/SavegameDlg/Slot1/SaveButton", "frames 2");
			Assert.False(Gui.SavegameDlg.Main.activeSelf);

			var next = new Game(1, game.Savegame);
			// Slot 2 was never written, so its load button is disabled and the click only shows up
			// as a report in the output.
			string slots = next.Run("click GUI/SplashScreen/Load", "show GUI/SavegameDlg", "click GUI/SavegameDlg/Slot2/LoadButton");
			// The filled slot is labelled with the city and the localized difficulty.
			Assert.Contains("Cologne - " + GameManager.Localization.GetString("LevelHard"), Gui.SavegameDlg.Slot1.TextLabel.text);
			Assert.Equal(GameManager.Localization.GetString("EmptySavegame"), Gui.SavegameDlg.Slot2.TextLabel.text);
			Assert.Contains("LoadButton is disabled", slots);
			next.Run("click GUI/SavegameDlg/Slot1/LoadButton", "frames 5");

			// The load must restore every snapshot field: city, car, fuel, phase, money, day
			// count, difficulty, HQ, time, first HQ visit, all five inventories and the news.
			Assert.Equal(saved, Snapshot());
			Assert.Equal(SceneManager.Scene.HQ, GameManager.SceneManager.CurrentScene);
			Assert.True(Gui.MainGui.Main.activeSelf);
			Assert.False(Gui.SplashScreen.Main.activeSelf);
			Assert.False(Gui.Tutorial.Main.activeSelf);
		}

		/// <summary>
		/// Quitting to the menu from the smartphone must undo the running game: splash screen
		/// shown, GameStarted cleared, the Credits scene loaded, seats and car inventory emptied
		/// and the first car selected again.
		/// </summary>
		[Fact]
		public void BackToTheMenuResetsTheGameForANewOne()
		{
			var game = Game.NewGame();
			game.Run("click GUI/MainGui/Smartphone/HomePage/Quit", "click GUI/Quit/BackToMenu", "frames 2");

			Assert.True(Gui.SplashScreen.Main.activeSelf);
			Assert.False(Gui.MainGui.Main.activeSelf);
			Assert.False(GameManager.ContainsState(GameManager.GameState.GameStarted));
			Assert.Equal(SceneManager.Scene.Credits, GameManager.SceneManager.CurrentScene);
			Assert.Empty(GameManager.CarSeats.Contents);
			Assert.Empty(GameManager.CarInventory.Contents);
			Assert.Same(GameManager.Cars[0], GameManager.CurrentCar);

			// the clock runs on after "No" in the quit dialog, but the new game starts on the first morning
			game.Run("click GUI/SplashScreen/Quit", "click GUI/Quit/No", "frames 300");
			// A new game in San Francisco with the default hunter selection; the 300 frames just
			// run in the menu must not have moved its clock.
			game.Run("click GUI/SplashScreen", "click GUI/CitySelection/SanFrancisco", "click GUI/HunterSelection/Start", "frames 5");
			Assert.Equal(GameManager.City.SanFrancisco, GameManager.CurrentCity);
			// The window is five minutes wide so that the five frames after Start still fall
			// inside it.
			Assert.InRange(GameManager.GameTimeSimulator.DateTime, new System.DateTime(2014, 1, 1, 8, 0, 0), new System.DateTime(2014, 1, 1, 8, 5, 0));
			// One hunter and three car items, i.e. only the starting equipment, with nothing
			// carried over from the game that was quit.
			Assert.Single(GameManager.GetHunterInCar());
			Assert.Equal(3, GameManager.CarInventory.Contents.Count);
		}

		/// <summary>
		/// The dialog pauses time, and "No" closes it and restores Normal speed. "Yes" is observed
		/// through EngineLoop.QuitRequested.
		/// </summary>
		[Fact]
		public void TheQuitDialogPausesTheGameAndQuitsOnYes()
		{
			var game = Game.NewGame();
			game.Run("click GUI/MainGui/Smartphone/HomePage/Quit");
			Assert.True(Gui.Quit.Main.activeSelf);
			Assert.Equal(GameTime.SimulationSpeed.Pause, GameManager.GameTime.Speed);

			game.Run("click GUI/Quit/No");
			Assert.False(Gui.Quit.Main.activeSelf);
			Assert.Equal(GameTime.SimulationSpeed.Normal, GameManager.GameTime.Speed);

			game.Run("click GUI/MainGui/Smartphone/HomePage/Quit", "click GUI/Quit/Yes");
			Assert.True(EngineLoop.QuitRequested);
		}

		/// <summary>
		/// Over 30 frames the credits text must rise, meaning its local y grows. Each of Space,
		/// Escape and mouse button 0 must close the credits back to the splash screen. The loop
		/// reopens the credits after each close, so every input is tried on an open window.
		/// </summary>
		[Fact]
		public void TheCreditsScrollAndCloseByKeyOrClick()
		{
			var game = new Game();
			game.Run("click GUI/SplashScreen/Credits");
			Assert.True(Gui.Credits.Main.activeSelf);
			Assert.False(Gui.SplashScreen.Main.activeSelf);
			Transform text = Commands.Find("GUI/Credits/Text").transform;
			float start = text.localPosition.y;
			game.Run("frames 30");
			Assert.True(text.localPosition.y > start);

			foreach (string close in new[] { "key Space", "key Escape", "mouse 0" })
			{
				game.Run(close);
				Assert.False(Gui.Credits.Main.activeSelf);
				Assert.True(Gui.SplashScreen.Main.activeSelf);
				game.Run("click GUI/SplashScreen/Credits");
			}
		}

		/// <summary>
		/// On the splash screen Escape toggles the options and the BlockOtherMenues state; the two
		/// frames let the close finish. In a running game Escape alone does not open them: they are
		/// reached from the smartphone, pause time while open and restore Normal speed on Close.
		/// </summary>
		[Fact]
		public void TheOptionsOpenByEscapeInTheMenuAndFromTheSmartphoneInTheGame()
		{
			var game = new Game();
			game.Run("key Escape");
			Assert.True(Gui.Options.Opened());
			Assert.True(GameManager.ContainsState(GameManager.GameState.BlockOtherMenues));
			game.Run("key Escape", "frames 2");
			Assert.False(Gui.Options.Opened());
			Assert.False(GameManager.ContainsState(GameManager.GameState.BlockOtherMenues));

			game.Run("click GUI/SplashScreen", "click GUI/CitySelection/London", "click GUI/HunterSelection/Start", "frames 5", "key Escape");
			Assert.False(Gui.Options.Opened());
			game.Run("key Escape", "click GUI/MainGui/Smartphone/HomePage/Options");
			Assert.True(Gui.Options.Opened());
			Assert.Equal(GameTime.SimulationSpeed.Pause, GameManager.GameTime.Speed);
			game.Run("click GUI/Options/Close");
			Assert.False(Gui.Options.Opened());
			Assert.Equal(GameTime.SimulationSpeed.Normal, GameManager.GameTime.Speed);
		}

		[Fact]
		public void TheVolumesAreKeptForTheNextStart()
		{
			var game = new Game();
			// Music 0.3, sound 0.8 and voice off, then Escape closes the options; the values take
			// effect at once and are compared to two decimals.
			game.Run("key Escape", "slide GUI/Options/MusicVolume 0.3", "slide GUI/Options/SoundVolume 0.8", "click GUI/Options/VoiceOff", "key Escape");
			Assert.Equal(0.3f, GameManager.MusicLoop.GetComponent<AudioSource>().volume, 2);
			Assert.Equal(0.8f, GameManager.SoundManager.SoundEffectVolume, 2);
			Assert.Equal(0f, GameManager.SoundManager.VoiceVolume);

			var next = new Game(1, game.Savegame);
			// The sound effect volume is restored at the second start before any input, while the
			// sliders are checked only once the options are opened.
			Assert.Equal(0.8f, GameManager.SoundManager.SoundEffectVolume, 2);
			next.Run("key Escape");
			Assert.Equal(0.3f, Gui.Options.MusicVolume.sliderValue, 2);
			Assert.Equal(0.8f, Gui.Options.SoundVolume.sliderValue, 2);
			Assert.Equal(0f, Gui.Options.VoiceVolume.sliderValue);
		}

		/// <summary>
		/// Picking German only shows a warning and keeps "eng" for this run, while the shoutout
		/// language switches to "fra" at once. At the next start both choices are active and
		/// checked, and the display label comes up in the new language.
		/// </summary>
		[Fact]
		public void TheLanguageChangesAtTheNextStartAndTheShoutoutLanguageAtOnce()
		{
			var game = new Game();
			game.Run("key Escape", "click GUI/Options/Language/LangDE", "click GUI/Options/ShoutoutLanguage/LangShoutFR");
			Assert.Equal(GameManager.Settings.GetString("LanguageWarningGerman"), Gui.Options.ChangeLanguageWarning.text);
			Assert.Equal("eng", GameManager.Localization.CurrentLanguage);
			Assert.Equal("fra", GameManager.Localization.CurrentShoutoutLanguage);

			var next = new Game(1, game.Savegame);
			Assert.Equal("deu", GameManager.Localization.CurrentLanguage);
			Assert.Equal("fra", GameManager.Localization.CurrentShoutoutLanguage);
			next.Run("key Escape");
			Assert.True(Gui.Options.LangDE.isChecked && Gui.Options.LangShoutFR.isChecked && !Gui.Options.LangGB.isChecked);
			Assert.Equal("Vollbild", Gui.Options.DisplayLabel.text);
		}

		[Fact]
		public void TheDisplayModeSwitchesBetweenFullscreenAndWindowed()
		{
			var game = new Game();
			// the button offers the other mode
			game.Run("key Escape", "click GUI/Options/DisplayMode");
			// After the click the screen is fullscreen, and both the sprite and the label offer
			// the windowed mode; the next click reverses all three.
			Assert.True(Screen.fullScreen);
			Assert.Equal("GUI-Options-Mode-Window", Gui.Options.DisplayMode.spriteName);
			Assert.Equal(GameManager.Localization.GetString("DisplayWindowed"), Gui.Options.DisplayLabel.text);
			game.Run("click GUI/Options/DisplayMode");
			Assert.False(Screen.fullScreen);
			Assert.Equal("GUI-Options-Mode-Fullscreen", Gui.Options.DisplayMode.spriteName);
			Assert.Equal(GameManager.Localization.GetString("DisplayFullscreen"), Gui.Options.DisplayLabel.text);
			// the checkbox starts checked: unchecking it does nothing, checking it again goes windowed
			game.Run("click GUI/Options/DisplayMode");
			// The third click on the button returned to fullscreen, which is the state in which
			// the checkbox is tested.
			game.Run("click GUI/Options/Windowed");
			Assert.True(Screen.fullScreen);
			game.Run("click GUI/Options/Windowed");
			Assert.False(Screen.fullScreen);
		}

		/// <summary>
		/// The interface height goes linearly from the screen height at slider 0 to a quarter of it
		/// at slider 1: height = H - round((H - H/4) * s). For H = 1080, 2-on-1 sets s = 2/3,
		/// giving 1080 - round(810 * 2/3) = 540, and s = 1 gives 270. H/4 is integer division.
		/// </summary>
		[Fact]
		public void TheScalingSetsTheHeightOfTheInterface()
		{
			var game = new Game();
			UIRoot root = Gui.GUIRoot;
			Assert.Equal(Screen.height, root.manualHeight);
			game.Run("key Escape", "click GUI/Options/Scale2on1");
			Assert.Equal(Screen.height - Mathf.RoundToInt((Screen.height - Screen.height / 4) * 2f / 3f), root.manualHeight);
			Assert.Equal(2f / 3f, Gui.Options.Scaling.sliderValue, 2);
			game.Run("slide GUI/Options/Scaling 1");
			Assert.Equal(Screen.height / 4, root.manualHeight);
		}

		/// <summary>
		/// Both an empty paste and a typed code end in refusal. The dialog stays open, no "Serial"
		/// entry reaches the global savegame data, and IsRegistered stays false. The Unregistered
		/// panel remains, and Buy opens the localized link, reported in the output as "OpenURL".
		/// </summary>
		[Fact]
		public void EverySerialNumberIsRefusedAndTheGameStaysUnregistered()
		{
			var game = new Game();
			game.Run("click GUI/SplashScreen/Unregistered/EnterSerial");
			Assert.True(Gui.SerialNumber.Main.activeSelf);
			Assert.False(Gui.SerialNumber.ErrorLabel.gameObject.activeSelf);

			// an empty clipboard pasted, then a well-formed code with a store ID
			game.Run("click GUI/SerialNumber/Paste", "click GUI/SerialNumber/Enter");
			Assert.True(Gui.SerialNumber.ErrorLabel.gameObject.activeSelf);
			Assert.Equal(GameManager.Localization.GetString("SerialNumberInvalid"), Gui.SerialNumber.ErrorLabel.text);
			game.Run("type GUI/SerialNumber/Input 1A2B-3C4D-5E6F-0042", "click GUI/SerialNumber/Enter", "frames 30");
			Assert.True(Gui.SerialNumber.Main.activeSelf);
			Assert.False(GameManager.Savegames.ContainsGlobalSingleton("Serial"));
			Assert.False(GameManager.IsRegistered(true));
			// the online update check runs only for a registered copy
			Assert.False(OnlineUpdateManager.Instance.UpdateRoutine);
			Assert.False(OnlineUpdateManager.Instance.Finished);
			Assert.False(Gui.Updater.Main.activeSelf);

			game.Run("click GUI/SerialNumber/Close");
			Assert.False(Gui.SerialNumber.Main.activeSelf);
			Assert.True(Gui.SplashScreen.Unregistered.activeSelf);
			Assert.False(Gui.SplashScreen.Registered.activeSelf);
			Assert.Contains("OpenURL " + GameManager.Localization.GetString("BuyLink"), game.Run("click GUI/SplashScreen/Unregistered/Buy"));
		}

		/// <summary>
		/// Compares what the boot loaded with the game database. The counts of HQs, cars, weapons,
		/// traps, sensors and other items must match their tables, and the weapons' abilities
		/// summed must match the WeaponAbilities rows. Car IDs must run 1..N in order. The HQ
		/// inventory gets the storage slots of the HQ with the lowest ID, and the current car is
		/// the DefaultCar setting.
		/// </summary>
		[Fact]
		public void TheBootLoadsTheHeadquartersCarsAndItemsOfTheGameDatabase()
		{
			new Game();
			Assert.Equal(Count("Headquarter"), GameManager.HQs.Count);
			Assert.Equal(GameManager.GameDb.QueryGeneric("SELECT BasicStorageSlots FROM Headquarter ORDER BY ID").rows[0].Get<int>("BasicStorageSlots"), GameManager.HQInventory.Slots);
			Assert.Equal(Enumerable.Range(1, Count("Cars")), GameManager.Cars.Select(c => c.Stats.ID));
			Assert.Equal(GameManager.Settings.GetInteger("DefaultCar"), GameManager.CurrentCar.Stats.ID);
			Assert.Equal(Count("Weapons"), GameManager.Items.Weapons.Count);
			Assert.Equal(Count("Traps"), GameManager.Items.Traps.Count);
			Assert.Equal(Count("Sensors"), GameManager.Items.Sensors.Count);
			Assert.Equal(Count("OtherItems"), GameManager.Items.OtherItems.Count);
			Assert.Equal(Count("WeaponAbilities"), GameManager.Items.Weapons.Sum(w => w.SpecialAbilities.Count));
		}

		static int Count(string table)
		{
			// Counts the rows of the named table under the alias Anzahl and reads it from the
			// first row; the table name is pasted into the SQL text as given.
			return GameManager.GameDb.QueryGeneric("SELECT Count(*) Anzahl FROM " + table).rows[0].Get<int>("Anzahl");
		}

		/// <summary>
		/// With S and A the maximum strength and aim, S * 10 strength experience lifts current
		/// strength to S + 1 and gives one learned point. For S = 10 that is 100 experience and a
		/// strength of 11. Setting the points one above the level-up threshold makes level 2: the
		/// strength limit rises to S + 2, current strength follows, aim goes from A - 5 to A - 4,
		/// sanity is refilled and the one surplus point remains.
		/// </summary>
		[Fact]
		public void ALevelUpRaisesTheLimitsBeforeTheValues()
		{
			Game.NewGame();
			HunterProfile profile = GameManager.GetHunterInCar()[0].Profile;
			int strength = profile.Strength.Max, aim = profile.Aim.Max;
			profile.CurrentAim -= 5;

			profile.GainEP(HunterProfile.ProfileValue.Strength, 10 * strength);
			Assert.Equal(strength + 1, profile.CurrentStrength);
			Assert.Equal(1, profile.LearnedPoints);

			profile.LearnedPoints = GameManager.Settings.GetInteger("LevelUpPointsRequired") + 1;
			Assert.Equal(2, profile.Level);
			Assert.Equal(strength + 2, profile.CurrentStrength);
			Assert.Equal(strength + 2, profile.Strength.Max);
			Assert.Equal(aim - 4, profile.CurrentAim);
			Assert.Equal(profile.Sanity.Max, profile.CurrentSanity);
			Assert.Equal(1, profile.LearnedPoints);
		}
	}
}
