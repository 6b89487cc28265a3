/*
 * Runs the car dealer screen. Build fills the grid with one shop item per car from
 * GameManager.Cars, in ID order. Update sets each item's caption and button action from the game
 * phase and the current car. Show builds only once, tracked by _started, then blocks other menus,
 * picks a random dealer quote for the current city, refreshes the items and city sprites and opens
 * the panel. Hide undoes this. _items is created only by Build, so Update needs Build to have run
 * first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Globalization;

using UnityEngine;
using Garvetra.Core;
using Garvetra.Helper;

using Selnotor.Ghostcontrol.Interface;
using Selnotor.Ghostcontrol.Inventory;
using Selnotor.Ghostcontrol.GameMechanics;

namespace Selnotor.Ghostcontrol.Management
{
	[Serializable]
	public class CarStore
	{
		public GameObject Main;
		public UIGrid Grid;
		public GameObject ShopPrefab;
		public UISprite ShopLogo;
		public UISprite CarDealer;
		public UILabel CarDealerText;

		/// <summary>
		/// Set at the end of Build so that Show builds the items only on its first call; later
		/// shows reuse them and do not re-read the car list.
		/// </summary>
		private bool _started;
		private List<CarShopItem> _items;

		public void Show()
		{
			// Ensure we don't rebuild every show
			if (!_started)
				Build();

			GameManager.AddState(GameManager.GameState.BlockOtherMenues);
			LoadCarDealerText();
			GameManager.CursorManager.ResetToDefault();
			Update();
			Main.SetActive(true);
			Grid.Reposition();
		}

		private void LoadCarDealerText()
		{
			// CityMask is a bit mask: a text qualifies when it shares a bit with the current
			// city's value, and RANDOM() with LIMIT 1 picks one such row.
			SimpleSQL.SimpleDataTable dt = GameManager.GameDb.QueryGeneric(
				"SELECT TextID FROM CarDealerTexts WHERE CityMask & ? != 0 ORDER BY RANDOM() LIMIT 1",
				(int)GameManager.CurrentCity);

			// With no matching row, SQLException is thrown instead of showing an empty quote.
			if (dt.rows.Count == 0)
				throw new Garvetra.Helper.SQLException();

			// Wraps the chosen text key between the quote keys; the prefixed values go to
			// Strings.FormatEx together with GameManager.DefaultResources.
			Dictionary<string, string> variables = new Dictionary<string, string> 
			{ 
				{ "[QuoteStart]", "l:QuoteStart" }, 
				{ "[Text]", "l:" + DatabaseHelper.Get<string>(dt.rows[0], "TextID") }, 
				{ "[QuoteEnd]", "l:QuoteEnd" } 
			};
			CarDealerText.text = Strings.FormatEx("[QuoteStart][Text][QuoteEnd]", variables, GameManager.DefaultResources);
		}

		public void Hide()
		{
			GameManager.CursorManager.ResetToDefault();
			GameManager.RemoveStateDelayed(GameManager.GameState.BlockOtherMenues);
			Main.SetActive(false);
		}

		public void Update()
		{
			foreach (var item in _items)
			{
				string caption;
				CarShopAction.ShopAction action;

				// The phase check comes first, so a car from a later phase reads as not available
				// even when its ID is at or below the current car's ID.
				if (item.Car.Stats.GamePhase > GameManager.Phase)
				{
					caption = GameManager.Localization.GetString("CarNotAvailable");
					action = CarShopAction.ShopAction.None;
				}
				else if (GameManager.CurrentCar.Stats.ID >= item.Car.Stats.ID)
				{
					// Ownership goes by ID rank: with the current car at ID 3, items with IDs 1 to
					// 3 show this caption and only IDs above 3 can be bought.
					caption = GameManager.Localization.GetString("AlreadyOwned");
					action = CarShopAction.ShopAction.None;
				}
				else
				{
					// Joins the buy text, the city's currency symbol and Costs with spaces; Costs
					// is formatted with the current culture.
					caption = string.Format("{0} {1} {2}", GameManager.Localization.GetString("BuyForValue"), GameManager.CitySpecifics.GetString("CurrencySymbol"), item.Car.Stats.Costs);
					action = CarShopAction.ShopAction.Buy;
				}

				item.ButtonCaption.text = caption;
				// None is used both for unavailable cars and for owned cars; only purchasable cars
				// get Buy.
				item.Button.GetComponent<CarShopAction>().Action = action;
			}

			ShopLogo.spriteName = GameManager.CitySpecifics.GetString("CarDealerLogo");
			CarDealer.spriteName = GameManager.CitySpecifics.GetString("CarDealerPortrait");
		}

		public void Build()
		{
			_items = new List<CarShopItem>();
			// Build replaces _items and clears the grid first, so a repeated call rebuilds the
			// items rather than adding duplicates.
			GameObjectHelper.DestroyAllChildren(Grid.gameObject, GameObjectHelper.DestroyMode.Normal);

			foreach (var car in GameManager.Cars.OrderBy(p => p.Stats.ID))
			{
				GameObject shopObj = (GameObject)UnityEngine.Object.Instantiate(ShopPrefab, Vector3.zero, Quaternion.identity);
				shopObj.transform.parent = Grid.gameObject.transform;
				shopObj.transform.localPosition = Vector3.zero;
				shopObj.transform.localScale = Vector3.one;

				// A car with ID 7 yields the object name 7_CarItem.
				shopObj.name = string.Format("{0}_CarItem", car.Stats.ID);

				CarShopItem shopItem = shopObj.GetComponent<CarShopItem>();
				_items.Add(shopItem);

				shopItem.CarIcon.spriteName = car.Stats.MenuSpriteName;
				shopItem.Car = car;
				// The car is stored both on the item, where Update reads it, and on the button's
				// CarShopAction.
				shopItem.Button.GetComponent<CarShopAction>().Car = car;

				// Create description text with variables
				Dictionary<string, string> variables = new Dictionary<string, string>();
				variables.Add("[HighlightGreen]", "s:HighlightGreen");
				variables.Add("[HighlightBlue]", "s:HighlightBlue");
				variables.Add("[CarName]", car.Stats.Name);
				variables.Add("[Seats]", "l:Seats");
				variables.Add("[CarSeats]", car.Stats.Seats.ToString(CultureInfo.InvariantCulture));
				variables.Add("[Slots]", "l:Slots");
				variables.Add("[CarSlots]", car.Stats.Slots.ToString(CultureInfo.InvariantCulture));
				variables.Add("[Speed]", "l:Speed");
				variables.Add("[CarSpeed]", car.Stats.Speed.ToString(CultureInfo.InvariantCulture));
				variables.Add("[SpeedUnit]", "c:CarSpeedUnit");
				variables.Add("[FuelVolume]", "l:FuelVolume");
				variables.Add("[CarFuelVolume]", car.Stats.FuelCapacity.ToString(CultureInfo.InvariantCulture));
				variables.Add("[FluidUnit]", "l:" + GameManager.CitySpecifics.GetString("FluidUnit"));
				variables.Add("[Mileage]", "l:Mileage");
				variables.Add("[CarMileage]", car.Stats.Mileage.ToString(CultureInfo.InvariantCulture));
				variables.Add("[DistanceUnit]", "l:" + GameManager.CitySpecifics.GetString("DistanceUnit"));

				// The mileage line joins FluidUnit and DistanceUnit into a fuel-per-distance unit;
				// each [-] follows a highlighted label.
				shopItem.Text.text = Strings.FormatEx(
						"[HighlightBlue][CarName][-]\n" +
						"[HighlightBlue][Seats]:[-] [CarSeats]\n" +
						"[HighlightBlue][Slots]:[-] [CarSlots]\n" +
						"[HighlightBlue][Speed]:[-] [CarSpeed] [SpeedUnit]\n" +
						"[HighlightBlue][FuelVolume]:[-] [CarFuelVolume] [FluidUnit]\n" +
						"[HighlightBlue][Mileage]:[-] [CarMileage] [FluidUnit]/[DistanceUnit]\n"
						, variables, GameManager.DefaultResources
				);
			}

			_started = true;
		}
	}
}
