/*
 * Shows, hides or toggles the Main panel. Showing it also selects the Input field, so typing goes
 * straight into it.
 */
using UnityEngine;

namespace Selnotor.Ghostcontrol.Management
{
	[System.Serializable]
	public class Console {
		public GameObject Main;
		public UIInput Input;
		
		public void Show() {
			Main.SetActive(true);
			Input.selected = true;
		}
		public void Hide() {
			Main.SetActive(false);
		}
		public void Toggle() {
			if (Main.activeSelf)
				Hide ();
			else
				Show(); 
		}
	}
}
