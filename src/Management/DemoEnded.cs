using UnityEngine;

namespace Selnotor.Ghostcontrol.Management
{
	// shown when the demo is over
	[System.Serializable]
	public class DemoEnded {
		public GameObject Main;

		/// <summary>
		/// This class only hides the object; nothing here shows it again.
		/// </summary>
		public void Hide() {
			Main.SetActive(false);
		}
	}
}
