using UnityEngine;
using Selnotor.Ghostcontrol.GameMechanics;

namespace Selnotor.Ghostcontrol.Management
{
	// asks whether to quit; the time stands still while it is open
	[System.Serializable]
	public class Quit {
		public GameObject Main;

		public void Show() {
			GameManager.GuiReference.MainGui.TimeFrame.DisableControls();
			GameManager.GameTime.Speed = GameTime.SimulationSpeed.Pause;
			Main.SetActive(true);
		}
		/// <summary>
		/// Closing does not undo the pause or the disabled controls that Show set.
		/// </summary>
		public void Hide() {
			Main.SetActive(false);
		}
	}
}
