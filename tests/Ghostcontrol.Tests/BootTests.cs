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
			var game = new Game();
			Assert.True(GameManager.GuiReference.SplashScreen.Main.activeSelf);
			Assert.False(GameManager.GuiReference.Options.Main.activeSelf);
			Assert.False(GameManager.GuiReference.BattleGui.Main.activeSelf);
			Assert.Contains(GameManager.Settings.GetInteger("StartingMoney").ToString(), GameManager.GuiReference.MainGui.Budget.CurrentValue.text);

			game.Run("click GUI/SplashScreen");
			Assert.True(GameManager.GuiReference.CitySelection.Main.activeSelf);
			game.Run("click GUI/CitySelection/Cologne", "click GUI/HunterSelection/portrait2", "click GUI/HunterSelection/Start", "frames 5");

			Assert.Equal(GameManager.City.Cologne, GameManager.CurrentCity);
			Assert.True(GameManager.ContainsState(GameManager.GameState.GameStarted));
			Assert.True(GameManager.MarkerManager.GetMarker().Team.activeInHierarchy);
			Assert.Single(GameManager.GetHunterInCar());
		}
	}
}
