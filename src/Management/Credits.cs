/*
 * Opens and closes the credits panel. It remembers whether it was opened from the splash screen,
 * so that Hide can bring that screen back.
 */
using UnityEngine;

namespace Selnotor.Ghostcontrol.Management
{
	[System.Serializable]
	public class Credits {
		public GameObject Main;
		bool openedFromSplash;

		public void Show(bool openFromSplash) {
			openedFromSplash = openFromSplash;
			if (openFromSplash)
				GameManager.GuiReference.HideSplashScreen();
			Main.SetActive(true);
		}
		public void Hide() {
			Main.SetActive(false);
			if (openedFromSplash)
				GameManager.GuiReference.ShowSplashScreen();
			// Reset so that a later Hide without a fresh Show doesn't reopen the splash screen.
			openedFromSplash = false;
		}
	}
}
