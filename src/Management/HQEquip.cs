/*
 * Drives the headquarters equipment window, which shows four inventories as grids of slot objects:
 * car, HQ, car seats and roster. Show blocks other menus, opens the panel, builds all four grids
 * through Update and then subscribes to each inventory's OnChanged, so later changes rebuild only
 * the grid they affect. Every grid goes through BuildInventory, which reuses the existing slot
 * objects unless the slot count changed. Hide must follow Show, because Hide is where the four
 * handlers are detached and the recently-bought flags on the car and HQ inventories are cleared.
 */
using UnityEngine;
using System.Collections.Generic;
using Garvetra.Helper;
using Selnotor.Ghostcontrol.Inventory;
using Selnotor.Ghostcontrol.Interface;

namespace Selnotor.Ghostcontrol.Management
{ 
	[System.Serializable]
	public class HQEquip {
		public GameObject Main;
		public UISprite CarSprite;
		public UILabel WindowHeader;
		public UILabel CarInventoryHeader;
		public UILabel HQInventoryHeader;
		public UILabel HeaderTeam;
		public UILabel HeaderSeats;
		public UIGrid Roster;
		public UIGrid Seats;
		public UIGrid HQInv;
		public UIGrid CarInv;
		/// <summary>
		/// These are the slot objects for each grid, kept aligned with the inventory slots: entry i
		/// shows inventory key i+1.
		/// </summary>
		public List<GameObject> HQSlots = new List<GameObject>();
		public List<GameObject> CarSlots = new List<GameObject>();
		public List<GameObject> SeatSlots = new List<GameObject> ();
		public List<GameObject> RosterSlots = new List<GameObject> ();
		
		public HQEquip ()
		{}
		public void Show() {
			GameManager.CursorManager.ResetToDefault ();
			GameManager.AddState (GameManager.GameState.BlockOtherMenues);
			Main.SetActive (true);
			// Update runs before the handlers are subscribed, so the first build does not depend
			// on any OnChanged event.
			Update ();
			GameManager.CarInventory.OnChanged += OnChangedCarInv;
			GameManager.HQInventory.OnChanged += OnChangedHQInv;
			GameManager.Roster.OnChanged += OnChangedRoster;
			GameManager.CarSeats.OnChanged += OnChangedSeats;
		}
		private void OnChangedRoster (Inventory.Inventory inventory)
		{
			BuildInventory (Roster, RosterSlots, GameManager.Roster, GameManager.GuiReference.PersonnelSlotPrefab);
			// Asks the grid's components to run AutoUpdate. DontRequireReceiver keeps this from
			// raising an error when no component handles it.
			Roster.SendMessage ("AutoUpdate", SendMessageOptions.DontRequireReceiver);
		}
		private void OnChangedSeats (Inventory.Inventory inventory)
		{
			BuildInventory (Seats, SeatSlots, GameManager.CarSeats, GameManager.GuiReference.PersonnelSlotPrefab);
			Seats.SendMessage ("AutoUpdate", SendMessageOptions.DontRequireReceiver);
		}
		private void OnChangedHQInv (Inventory.Inventory inventory)
		{
			BuildInventory (HQInv, HQSlots, GameManager.HQInventory, GameManager.GuiReference.SlotPrefab);
			HQInv.SendMessage ("AutoUpdate", SendMessageOptions.DontRequireReceiver);
		}
		private void OnChangedCarInv (Inventory.Inventory inventory)
		{
			BuildInventory (CarInv, CarSlots, GameManager.CarInventory, GameManager.GuiReference.SlotPrefab);
			CarInv.SendMessage ("AutoUpdate", SendMessageOptions.DontRequireReceiver);
		}
		public void Update() {
			CarSprite.spriteName = GameManager.CurrentCar.Stats.MenuSpriteName;
			BuildInventory (CarInv, CarSlots, GameManager.CarInventory, GameManager.GuiReference.SlotPrefab);
			BuildInventory (HQInv, HQSlots, GameManager.HQInventory, GameManager.GuiReference.SlotPrefab);
			BuildInventory (Seats, SeatSlots, GameManager.CarSeats, GameManager.GuiReference.PersonnelSlotPrefab);
			BuildInventory (Roster, RosterSlots, GameManager.Roster, GameManager.GuiReference.PersonnelSlotPrefab);
		}
		
		/// <summary>
		/// Syncs one grid with one inventory. Slot objects are destroyed and recreated only when
		/// their count differs from inventory.Slots; otherwise the existing objects are refreshed
		/// in place. Inventory contents are keyed from 1, so loop index i maps to key i+1.
		/// </summary>
		private void BuildInventory(UIGrid grid, List<GameObject> slotList, Inventory.Inventory inventory, GameObject slotPrefab) {
			// Confirm build
			bool rebuild = (slotList.Count != inventory.Slots);
			
			if (rebuild) {
				// Destroy all Children
				grid.gameObject.DestroyAllChildren();
				slotList.Clear();
			}
			
			for (int i = 0; i < inventory.Slots; i++) {
				if (rebuild) {
					// Build new
					var instance = (GameObject)Object.Instantiate(slotPrefab, Vector3.zero, Quaternion.identity);
					instance.transform.parent = grid.transform;
					instance.transform.localPosition = Vector3.zero;
					instance.transform.localScale = Vector3.one;
					// Names are padded to at least two digits so they sort in order: i=0 gives
					// 01_Slot and i=11 gives 12_Slot, while i=99 gives 100_Slot.
					string slotName = (i+1).ToString();
					// Add leading zero
					if (slotName.Length == 1)
						slotName = "0"+slotName;
					instance.name = slotName + "_Slot";
					slotList.Add(instance);
				}
				
				// Update slot
				var itemSlot = slotList[i].GetComponent<ItemSlotReference>();
				// Update Reference
				itemSlot.TooltipReference.ReferencedInventory = inventory;
				itemSlot.TooltipReference.SlotID = i+1;
				
				// Update slot
				if (inventory.Contents.ContainsKey(i+1)) {
					// Slot-Item
					var item = inventory.Contents[i+1];
					// Full traps are tinted red and any other item is reset to white, because a
					// reused slot keeps whatever tint it had before.
					if (item is Trap)
						itemSlot.Icon.color = (item as Trap).IsFull ? Color.red : Color.white;
					else
						itemSlot.Icon.color = Color.white;
					itemSlot.Icon.spriteName = item.SpriteName;
					itemSlot.Icon.gameObject.SetActive(true);
					// Update Position
					itemSlot.TooltipReference.ReferencedInventory = inventory;
				}
				else {
					// Item empty
					itemSlot.Icon.gameObject.SetActive(false);
				}
			}
			
			// Sort all children
			grid.repositionNow = true;
		}
		public void Hide() {
			GameManager.CursorManager.ResetToDefault ();
			GameManager.RemoveStateDelayed (GameManager.GameState.BlockOtherMenues);
			Main.SetActive (false);
			GameManager.CarInventory.RemoveRecentlyBoughtFlag ();
			GameManager.HQInventory.RemoveRecentlyBoughtFlag ();
			// These detaches pair with the subscriptions in Show. Without them, a closed window
			// would keep rebuilding its grids on every inventory change.
			GameManager.CarInventory.OnChanged -= OnChangedCarInv;
			GameManager.HQInventory.OnChanged -= OnChangedHQInv;
			GameManager.Roster.OnChanged -= OnChangedRoster;
			GameManager.CarSeats.OnChanged -= OnChangedSeats;
		}
	}
}
