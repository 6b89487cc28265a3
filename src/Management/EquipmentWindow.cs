using UnityEngine;
using Selnotor.Ghostcontrol.Interface;

namespace Selnotor.Ghostcontrol.Management
{
	// the equipment screen with the inventories of the three hunters
	[System.Serializable]
	public class EquipmentWindow {
		/// <summary>
		/// Hide deactivates only this root; the three hunter references are left as they are.
		/// </summary>
		public GameObject Main;
		public HunterInventoryGUIReference Hunter1;
		public HunterInventoryGUIReference Hunter2;
		public HunterInventoryGUIReference Hunter3;

		public void Hide() {
			Main.SetActive(false);
		}
	}
}
