using Selnotor.Ghostcontrol.GameMechanics;
using UnityEngine;

namespace Selnotor.Ghostcontrol.Management
{
	/// <summary>
	/// A row of the car dealer (the CarStore's ShopPrefab): the car, its description and the buy button.
	/// </summary>
	public class CarShopItem : MonoBehaviour
	{
		/// <summary>
		/// The car this row shows. The buying itself is done by the CarShopAction on Button.
		/// </summary>
		public Car Car;
		public UISprite CarIcon;
		public UILabel Text;

		// carries the CarShopAction
		public GameObject Button;
		public UILabel ButtonCaption;
	}
}
