/*
 * Quits the application on click unless a blocking menu or the game-over screen is open, in which
 * case a half-second floating notice appears at the mouse instead.
 */
using UnityEngine;

namespace Selnotor.Ghostcontrol.Interface
{
	public class QuitApp : MonoBehaviour
	{
		private void OnClick()
		{
			if (Management.GameManager.ContainsState(Management.GameManager.GameState.BlockOtherMenues) || Management.GameManager.GuiReference.GameOver.Main.activeInHierarchy)
			{
				Management.GameManager.ScrollingCombatText.HUDText(Management.GameManager.Localization.GetString("SCTBlockedWindow"), Color.white, 0.5f);
				return;
			}

			Application.Quit();
		}
	}
}
