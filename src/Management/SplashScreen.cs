using UnityEngine;

namespace Selnotor.Ghostcontrol.Management
{
	// the title screen; it shows whether this copy is registered
	[System.Serializable]
	public class SplashScreen {
		public GameObject Main;
		// shown for a registered copy
		public GameObject Registered;
		// the demo notice and the button to enter a serial number
		public GameObject Unregistered;

		/// <summary>
		/// Exactly one of Registered and Unregistered is active afterwards; Main is left as it is.
		/// </summary>
		public void checkState() {
			bool registered = GameManager.IsRegistered(true);
			Registered.SetActive(registered);
			Unregistered.SetActive(!registered);
		}
	}
}
