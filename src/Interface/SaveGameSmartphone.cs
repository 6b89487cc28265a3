/*
 * Opens the savegame dialog in save mode from the smartphone button. The checks run in this order:
 * outside the HQ scene a notice says saving works only there, then a blocking menu or game-over
 * shows the blocked notice, then an open store silently ends the click.
 */
using UnityEngine;

namespace Selnotor.Ghostcontrol.Interface
{
	public class SaveGamesSmartphone : MonoBehaviour
	{
		private void OnClick()
		{

			if (Management.GameManager.SceneManager.CurrentScene != Management.SceneManager.Scene.HQ)
			{
				Management.GameManager.ScrollingCombatText.HUDText(Management.GameManager.Localization.GetString("SCTOnlyInHQ"), Color.white, 0.5f);
				return;
			}

			if (Management.GameManager.ContainsState(Management.GameManager.GameState.BlockOtherMenues) || Management.GameManager.GuiReference.GameOver.Main.activeInHierarchy)
			{
				Management.GameManager.ScrollingCombatText.HUDText(Management.GameManager.Localization.GetString("SCTBlockedWindow"), Color.white, 0.5f);
				return;
			}
			if (Management.GameManager.ContainsState(Management.GameManager.GameState.StoreOpened))
				return;

			// These are the same calls OpenSavegameDlg makes when SaveMode is set.
			Management.GameManager.GuiReference.SavegameDlg.Update(true);
			Management.GameManager.GuiReference.SavegameDlg.Show(true);
			Management.GameManager.PlayGUIClick();
		}
	}
}
