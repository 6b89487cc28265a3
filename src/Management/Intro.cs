using UnityEngine;

namespace Selnotor.Ghostcontrol.Management
{
	// the intro; a key or a click closes it
	[System.Serializable]
	public class Intro {
		public GameObject Main;

		/// <summary>
		/// Deactivating Main also deactivates every child under it, hiding the whole intro.
		/// </summary>
		public void Hide() {
			Main.SetActive(false);
		}
	}
}
