/*
 * Shows the fuel panel. Show resets the cursor, blocks other menus, fills every label through
 * UpdateGasPrices and activates the panel. Close hides the panel. It also removes the store state,
 * sets the game speed back to normal, plays a click and re-enables the marker's team object. Hide
 * only resets the cursor, releases the menu block with a delay and deactivates the panel.
 */
using System;
using System.Text;

using UnityEngine;
using Garvetra.Core;
using Garvetra.Helper;

using Selnotor.Ghostcontrol.Interface;
using Selnotor.Ghostcontrol.Inventory;
using Selnotor.Ghostcontrol.GameMechanics;

namespace Selnotor.Ghostcontrol.Management
{
	[Serializable]
	public class GasStation
	{
		public GameObject Main;
		public UILabel Header;
		public UILabel FuelHeader;
		public UILabel FillLevel;
		public UILabel Price;
		public UILabel FillButton;

		public void Show()
		{
			GameManager.CursorManager.ResetToDefault();
			GameManager.AddState(GameManager.GameState.BlockOtherMenues);
			UpdateGasPrices();
			Main.SetActive(true);
		}

		public void UpdateGasPrices()
		{
			Header.text = GameManager.Localization.GetString("GasStationHeader");

			FuelHeader.text = string.Format("{0}{1}{2}", 
				GameManager.Settings.GetString("HighlightBlue"),
				GameManager.Localization.GetString("GasStationFuel"),
				"[-]");

			// Current fuel is floored, so 37.8 litres in a 60 litre tank reads 37 l / 60 l.
			FillLevel.text = string.Format("{0}{1}:[-] {2} l / {3} l",
				GameManager.Settings.GetString("HighlightBlue"),
				GameManager.Localization.GetString("GasStationFillLevel"),
				Mathf.FloorToInt(GameManager.CurrentCar.CurrentFuel),
				GameManager.CurrentCar.Stats.FuelCapacity);

			// The localized format string gets four arguments; the price uses two decimals, so 1.5
			// shows as 1.50 with the current culture's separator.
			Price.text = string.Format(GameManager.Localization.GetString("GasStationPriceFormat"),
				GameManager.Settings.GetString("HighlightBlue"),
				GameManager.Localization.GetString("GasStationPrice"),
				GameManager.CitySpecifics.GetString("CurrencySymbol"),
				(GameManager.Finances.CurrentGasPrice).ToString("0.00")
			);

			FillButton.text = string.Format("{0}{1}", 
				GameManager.CitySpecifics.GetString("CurrencySymbol"),
				GameManager.Finances.FillPrice
			);
		}

		public void Close()
		{
			Hide();
			GameManager.RemoveState(GameManager.GameState.StoreOpened);
			GameManager.GameTime.Speed = GameTime.SimulationSpeed.Normal;
			GameManager.PlayGUIClick();
			GameManager.MarkerManager.GetMarker().Team.SetActive(true);
		}

		public void Hide()
		{
			GameManager.CursorManager.ResetToDefault();
			GameManager.RemoveStateDelayed(GameManager.GameState.BlockOtherMenues);
			Main.SetActive(false);
		}
	}
}
