using UnityEngine;

namespace Selnotor.Ghostcontrol.Management
{
	// the dialog to enter the serial number
	[System.Serializable]
	public class SerialNumber {
		public GameObject Main;
		// shown when the serial number is wrong
		public UILabel ErrorLabel;

		/// <summary>
		/// The error label is hidden on every open, so an earlier failure message does not carry
		/// over.
		/// </summary>
		public void Show() {
			ErrorLabel.gameObject.SetActive(false);
			Main.SetActive(true);
		}
		public void Hide() {
			Main.SetActive(false);
			// opened from the splash screen: go back to it
			if (!GameManager.ContainsState(GameManager.GameState.GameStarted))
				GameManager.GuiReference.ShowSplashScreen();
		}
	}
}
