/*
 * Boots the game and walks the new-game screens as a player does (splash, city, portrait,
 * difficulty, name, start), then checks what the new game sets up: city, the leader's profile,
 * difficulty, HUD, weekly costs and the starting kit.
 */
using System.Linq;
using Selnotor.Ghostcontrol.Management;
using UnityEngine;
using Xunit;

namespace Ghostcontrol.Tests
{
	public class BootTests
	{
		[Fact]
		public void BootsToTheSplashScreenAndStartsANewGameOnTheCityMap()
		{
			// Built without NewGame, the game stops at the splash screen.
			var game = new Game();
			Assert.True(GameManager.GuiReference.SplashScreen.Main.activeSelf);
			Assert.False(GameManager.GuiReference.Options.Main.activeSelf);
			Assert.False(GameManager.GuiReference.BattleGui.Main.activeSelf);
			Assert.Contains(GameManager.Settings.GetInteger("StartingMoney").ToString(), GameManager.GuiReference.MainGui.Budget.CurrentValue.text);
			Assert.Equal(0.5f, GameManager.SoundManager.SoundEffectVolume);
			Assert.NotNull(OnlineUpdateManager.Instance);

			game.Run("click GUI/SplashScreen");
			Assert.True(GameManager.GuiReference.CitySelection.Main.activeSelf);
			game.Run("click GUI/CitySelection/Cologne", "click GUI/HunterSelection/portrait2", "click GUI/HunterSelection/hard");
			// Read before starting, to compare with the leader's PortraitIndex.
			int portrait = int.Parse(GameManager.GuiReference.HunterSelection.portrait2.spriteName);
			// the portrait's name is deleted and the leader's typed
			game.Run("type GUI/HunterSelection/Input");
			// One Backspace per character already in the field, so it is empty whatever name the
			// portrait filled in.
			game.Run(GameManager.GuiReference.HunterSelection.Input.text.Select(c => "key Backspace").ToArray());
			game.Run("type GUI/HunterSelection/Input Ada Byron", "click GUI/HunterSelection/Start", "frames 5");

			Assert.Equal(GameManager.City.Cologne, GameManager.CurrentCity);
			Assert.True(GameManager.ContainsState(GameManager.GameState.GameStarted));
			Assert.True(GameManager.MarkerManager.GetMarker().Team.activeInHierarchy);
			Assert.Single(GameManager.GetHunterInCar());
			Assert.Equal(portrait, GameManager.GetHunterInCar()[0].Profile.PortraitIndex);
			Assert.Equal("Ada Byron", GameManager.GetHunterInCar()[0].Profile.Name);
			Assert.Equal("schwer", GameManager.BattleManager.difficulty);
			MainGUI hud = GameManager.GuiReference.MainGui;
			Assert.Equal("BudgetCologne", hud.Budget.BugetSack.spriteName);
			Assert.True(hud.FuelBar.Main.activeSelf);
			// Rent plus the only hunter's salary; the HUD shows the balance left after them.
			int weeklyCosts = GameManager.CurrentHQ.Rent + GameManager.GetHunterInCar()[0].Profile.Salary;
			Assert.Equal(GameManager.Finances.GetColoredMoneyText(GameManager.Finances.Balance - weeklyCosts), hud.Budget.EndOfWeekValue.text);
			Assert.Contains("OnGameStart", GameObject.FindGameObjectWithTag("AI/Cologne").GetComponent<PlayMakerFSM>().Fsm.ReceivedEvents);
			// the starting kit: a weapon and two traps in the car, an item on the leader
			Assert.Equal(new[] { 8, 3, 3 }, GameManager.CarInventory.Contents.OrderBy(c => c.Key).Select(c => c.Value.ID));
			Assert.Equal(6, GameManager.GetHunterInCar()[0].Profile.Inventory.Contents.Values.Single().ID);
		}
	}
}
