/*
 * Closes the savegame dialog when this object is clicked.
 */
using UnityEngine;

namespace Selnotor.Ghostcontrol.Management
{
	public class HideSavegames : MonoBehaviour
	{
		private void OnClick()
		{
			GameManager.GuiReference.SavegameDlg.Hide();
		}
	}
}
