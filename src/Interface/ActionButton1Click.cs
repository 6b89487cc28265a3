/*
 * Two-step hire and fire button for team management slots. The first click hides every registered
 * "sure?" and then shows this slot's own, so only one slot asks at a time. The second click hides
 * it and reads the hunter from the inventory and slot ID that the slot's tooltip reference points
 * at. In the market, the hunter is hired after checks for roster space and money; in any other
 * inventory, the hunter is fired and its game object destroyed. Each path calls Changed on every
 * inventory it altered.
 */
using System.Collections.Generic;
using Selnotor.Ghostcontrol.Inventory;
using Selnotor.Ghostcontrol.Management;
using UnityEngine;

namespace Selnotor.Ghostcontrol.Interface
{
    /**
     * Sits on the button of a team management slot. The first click asks "sure?",
     * the second hires the hunter of a market slot or fires the hunter of a roster slot.
     */
    public class ActionButton1Click : MonoBehaviour
    {
        // the buttons that asked "sure?"
        public static List<ActionButton1Click> SlotRegister = new List<ActionButton1Click>();

        public ItemSlotReference Slot;

        public static void ResetAll()
        {
            foreach (var button in SlotRegister)
            {
                // Unity reports destroyed buttons as null, so entries whose objects are gone are
                // skipped rather than touched.
                if (button != null)
                    button.Slot.GetComponent<ManagementSlot>().Sure.SetActive(false);
            }
        }

        private void OnClick()
        {
            var managementSlot = Slot.GetComponent<ManagementSlot>();
            if (!managementSlot.Sure.activeSelf)
            {
                // Hiding the others first keeps at most one "sure?" visible across all slots.
                ResetAll();
                managementSlot.Sure.SetActive(true);
                // The Contains check keeps each button in the register once, however often it
                // asks.
                if (!SlotRegister.Contains(this))
                    SlotRegister.Add(this);
                return;
            }

            managementSlot.Sure.SetActive(false);
            var inventory = Slot.TooltipReference.ReferencedInventory;
            var item = (HunterItem) inventory.Contents[Slot.TooltipReference.SlotID];
            // This is a reference comparison: any inventory that is not the market is handled as
            // the roster.
            if (inventory == GameManager.Market)
                Hire(item);
            else
                Fire(item);
        }

        private void Hire(HunterItem item)
        {
            // A full roster is reported before a lack of money, and neither refusal withdraws or
            // moves anything.
            if (GameManager.Roster.IsFull)
            {
                Refuse("SCTInventoryFull");
                return;
            }
            if (!GameManager.Finances.CanAfford(item.ReferencedHunter.Profile.HireCosts))
            {
                Refuse("NotEnoughMoney");
                return;
            }

            GameManager.Finances.Withdraw(item.ReferencedHunter.Profile.HireCosts);
            // The item leaves the market under its old slot ID, then enters the roster under the
            // first empty roster slot ID.
            GameManager.Market.Contents.Remove(Slot.TooltipReference.SlotID);
            GameManager.Roster.Contents.Add(GameManager.Roster.GetFirstEmptySlotID(), item);
            // keeps the hunter when the market is renewed
            item.ReferencedHunter.Gameobject.tag = "Untagged";
            GameManager.AchievementController.HiredHunter();
            GameManager.Market.Changed();
            GameManager.Roster.Changed();
        }

        private void Fire(HunterItem item)
        {
            GameManager.Roster.Contents.Remove(Slot.TooltipReference.SlotID);
            Destroy(item.ReferencedHunter.Gameobject);
            GameManager.SoundManager.Play2DSound(GameManager.SoundManager.FireHunter, SoundGroup.Effects);
            GameManager.AchievementController.FiredHunter();
            GameManager.Roster.Changed();
        }

        private static void Refuse(string localizationKey)
        {
            GameManager.ScrollingCombatText.HUDText(GameManager.Localization.GetString(localizationKey), Color.white, 1);
            // Every refusal plays the path-not-found sound as its error cue.
            GameManager.SoundManager.Play2DSound(Sounds.PathNotFound, SoundGroup.Effects);
        }
    }
}
