/*
 * Loads the save slot set on this object when it is clicked, then closes the save dialog and the
 * splash screen and brings up the HQ, main GUI and battle log.
 */
using UnityEngine;

namespace Selnotor.Ghostcontrol.Interface
{
	public class LoadSavegame : MonoBehaviour
	{
		public int Slot;

		private void OnClick()
		{
			// CurrentHQID is read only after Load has run.
			Management.GameManager.Savegames.Load(Slot);
			Management.GameManager.GuiReference.SavegameDlg.Hide();

			Management.GameManager.GuiReference.HideSplashScreen();

			Management.GameManager.SwitchHQ(Management.GameManager.CurrentHQID);
			Management.GameManager.GuiReference.MainGui.Show();

			Management.GameManager.BattleLog.Show();
			Management.GameManager.GuiReference.Battlelog.Show();
			Management.GameManager.BattleLog.Activate();

			// The simulation is left running at normal speed once the game view is up.
			Management.GameManager.GameTime.Speed = GameMechanics.GameTime.SimulationSpeed.Normal;
		}
	}
}
