/*
 * Saves into the slot set on this object on click, refreshes the dialog in save mode and then
 * hides it.
 */
using UnityEngine;

namespace Selnotor.Ghostcontrol.Interface
{
	public class SaveCurrentGame : MonoBehaviour
	{
		public int Slot;

		private void OnClick()
		{
			Management.GameManager.Savegames.Save(Slot);
			Management.GameManager.GuiReference.SavegameDlg.Update(true);
			Management.GameManager.GuiReference.SavegameDlg.Hide();
		}
	}
}
