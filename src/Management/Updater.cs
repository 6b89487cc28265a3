/*
 * Shows or hides the Main panel, adding the BlockOtherMenues state while it is open and removing
 * it through the delayed call on hide.
 */
using UnityEngine;

namespace Selnotor.Ghostcontrol.Management
{
	[System.Serializable]
	public class Updater {
		public GameObject Main;
		public UILabel UpdateInfo;
		

		public Updater ()
		{
		}
		
		public void Show() {
			Debug.Log ("show updater");
			Main.SetActive (true);
			GameManager.AddState (GameManager.GameState.BlockOtherMenues);
		}
		
		public void Hide() {
			GameManager.RemoveStateDelayed (GameManager.GameState.BlockOtherMenues);
			Main.SetActive (false);
		}
	}
}
