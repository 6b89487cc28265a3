/*
 * Shows and hides the car frame panel by toggling its Main object.
 */
using UnityEngine;

namespace Selnotor.Ghostcontrol.Management
{
	// shown while the car drives
	[System.Serializable]
	public class CarFrame {
		public GameObject Main;

		public void Show() {
			Main.SetActive(true);
		}
		public void Hide() {
			Main.SetActive(false);
		}
	}
}
