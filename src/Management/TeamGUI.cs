using System.Collections.Generic;
using UnityEngine;

namespace Selnotor.Ghostcontrol.Management
{
	// the portraits of the team (hunter index 0 to 2)
	[System.Serializable]
	public class TeamGUI {
		public GameObject Main;
		public HunterGUI Hunter1 = new HunterGUI();
		public HunterGUI Hunter2 = new HunterGUI();
		public HunterGUI Hunter3 = new HunterGUI();
		// frame around the portrait of the selected hunter
		public UISprite TeamSelector;

		/// <summary>
		/// Index 0 to 2 gives a panel; any other index gives null, which ShowHunters never passes.
		/// </summary>
		public HunterGUI HunterGUIByIndex(int index) {
			switch (index) {
				case 0:
					return Hunter1;
				case 1:
					return Hunter2;
				case 2:
					return Hunter3;
				default:
					return null;
			}
		}
		public void Show() {
			Main.SetActive(true);
			ShowHunters();
		}
		// a panel for each seated hunter, with his name, portrait and bars
		public void ShowHunters() {
			List<Hunter> hunters = GameManager.ActiveHunters();
			// All three slots are visited so empty seats are hidden; with two hunters, Hunter3 is
			// hidden.
			for (int i = 0; i < 3; i++) {
				if (i < hunters.Count) {
					HunterGUIByIndex(i).Show();
					hunters[i].UpdateAll();
				}
				else
					HunterGUIByIndex(i).Hide();
			}
		}
		public void Hide() {
			Hunter1.Hide();
			Hunter2.Hide();
			Hunter3.Hide();
			Main.SetActive(false);
		}
	}
}
