/*
 * Leaves the splash screen for city selection on click, unless a blocking menu or the game-over
 * screen is open, in which case a half-second floating notice appears instead.
 */
using UnityEngine;

namespace Selnotor.Ghostcontrol.Interface
{
	public class SplashScreenClick : MonoBehaviour
	{
		private void OnClick()
		{
			if (Management.GameManager.ContainsState(Management.GameManager.GameState.BlockOtherMenues) || Management.GameManager.GuiReference.GameOver.Main.activeInHierarchy)
			{
				Management.GameManager.ScrollingCombatText.HUDText(Management.GameManager.Localization.GetString("SCTBlockedWindow"), Color.white, 0.5f);
				return;
			}

			Management.GameManager.GuiReference.HideSplashScreen();
			Management.GameManager.GuiReference.CitySelection.Show();
		}
	}
}
