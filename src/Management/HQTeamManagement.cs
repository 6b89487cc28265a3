/*
 * Runs the team management window, which shows the hired roster and the hunter market as two grids
 * of slot objects. Show blocks other menus, subscribes to OnChanged on both inventories and then
 * calls Update, which clears the ActionButton1Click state and calls Changed on each inventory. The
 * handlers rebuild their grid through BuildInventory. On the first opening the desk tutorial is
 * shown and the TutorialDesk flag is set. Hide detaches both handlers and resets the action
 * buttons.
 */
using UnityEngine;
using System.Collections.Generic;
using Selnotor.Ghostcontrol.Inventory;
using Selnotor.Ghostcontrol.Interface;
using Garvetra.Helper;

namespace Selnotor.Ghostcontrol.Management
{
	[System.Serializable]
	public class HQTeamManagement
	{
		public GameObject Main;
		public UIGrid Roster;
		public UIGrid Market;
		[HideInInspector]
		public List<GameObject> RosterSlots = new List<GameObject>();
		[HideInInspector]
		public List<GameObject> MarketSlots = new List<GameObject>();

		public HQTeamManagement ()
		{
		}
		public void Show() {
			GameManager.CursorManager.ResetToDefault ();
			GameManager.AddState (GameManager.GameState.BlockOtherMenues);
			Main.SetActive (true);
			// The handlers are attached before Update calls Changed, so any OnChanged that call
			// raises reaches this window.
			GameManager.Roster.OnChanged += OnRosterChanged;
			GameManager.Market.OnChanged += OnMarketChanged;
			Update ();
			// The tutorial shows only while TutorialDesk is false; setting the flag inside this
			// block makes later openings skip it.
			if (!GameManager.Statistics.TutorialDesk) {
				GameManager.GuiReference.Tutorial.Tutor.gameObject.SetActive (true);
				GameManager.GuiReference.Tutorial.GeistTutor.gameObject.SetActive (false);
				GameManager.GuiReference.Tutorial.ShowLocalized("TutorialDeskHeader", "TutorialDesk", true);
				GameManager.TutorialWaitingForClick = true;
				GameManager.Statistics.TutorialDesk = true;
			}
		}
		void Update() {
			// Clears the action button state and its SlotRegister before the grids are rebuilt, so
			// no entry is left over from an earlier opening.
			ActionButton1Click.ResetAll ();
			ActionButton1Click.SlotRegister.Clear ();
			GameManager.Roster.Changed ();
			GameManager.Market.Changed ();
		}
		void OnRosterChanged(Inventory.Inventory inventory) {
			BuildInventory (Roster, RosterSlots, GameManager.Roster, GameManager.PrefabManager.TeamManagementActiveTeamSlot);
			Roster.SendMessage ("AutoUpdate", SendMessageOptions.DontRequireReceiver);
		}
		void OnMarketChanged(Inventory.Inventory inventory) {
			// Market rebuilds reset the action buttons first, which roster rebuilds do not do.
			ActionButton1Click.ResetAll ();
			BuildInventory (Market, MarketSlots, GameManager.Market, GameManager.PrefabManager.TeamManagementMarketSlot);
			Market.SendMessage ("AutoUpdate", SendMessageOptions.DontRequireReceiver);
		}
		
		/// <summary>
		/// Follows the same sync rule as the equipment grids: slots are recreated only when their
		/// count differs from inventory.Slots, and index i shows inventory key i+1. Names carry no
		/// zero padding, so i=0 gives 1_Slot.
		/// </summary>
		private void BuildInventory(UIGrid grid, List<GameObject> slotList, Inventory.Inventory inventory, GameObject slotPrefab) {
			// Confirm build
			bool rebuild = (slotList.Count != inventory.Slots);
			
			if (rebuild) {
				// Destroy all Children
				grid.gameObject.DestroyAllChildren ();
				slotList.Clear ();
			}
			
			for (int i = 0; i < inventory.Slots; i++) {
				if (rebuild) {
					// Build new
					var instance = (GameObject)Object.Instantiate(slotPrefab, Vector3.zero, Quaternion.identity);
					instance.transform.parent = grid.transform;
					instance.transform.localPosition = Vector3.zero;
					instance.transform.localScale = Vector3.one;
					instance.name = (i+1) + "_Slot";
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
					var item = inventory.Contents[i+1] as HunterItem;
					itemSlot.Icon.spriteName = item.ReferencedHunter.Profile.PortraitIndex.ToString ();
					itemSlot.Icon.gameObject.SetActive(true);
					// Update Position
					itemSlot.TooltipReference.ReferencedInventory = inventory;
					// Filled slots show the action button and hide the Sure object, while empty
					// slots hide both.
					itemSlot.GetComponent<ManagementSlot> ().Button.SetActive (true);
					itemSlot.GetComponent<ManagementSlot> ().Sure.SetActive (false);
				}
				else {
					// Item empty
					itemSlot.Icon.gameObject.SetActive(false);
					itemSlot.GetComponent<ManagementSlot> ().Button.SetActive (false);
					itemSlot.GetComponent<ManagementSlot> ().Sure.SetActive (false);
				}
			}
			
			// Sort all children
			grid.repositionNow = true;
		}
		public void Hide() {
			GameManager.CursorManager.ResetToDefault ();
			GameManager.Roster.OnChanged -= OnRosterChanged;
			GameManager.Market.OnChanged -= OnMarketChanged;
			ActionButton1Click.ResetAll ();
			GameManager.RemoveState (GameManager.GameState.BlockOtherMenues);
			Main.SetActive (false);
		}
	}
}
