using UnityEngine;

namespace Selnotor.Ghostcontrol.Management
{
	// shown when the city is free of ghosts
	[System.Serializable]
	public class CityFreed {
		public GameObject Main;

		/// <summary>
		/// Switches the frame off. Nothing in this class switches it on.
		/// </summary>
		public void Hide() {
			Main.SetActive(false);
		}
	}
}
