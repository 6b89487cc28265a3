/*
 * Opens the savegame dialog in the mode set by SaveMode when its tk2d UI item is clicked. Start
 * subscribes Clicked to the item's click event, so the object needs a tk2dUIItem. Clicks are
 * dropped while team management or the store is open, and a blocking menu shows a floating notice.
 */
using UnityEngine;

namespace Selnotor.Ghostcontrol.Interface
{
	public class OpenSavegameDlg : MonoBehaviour
	{
		public bool SaveMode;
		private tk2dUIItem _uiItem;

		private void Start()
		{
			_uiItem = GetComponent<tk2dUIItem>();
			_uiItem.OnClickUIItem += Clicked;
		}

		private void Clicked(tk2dUIItem clickedUIItem)
		{
			if (Management.GameManager.GuiReference.HQ.TeamManagement.Main.activeInHierarchy)
				return;
			if (Management.GameManager.ContainsState(Management.GameManager.GameState.BlockOtherMenues))
			{
				Management.GameManager.ScrollingCombatText.HUDText(Management.GameManager.Localization.GetString("SCTBlockedWindow"), Color.white, 0.5f);
				return;
			}
			if (Management.GameManager.ContainsState(Management.GameManager.GameState.StoreOpened))
				return;

			// SaveMode goes to Update, while Show always gets true.
			Management.GameManager.GuiReference.SavegameDlg.Update(SaveMode);
			Management.GameManager.GuiReference.SavegameDlg.Show(true);
			Management.GameManager.PlayGUIClick();
		}
	}
}
