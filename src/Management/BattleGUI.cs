using UnityEngine;

namespace Selnotor.Ghostcontrol.Management
{
	// the battle HUD
	[System.Serializable]
	public class BattleGUI {
		public GameObject Main;
		// the field marker under the mouse
		public GameObject Marker;
		public HuntingBar HuntingBar = new HuntingBar();
		public DamageMeter DamageMeter = new DamageMeter();

		/// <summary>
		/// Show and Hide switch only Main. Marker is switched separately by the battle code.
		/// </summary>
		public void Show() {
			Main.SetActive(true);
		}
		public void Hide() {
			Main.SetActive(false);
		}
	}
}
