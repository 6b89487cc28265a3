/*
 * Holds the fuel bar panel and its slider; MainGUI shows and hides Main.
 */
using UnityEngine;

namespace Selnotor.Ghostcontrol.Management
{
	[System.Serializable]
	public class FuelBarFrame {
		public GameObject Main;
		public UISlider FuelBar;
	}
}
