/*
 * Groups the city-map HUD panels and shows or hides them by toggling their Main objects.
 */
using UnityEngine;

namespace Selnotor.Ghostcontrol.Management
{
	// the city map HUD
	[System.Serializable]
	public class MainGUI {
		public GameObject Main;
		public TimeFrame TimeFrame = new TimeFrame();
		public Budget Budget = new Budget();
		public FuelBarFrame FuelBar = new FuelBarFrame();
		public CarFrame CarFrame = new CarFrame();
		public PhoneCall PhoneCall = new PhoneCall();
		public Smartphone Smartphone = new Smartphone();

		/// <summary>
		/// The budget is switched on explicitly because activating Main doesn't reactivate a child
		/// object that was deactivated on its own.
		/// </summary>
		public void Show() {
			Main.SetActive(true);
			// hidden during a battle
			Budget.Main.SetActive(true);
		}
		public void Hide() {
			Main.SetActive(false);
		}
		public void ShowFuelBar() {
			FuelBar.Main.SetActive(true);
		}
		public void HideFuelBar() {
			FuelBar.Main.SetActive(false);
		}
		public void HideTimeFrame() {
			TimeFrame.Main.SetActive(false);
		}
	}
}
