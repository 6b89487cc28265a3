using UnityEngine;

namespace Selnotor.Ghostcontrol.Management
{
	// the time-out dialog; its button quits the game
	[System.Serializable]
	public class Timeout {
		public GameObject Main;

		/// <summary>
		/// Hiding Main also hides the quit button inside it.
		/// </summary>
		public void Hide() {
			Main.SetActive(false);
		}
	}
}
