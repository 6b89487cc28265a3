/*
 * Drives the equipment store and groups it with the car store and gas station, which StoreGUI
 * creates and hides together. EquipmentStore.Show sets the shop game states, resets the list
 * scroll and runs Update. It then subscribes to changes of the car inventory and car seats. Hide
 * removes the states, clears the recently bought flags and unsubscribes. Update redraws the car
 * inventory, seats and shop list. BuildInventory reuses slot objects while the slot count holds.
 * BuildShopInventory always rebuilds the shop list and its own Inventory, whose 1-based keys match
 * the slot tooltips.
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
	public class StoreGUI
	{
		public EquipmentStore EquipmentStore;
		public CarStore CarStore;
		public GasStation GasStation;

		public StoreGUI()
		{
			EquipmentStore = new EquipmentStore();
			CarStore = new CarStore();
			GasStation = new GasStation();
		}

		public void Hide()
		{
			// Each of the three Hide methods resets the cursor and releases BlockOtherMenues with
			// a delay, whether or not its screen was open.
			EquipmentStore.Hide();
			CarStore.Hide();
			GasStation.Hide();
		}
	}

	[Serializable]
	public class EquipmentStore
	{
		public GameObject Main;
		public UISprite CarSprite;

		public UILabel WindowHeader;
		public UILabel StoreHeader;
		public UILabel CarInventoryHeader;
		public UILabel HQInventoryHeader;
		public UILabel HeaderItem;
		public UILabel HeaderPrice;

		public UIGrid EquipStore;
		public GameObject EquipStoreSlotPrefab;

		public UIGrid CarSeats;
		public UIGrid CarInv;

		public string BackgroundSpriteOdd;
		public string BackgroundSpriteEven;

		/// <summary>
		/// Shop-type inventory that holds the listed items; BuildShopInventory refills it so that
		/// key n matches store slot n and tooltip SlotID n.
		/// </summary>
		public Inventory.Inventory Inventory = new Inventory.Inventory(Selnotor.Ghostcontrol.Inventory.Inventory.InventoryType.Shop);
		/// <summary>
		/// Slot objects already created for the car seats and car inventory grids; their counts are
		/// compared with the inventories to decide whether to rebuild.
		/// </summary>
		public List<GameObject> CarSeatSlots = new List<GameObject>();
		public List<GameObject> CarSlots = new List<GameObject>();

		public void Show(bool showWeapons, bool showTraps, bool showSensors, bool showOtherItems)
		{
			GameManager.CursorManager.ResetToDefault();
			Main.SetActive(true);
			GameManager.AddState(GameManager.GameState.ShowSellPrices);
			GameManager.AddState(GameManager.GameState.ShopOpened);
			GameManager.AddState(GameManager.GameState.BlockOtherMenues);
			// Puts the scroll list back at its start before the list is rebuilt.
			EquipStore.gameObject.GetComponent<UIDraggablePanel>().ResetPosition();
			Update(showWeapons, showTraps, showSensors, showOtherItems);

			// Register change event to auto update
			GameManager.CarInventory.OnChanged += OnChangedCarInv;
			// Hide removes these handlers; a second Show without Hide would register them twice,
			// so each change would rebuild twice.
			GameManager.CarSeats.OnChanged += OnChangedCarSeats;
		}

		private void OnChangedCarSeats(Inventory.Inventory inventory)
		{
			// Uses the overload with GuiReference.SlotPrefab; existing slot objects are reused
			// while the seat count is unchanged.
			BuildInventory(CarSeats, CarSeatSlots, GameManager.CarSeats);
			// DontRequireReceiver keeps SendMessage from logging an error when no component on the
			// grid has an AutoUpdate method.
			CarSeats.SendMessage("AutoUpdate", SendMessageOptions.DontRequireReceiver);
		}

		private void OnChangedCarInv(Inventory.Inventory inventory)
		{
			BuildInventory(CarInv, CarSlots, GameManager.CarInventory);
			CarInv.SendMessage("AutoUpdate", SendMessageOptions.DontRequireReceiver);
		}

		public void Update(bool showWeapons, bool showTraps, bool showSensors, bool showOtherItems)
		{
			// Car map sprite
			CarSprite.spriteName = GameManager.CurrentCar.Stats.MenuSpriteName;

			ApplyLocalization();
			BuildInventory(CarInv, CarSlots, GameManager.CarInventory);
			// Seats use the personnel slot prefab; the car inventory uses the default slot prefab.
			BuildInventory(CarSeats, CarSeatSlots, GameManager.CarSeats, GameManager.GuiReference.PersonnelSlotPrefab);
			BuildShopInventory(showWeapons, showTraps, showSensors, showOtherItems);

			EquipStore.SendMessage("AutoUpdate", SendMessageOptions.DontRequireReceiver);
		}

		private void BuildInventory(UIGrid grid, List<GameObject> slotList, Inventory.Inventory inventory, GameObject slotPrefab)
		{
			// Slots are rebuilt only when their number differs from inventory.Slots; otherwise the
			// existing objects just get new icons and tooltip data.
			bool requireRebuild = slotList.Count != inventory.Slots;
			if (requireRebuild)
			{
				GameObjectHelper.DestroyAllChildren(grid.gameObject, GameObjectHelper.DestroyMode.Normal);
				slotList.Clear();
			}

			// Inventory items
			for (int i = 0; i < inventory.Slots; i++)
			{
				if (requireRebuild)
				{
					GameObject slot = (GameObject)UnityEngine.Object.Instantiate(slotPrefab, Vector3.zero, Quaternion.identity);
					slot.transform.parent = grid.transform;
					slot.transform.localPosition = Vector3.zero;
					slot.transform.localScale = Vector3.one;
					// Pads to two digits, so slot 1 becomes 01_Slot and slot 12 stays 12_Slot;
					// alphabetical name order then equals slot order for up to 99 slots.
					var slotID = (i + 1).ToString(); if (slotID.Length == 1) slotID = "0" + slotID;
					slot.name = slotID + "_Slot";
					slotList.Add(slot);
				}

				var slotRef = slotList[i].GetComponent<ItemSlotReference>();
				slotRef.TooltipReference.ReferencedInventory = inventory;
				// Slot IDs and Contents keys are 1-based: grid index 0 is slot 1.
				slotRef.TooltipReference.SlotID = i + 1;

				if (inventory.Contents.ContainsKey(i + 1))
				{
					BasicItem item = inventory.Contents[i + 1];

					if (item is Trap)
					{
						// A trap that IsFull shows a red icon; every other item is set to white,
						// so a reused slot loses an earlier red tint.
						slotRef.Icon.color = (item as Trap).IsFull ? Color.red : Color.white;
					}
					else
					{
						slotRef.Icon.color = Color.white;
					}

					slotRef.Icon.spriteName = item.SpriteName;
					slotRef.Icon.gameObject.SetActive(true);
					slotRef.TooltipReference.ReferencedInventory = inventory;
				}
				else
				{
					// An empty slot hides its icon, which also hides an icon left from an earlier
					// item in a reused slot.
					slotRef.Icon.gameObject.SetActive(false);
				}
			}

			grid.repositionNow = true;
		}

		private void BuildInventory(UIGrid grid, List<GameObject> slotList, Inventory.Inventory inventory)
		{
			// Check if we need to rebuild
			bool requireRebuild = slotList.Count != inventory.Slots;

			// If inventory prefab is different from already instantiated
			// we need to destroy current inventory
			if (requireRebuild)
			{
				GameObjectHelper.DestroyAllChildren(grid.gameObject, GameObjectHelper.DestroyMode.Normal);
				slotList.Clear();
			}

			// Inventory items
			for (int i = 0; i < inventory.Slots; i++)
			{
				if (requireRebuild)
				{
					// Unlike the other overload, names are not padded here: slot 10 becomes
					// 10_Slot and slot 2 becomes 2_Slot.
					GameObject slot = (GameObject)UnityEngine.Object.Instantiate(GameManager.GuiReference.SlotPrefab, Vector3.zero, Quaternion.identity);
					slot.transform.parent = grid.transform;
					slot.transform.localPosition = Vector3.zero;
					slot.transform.localScale = Vector3.one;
					slot.name = (i + 1) + "_Slot";
					slotList.Add(slot);
				}

				var slotRef = slotList[i].GetComponent<ItemSlotReference>();
				slotRef.TooltipReference.ReferencedInventory = inventory;
				slotRef.TooltipReference.SlotID = i + 1;

				// Check if the slot contains something
				if (inventory.Contents.ContainsKey(i + 1))
				{
					// Add inventory item
					BasicItem item = inventory.Contents[i + 1];
					slotRef.Icon.spriteName = item.SpriteName;

					if (item is Trap)
					{
						slotRef.Icon.color = (item as Trap).IsFull ? Color.red : Color.white;
					}
					else
					{
						slotRef.Icon.color = Color.white;
					}

					slotRef.Icon.gameObject.SetActive(true);
					slotRef.TooltipReference.ReferencedInventory = inventory;
				}
				else
				{
					slotRef.Icon.gameObject.SetActive(false);
				}
			}

			// Reposition car inventory
			grid.repositionNow = true;
		}

		private void BuildShopInventory(bool showWeapons, bool showTraps, bool showSensors, bool showOtherItems)
		{
			// Clear current shop inventory
			GameObjectHelper.DestroyAllChildren(EquipStore.gameObject, GameObjectHelper.DestroyMode.Normal);

			// In phase One only phase One items are listed; in any later phase the phase whose
			// value is one lower is included too.
			List<GameManager.GamePhase> phases = new List<GameManager.GamePhase>() { GameManager.Phase };
			// If not Phase I, include the previous one
			if (GameManager.Phase != GameManager.GamePhase.One)
				phases.Add(GameManager.Phase - 1);

			// Use GameItems entries
			List<BasicItem> itemList = new List<BasicItem>();
			// Items priced 0 are never listed; each category is sorted by ID before the merged
			// list is sorted by price.
			if (showWeapons)
				itemList.AddRange(GameManager.Items.Weapons.Where(w => phases.Contains(w.Phase) && w.Price != 0).OrderBy(p => p.ID).Cast<BasicItem>().ToList());
			if (showTraps)
				itemList.AddRange(GameManager.Items.Traps.Where(w => phases.Contains(w.Phase) && w.Price != 0).OrderBy(p => p.ID).Cast<BasicItem>().ToList());
			if (showSensors)
				itemList.AddRange(GameManager.Items.Sensors.Where(w => phases.Contains(w.Phase) && w.Price != 0).OrderBy(p => p.ID).Cast<BasicItem>().ToList());
			if (showOtherItems)
				itemList.AddRange(GameManager.Items.OtherItems.Where(w => phases.Contains(w.Phase) && w.Price != 0).OrderBy(p => p.ID).Cast<BasicItem>().ToList());

			// OrderBy is a stable sort, so items with equal prices keep their category and ID
			// order.
			itemList = itemList.OrderBy(i => i.Price).ToList();

			// Keys restart at 1 and match the slot names and tooltip SlotIDs set below.
			Inventory.Contents.Clear();
			for (int i = 0; i < itemList.Count; i++)
			{
				Inventory.Contents.Add(i + 1, itemList[i]);

				// Add new store slot
				GameObject storeSlotObj = (GameObject)UnityEngine.Object.Instantiate(EquipStoreSlotPrefab, Vector3.zero, Quaternion.identity);
				storeSlotObj.transform.parent = EquipStore.transform;
				storeSlotObj.transform.localPosition = Vector3.zero;
				storeSlotObj.transform.localScale = Vector3.one;
				storeSlotObj.name = (i + 1) + "_Slot";

				EquipStoreSlotReference storeSlot = storeSlotObj.GetComponent<EquipStoreSlotReference>();
				storeSlot.Icon.spriteName = itemList[i].SpriteName;
				storeSlot.MainText.text = itemList[i].Name + "\n" + itemList[i].Manufacturer;
				storeSlot.Price.text = itemList[i].Price.ToString(CultureInfo.InvariantCulture);
				// Alternation uses the 0-based index: slot 1 gets BackgroundSpriteEven and slot 2
				// gets BackgroundSpriteOdd.
				storeSlot.Background.spriteName = (i % 2 == 0) ? BackgroundSpriteEven : BackgroundSpriteOdd;

				// set tooltips
				TooltipReference tipRef = storeSlotObj.GetComponent<TooltipReference>();
				tipRef.ReferencedInventory = Inventory;
				tipRef.SlotID = i + 1;

				// The icon has its own TooltipReference, so the row and the icon both point at the
				// same shop slot.
				tipRef = storeSlot.Icon.GetComponent<TooltipReference>();
				tipRef.ReferencedInventory = Inventory;
				tipRef.SlotID = i + 1;
			}

			// Repositions at once, whereas the car grids only set repositionNow.
			EquipStore.Reposition();
		}

		private void ApplyLocalization()
		{
			// Window header
			WindowHeader.text = GameManager.Localization.GetString("StoreEquipment");

			// Floatings
			CarInventoryHeader.text = GameManager.Localization.GetString("StoreCarStorage");
			HQInventoryHeader.text = GameManager.Localization.GetString("StoreHQStorage");

			// Store headings
			StoreHeader.text = GameManager.Localization.GetString("ShopInventory");
			HeaderItem.text = GameManager.Localization.GetString("Item");
			HeaderPrice.text = GameManager.Localization.GetString("Price");
		}

		public void Hide()
		{
			GameManager.CursorManager.ResetToDefault();
			Main.SetActive(false);
			GameManager.RemoveState(GameManager.GameState.ShowSellPrices);
			GameManager.RemoveState(GameManager.GameState.ShopOpened);
			GameManager.RemoveStateDelayed(GameManager.GameState.BlockOtherMenues);
			// Clears the recently bought markers on both the car and HQ inventories when the store
			// closes.
			GameManager.CarInventory.RemoveRecentlyBoughtFlag();
			GameManager.HQInventory.RemoveRecentlyBoughtFlag();

			// Unregister change event to auto update
			GameManager.CarInventory.OnChanged -= OnChangedCarInv;
			GameManager.CarSeats.OnChanged -= OnChangedCarSeats;
		}
	}
}
