/*
 * Runs the game clock through the time-frame buttons, frame steps and direct MoveByHours jumps,
 * and checks what hangs on time: daily news and market, the weekly costs and the overdraft game
 * over. It also covers achievements and their popup, tooltips, the console and cheat keys, the
 * objective window and the cursor. NextDay fast-forwards until the date changes, and InTheHQ uses
 * it so the market is filled before the HQ is entered. WeeklyCosts gives the amount the tests
 * expect to be withdrawn.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Selnotor.Ghostcontrol.GameMechanics;
using Selnotor.Ghostcontrol.Inventory;
using Selnotor.Ghostcontrol.Management;
using UnityEngine;
using Xunit;

namespace Ghostcontrol.Tests
{
	// Time, the week's end, achievements, tooltips, game over, console, cheats and the cursor.
	public class TimeTests
	{
		static GuiReferenceCollector Gui
		{
			// Read through GameManager on every access, so assertions see the GUI of the current
			// game.
			get { return GameManager.GuiReference; }
		}

		static int WeeklyCosts()
		{
			// The salaries of the hunters in the car and in the roster, plus the current HQ's
			// rent; market hunters are not counted. Two salaries of 500 and a rent of 1000 give
			// 2000.
			return GameManager.GetHunterInCar().Concat(GameManager.Roster.Contents.Values.Cast<HunterItem>().Select(h => h.ReferencedHunter))
				.Sum(h => h.Profile.Salary) + GameManager.CurrentHQ.Rent;
		}

		static string Tooltip()
		{
			// Reads the label text straight from the scene object that the tooltip shows.
			return Ghostcontrol.Host.Commands.Find("GUI/Tooltip/Text").GetComponent<UILabel>().text;
		}

		// Fast forward to the next midnight, where the news stops the time.
		static void NextDay(Game game)
		{
			int day = GameManager.GameTimeSimulator.DateTime.Day;
			game.Run("click GUI/MainGui/TimeFrame/ButtonFF");
			// At most 40 batches of 100 frames, stopping as soon as the day of the month differs.
			// If it never changes, the loop just ends and the caller's date assertion fails.
			for (int i = 0; i < 40 && GameManager.GameTimeSimulator.DateTime.Day == day; i++)
				game.Run("frames 100");
		}

		/// <summary>
		/// Pause must hold the clock for 120 frames. Play must advance it 10 to 20 game minutes,
		/// and fast forward 3 to 6 times as much. Then, at each of seven midnights, time pauses,
		/// one news item appears and the six market hunters change. Money stays the same until the
		/// seventh midnight, which withdraws the costs once.
		/// </summary>
		[Fact]
		public void TheSpeedButtonsRunTheClockAndEachDayBringsNewsAndMarketAndTheWeekEndPaysTheCosts()
		{
			var game = Game.NewGame();
			game.Run("click GUI/MainGui/TimeFrame/ButtonPause", "frames 10");
			DateTime start = GameManager.GameTimeSimulator.DateTime;
			game.Run("frames 120");
			Assert.Equal(start, GameManager.GameTimeSimulator.DateTime);
			Assert.True(Gui.MainGui.TimeFrame.ButtonPauseActive.enabled);
			game.Run("click GUI/MainGui/TimeFrame/ButtonPlay", "frames 120");
			double played = (GameManager.GameTimeSimulator.DateTime - start).TotalMinutes;
			game.Run("click GUI/MainGui/TimeFrame/ButtonFF", "frames 120");
			// The minutes already played are subtracted, so only the fast forward stretch is
			// compared.
			double fast = (GameManager.GameTimeSimulator.DateTime - start).TotalMinutes - played;
			Assert.InRange(played, 10, 20);
			Assert.InRange(fast, 3 * played, 6 * played);
			Assert.Equal(GameManager.GameTimeSimulator.DateTime.ToString("HH:mm"), Gui.MainGui.TimeFrame.Time.text);

			int money = GameManager.Finances.Balance;
			float gas = GameManager.Finances.CurrentGasPrice;
			string[] market = null;
			for (int day = 1; day <= 7; day++)
			{
				int news = GameManager.Newspaper.PublishedNews.Count;
				NextDay(game);
				Assert.Equal(day + 1, GameManager.GameTimeSimulator.DateTime.Day);
				Assert.Equal(GameTime.SimulationSpeed.Pause, GameManager.GameTime.Speed);
				Assert.Equal(news + 1, GameManager.Newspaper.PublishedNews.Count);
				Assert.NotEmpty(Gui.MainGui.Smartphone.NewspaperContent.Heading.text);
				string[] hunters = GameManager.Market.Contents.Values.Cast<HunterItem>().Select(h => h.ReferencedHunter.Profile.Name).ToArray();
				Assert.Equal(6, hunters.Length);
				// On the first day market is still null, so the check only starts to bite from the
				// second day, comparing the names in order.
				Assert.NotEqual(market, hunters);
				market = hunters;
				if (day < 7)
					Assert.Equal(money, GameManager.Finances.Balance);
			}
			Assert.Equal(money - WeeklyCosts(), GameManager.Finances.Balance);
			// The budget label must show the balance after the withdrawal.
			Assert.Contains((money - WeeklyCosts()).ToString(), Gui.MainGui.Budget.CurrentValue.text);
			Assert.NotEqual(gas, GameManager.Finances.CurrentGasPrice);
			Assert.False(Gui.GameOver.Main.activeSelf);
		}

		// Finances.OnNextDay: every seventh day the costs are withdrawn; the second overdrawn week in a row ends the game, and
		// the game over's button leads back to the menu.
		[Fact]
		public void OnlyTheSecondOverdrawnWeekInARowEndsTheGameAndItsButtonLeadsBackToTheMenu()
		{
			var game = Game.NewGame();
			int costs = WeeklyCosts();
			// Jumps a whole week of game time without running frames. The trace starts at costs +
			// 10: one week gives 10, the next 10 - costs (overdrawn). Depositing 2 * costs and one
			// more week gives 10 again, clearing the flag. From 0, the first overdrawn week is
			// tolerated and the second one ends the game.
			Action week = () => GameManager.GameTimeSimulator.MoveByHours(24 * 7);
			GameManager.Finances.Balance = costs + 10;
			week();
			Assert.Equal(10, GameManager.Finances.Balance);
			Assert.False(GameManager.Finances.HasOverdrawnAccount);
			week();
			Assert.Equal(10 - costs, GameManager.Finances.Balance);
			Assert.True(GameManager.Finances.HasOverdrawnAccount);
			// An overdrawn balance is shown with the minus colour code in front.
			Assert.StartsWith(GameManager.Settings.GetString("CurrencyColorMinus"), Gui.MainGui.Budget.CurrentValue.text);
			GameManager.Finances.Deposit(2 * costs, false);
			week();
			Assert.False(GameManager.Finances.HasOverdrawnAccount);
			GameManager.Finances.Balance = 0;
			week();
			Assert.False(Gui.GameOver.Main.activeSelf);
			week();
			Assert.True(Gui.GameOver.Main.activeSelf);
			// The game over resets the money, the days to the week's end, the GUI and the car
			// seats right away.
			Assert.Equal(GameManager.Settings.GetInteger("StartingMoney"), GameManager.Finances.Balance);
			Assert.Equal(7, GameManager.Finances.RestDaysInWeek);
			Assert.True(Gui.SplashScreen.Main.activeSelf);
			Assert.False(Gui.MainGui.Main.activeSelf);
			Assert.Empty(GameManager.GetHunterInCar());

			game.Run("click GUI/GameOver/BackToMenu", "click GUI/SplashScreen");
			Assert.False(Gui.GameOver.Main.activeSelf);
			Assert.True(Gui.CitySelection.Main.activeSelf);
		}

		// In the HQ on the second day (the market is filled), its tutorial clicked through.
		static Game InTheHQ()
		{
			var game = Game.NewGame();
			NextDay(game);
			// Enters HQ1 on the London map, and the four clicks close its tutorial pages.
			game.Run("click London/Streets/HQ1", "frames 30");
			for (int i = 0; i < 4; i++)
				game.Run("click GUI/Tutorial/closeButton");
			return game;
		}

		[Fact]
		public void FiringTheFirstHunterEarnsAnAchievementThatPopsUpOnceAndIsSaved()
		{
			var game = InTheHQ();
			// The desk opens the team management, which has a tutorial page of its own.
			game.Run("click Level/HQ*/HQ/Desk", "click GUI/Tutorial/closeButton");
			// Each slot button is clicked twice, first on the market slot and then on the roster
			// slot; the roster pair is what fires the hunter and earns the achievement.
			game.Run("click GUI/HQ/TeamManagement/Market/1_Slot/Button", "click GUI/HQ/TeamManagement/Market/1_Slot/Button");
			game.Run("click GUI/HQ/TeamManagement/Roster/1_Slot/Button", "click GUI/HQ/TeamManagement/Roster/1_Slot/Button");
			Assert.True(Gui.Achievements.Main.activeSelf);
			Assert.Equal(GameManager.Localization.GetString("AchievementsHunterFired1Header"), Gui.Achievements.HeaderLabel.text);
			// The second start reads the first run's saved data, where the earned achievement must
			// be stored as a global entry.
			new Game(1, game.Savegame);
			Assert.True(GameManager.Savegames.GetGlobalSingleton<bool>("AchievementHunterFired1"));
		}

		// AchievementController: each achievement is earned once; the popup fades in, stays and fades out.
		[Fact]
		public void AnAchievementIsEarnedOnlyOnceAndItsPopupGoesAgain()
		{
			var game = Game.NewGame();
			var achievements = GameManager.AchievementController;
			// 99999 earns nothing; 100000 earns the money achievement, and 200000 does not earn it
			// again.
			achievements.AchievementMoney(99999);
			Assert.Equal(0, GameManager.Statistics.AchievementsEarned);
			achievements.AchievementMoney(100000);
			achievements.AchievementMoney(200000);
			Assert.Equal(1, GameManager.Statistics.AchievementsEarned);
			// After 90 frames the popup is fully opaque, and 150 frames later it has closed.
			game.Run("frames 90");
			Assert.Equal(1f, Gui.Achievements.AchievePanel.alpha);
			Assert.True(Gui.Achievements.Main.activeSelf);
			game.Run("frames 150");
			Assert.False(Gui.Achievements.Main.activeSelf);
			for (int i = 0; i < 10; i++)
				achievements.FiredHunter();
			// Ten firings bring the total from one to three, so two firing achievements are
			// earned, the second of them HunterFired2.
			Assert.Equal(3, GameManager.Statistics.AchievementsEarned);
			Assert.True(GameManager.Statistics.AchievementHunterFired2);
		}

		[Fact]
		public void TooltipsShowTheMoneyTheHuntersTheCarAndTheItems()
		{
			var game = Game.NewGame();
			game.Run("point GUI/MainGui/Budget");
			// "[-]" closes an NGUI colour span, so the days left follow a coloured value.
			Assert.Contains("[-] days left", Tooltip());
			game = InTheHQ();
			string name = GameManager.GetHunterInCar()[0].Profile.Name;
			game.Run("point GUI/Team/Hunter1");
			Assert.StartsWith(GameManager.Settings.GetString("HighlightGold") + name, Tooltip());
			game.Run("click Level/HQ*/HQ/Car", "point GUI/HQ/EquipmentManagement/CarSprite");
			Assert.Contains(GameManager.CurrentCar.Stats.Name, Tooltip());
			Assert.Contains(" " + GameManager.CitySpecifics.GetString("CarSpeedUnit") + "\n", Tooltip());
			// a weapon: its name and range, with no token left over
			game.Run("point GUI/HQ/EquipmentManagement/CarInv/01_Slot/Icon");
			// The item under key 1 of the car inventory is the one shown in slot 01.
			Weapon weapon = (Weapon)GameManager.CarInventory.Contents[1];
			Assert.StartsWith(GameManager.Settings.GetString("HighlightGreen") + weapon.Name + "[-]\n", Tooltip());
			Assert.Contains(GameManager.Localization.GetString("Range") + ":[-] " + weapon.Range + "\n", Tooltip());
			// The pattern matches a capitalized word in square brackets, while colour ends such as
			// "[-]" do not match.
			Assert.DoesNotMatch(new Regex(@"\[[A-Z]\w*\]"), Tooltip());
			game.Run("point GUI/HQ/EquipmentManagement/Seats/01_Slot/Icon");
			Assert.Contains(name, Tooltip());
			// A right click on the seat opens that hunter's inventory window, and its portrait's
			// tooltip names the hunter too.
			game.Run("click GUI/HQ/EquipmentManagement/Seats/01_Slot/Icon right", "point GUI/HunterInventories/HunterInventoryParent/HunterInventory(Clone)/Portrait");
			Assert.Contains(name, Tooltip());
		}

		// Ctrl+K opens the developer console in a development build, and the line submitted there goes to the script
		// console; in a release build it stays closed.
		[Fact]
		public void TheConsoleOpensInADevelopmentBuildOnly()
		{
			var game = Game.NewGame(developmentBuild: true);
			game.Run("key LeftControl+K", "type GUI/Console/Input help");
			Assert.True(Gui.Console.Main.activeSelf);
			Assert.Contains("Executing \"help\"", game.Run("key Return"));
			Assert.False(Gui.Console.Main.activeSelf);
			game = Game.NewGame();
			// In a release build the host reports the console as hidden when text is typed into
			// it.
			Assert.Contains("is hidden", game.Run("key LeftControl+K", "type GUI/Console/Input help"));
		}

		// F12 takes a screenshot in every build; the cheat keys (A money, F8 six hours) act only in a development build.
		[Fact]
		public void TheCheatKeysActInADevelopmentBuildOnly()
		{
			var game = Game.NewGame(developmentBuild: true);
			int money = GameManager.Finances.Balance;
			DateTime time = GameManager.GameTimeSimulator.DateTime;
			game.Run("key A", "key F8");
			// Both checks allow the frames the keys take: A adds 4000, and F8 moves the clock by
			// 360 to 365 minutes.
			Assert.Equal(money + 4000, GameManager.Finances.Balance);
			Assert.InRange((GameManager.GameTimeSimulator.DateTime - time).TotalMinutes, 360, 365);
			game = Game.NewGame();
			game.Run("key F12", "key A", "key F8");
			Assert.Contains("Screenshot", Gui.Battlelog.Text.text);
			// Money and time are compared with the development game's start values, and the second
			// new game starts from the same ones.
			Assert.Equal(money, GameManager.Finances.Balance);
			Assert.InRange((GameManager.GameTimeSimulator.DateTime - time).TotalMinutes, 0, 5);
		}

		// The story's state machine that reveals and marks the objectives is not here: the code itself shows the objective
		// window when the first mission's completion window closes.
		[Fact]
		public void TheFirstMissionsEndShowsTheTutorialDoneAndTheNextObjective()
		{
			// Sets up and plays through the tutorial battle first, before the completion window is
			// closed.
			var game = Battle.Tutorial();
			Battle.PlayTutorial(game);
			game.Run("click GUI/CompletionWindow/Close", "frames 5");
			Assert.True(Gui.Objective.Main.activeSelf);
			Assert.Contains(GameManager.Localization.GetString("Tutorial"), Gui.Objective.ObjectiveLabel1.text);
			Assert.Contains(GameManager.Localization.GetString("LondonTarget1"), Gui.Objective.ObjectiveLabel2.text);
			// The objective window pauses time while it is open, and closing it restores Normal
			// speed.
			Assert.Equal(GameTime.SimulationSpeed.Pause, GameManager.GameTime.Speed);
			game.Run("click GUI/Objective/Close");
			Assert.False(Gui.Objective.Main.activeSelf);
			Assert.Equal(GameTime.SimulationSpeed.Normal, GameManager.GameTime.Speed);
		}

		[Fact]
		public void TheCursorChangesOverThePlacesOnTheMapAndTheHQDesk()
		{
			var game = Game.NewGame();
			game.Run("point London/Streets/EquipStore");
			// Over the equipment store the cursor texture is "Stats", and over a plain crossing it
			// is null.
			Assert.Equal("Stats", EngineLoop.CursorTexture.name);
			game.Run("point London/Streets/Crossing1");
			Assert.Null(EngineLoop.CursorTexture);
			game = InTheHQ();
			// In the HQ the cursor change over the desk shows up in the command output.
			Assert.Contains("cursor Stats", game.Run("point Level/HQ*/HQ/Desk"));
		}
	}
}
