using UnityEngine;

namespace Selnotor.Ghostcontrol.Management
{
	// the damage done to the building in the battle
	[System.Serializable]
	public class DamageMeter {
		/// <summary>
		/// Toggled by Show and Hide, so it must be assigned before either runs.
		/// </summary>
		public GameObject Main;
		public UISlider Slider;

		public void Show() {
			Main.SetActive(true);
		}
		public void Hide() {
			Main.SetActive(false);
		}
	}
}
