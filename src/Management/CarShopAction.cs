/*
 * Buys a car when its shop button is clicked. If the money suffices, it withdraws the cost, makes
 * the car current, fills it up, grants the achievement for a flying car and refreshes the car
 * store. Otherwise it plays a fail sound and shows a no-money message.
 */
using Selnotor.Ghostcontrol.GameMechanics;
using UnityEngine;

namespace Selnotor.Ghostcontrol.Management
{
	/// <summary>
	/// The buy button of a car at the car dealer.
	/// </summary>
	public class CarShopAction : MonoBehaviour
	{
		public enum ShopAction
		{
			None,
			Buy
		}

		public ShopAction Action;
		public Car Car;

		private void OnClick()
		{
			// A button set to None ignores clicks.
			if (Action != ShopAction.Buy)
				return;

			// Affordability is checked before Withdraw, so the car only changes hands when the
			// cost can be paid.
			if (GameManager.Finances.CanAfford(Car.Stats.Costs))
			{
				GameManager.Finances.Withdraw(Car.Stats.Costs);
				GameManager.CurrentCar = Car;
				Car.FillUp();

				if (Car.Stats.IsFlying)
					GameManager.AchievementController.AchievementHubschrauber();

				GameManager.GuiReference.Stores.CarStore.Update();
			}
			else
			{
				GameManager.SoundManager.Play2DSound(Sounds.PathNotFound, SoundGroup.Effects);
				GameManager.ScrollingCombatText.HUDText(GameManager.Localization.GetString("NotEnoughMoney"), Color.white, 1f);
			}
		}
	}
}
