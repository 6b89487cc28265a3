/*
 * Slot-based item container whose Contents map slot IDs, counted from 1 to Slots, to items.
 * Fullness, free-slot and last-slot checks all compare Contents against Slots. Reorganize and
 * Changed notify listeners through the OnChanged delegate, which starts as a no-op lambda so
 * calling it never needs a null check. The inventory type chosen at construction decides which
 * item types go into UniqueLimits.
 */
using Selnotor.Ghostcontrol.Management;
using System;
using System.Collections.Generic;
using System.Linq;
using Selnotor.Ghostcontrol.GameMechanics;
using Selnotor.Ghostcontrol.Interface;

namespace Selnotor.Ghostcontrol.Inventory {
    public class Inventory {
        public Dictionary<int, BasicItem> Contents;
        public int Slots;
        public InventoryType Type;
        public Management.Hunter hunter;

        /// <summary>
        /// Car inventories list Siren and SpaceUpgrade, hunter inventories list Glasses and Suit,
        /// and the other types list none.
        /// </summary>
        public readonly HashSet<OtherItem.ItemType> UniqueLimits = new HashSet<OtherItem.ItemType>();

        public Inventory(InventoryType type)
        {
            Type = type;
            Contents = new Dictionary<int, BasicItem>();

            switch (type)
            {
                case InventoryType.Default:
                case InventoryType.Shop:
                    break;
                case InventoryType.Car:
                    UniqueLimits.Add(OtherItem.ItemType.Siren);
                    UniqueLimits.Add(OtherItem.ItemType.SpaceUpgrade);
                    break;
                case InventoryType.Personnel:
                    break;
                case InventoryType.Hunter: 
                    UniqueLimits.Add(OtherItem.ItemType.Glasses);
                    UniqueLimits.Add(OtherItem.ItemType.Suit);
                    break;
                default:
                    // Any value outside the defined enum, such as an integer cast to
                    // InventoryType, throws.
                    throw new ArgumentOutOfRangeException("type");
            }
        }

        public int Weight
        {
            get
            {
                // Null entries are skipped, so a slot holding null adds no weight.
                return Contents.Where(item => item.Value != null).Sum(item => item.Value.Weight);
            }
        }

        public bool IsFull
        {
            // True only when the item count equals Slots exactly.
            get { return Contents.Count == Slots; }
        }

        public int SlotsLeft
        {
            get { return Slots - Contents.Count; }
        }

        public void Reorganize()
        {
            // Renumbers the items into slots 1 to n in the dictionary's enumeration order, so
            // empty gaps disappear; for example, items in slots 2 and 5 move to 1 and 2.
            var items = Contents.Select(item => item.Value).ToList();
            Contents.Clear();

            for (int i = 1; i <= items.Count; i++)
            {
                Contents.Add(i, items[i - 1]);
            }

            Changed();
        }

        public delegate void OnInventoryChanged(Inventory inventory);

        public OnInventoryChanged OnChanged = inventory => { return; };

        public void Changed()
        {
            OnChanged(this);
        }

        public void RemoveRecentlyBoughtFlag()
        {
            foreach (var item in Contents)
            {
                item.Value.BoughtRecently = false;
            }
        }

        public int GetFirstEmptySlotID()
        {
            // Returns the lowest unused slot ID from 1 to Slots, or -1 when the inventory is full
            // or the scan finds no gap.
            if (IsFull)
            {
                return -1;
            }

            for (int i = 1; i <= Slots; i++)
            {
                if (!Contents.ContainsKey(i))
                {
                    return i;
                }
            }

            return -1;
        }

        public int GetFirstEmptySlotIDNoHandsPrefered()
        {
            if (IsFull)
            {
                return -1;
            }

            // Slots from 3 upward are tried first, and slots 1 and 2 only after; for example, with
            // Slots 5, slots 3 to 5 occupied and slot 1 free, the result is 1.
            for (int i = 3; i <= Slots; i++)
            {
                if (!Contents.ContainsKey(i))
                {
                    return i;
                }
            }

            for (int i = 1; i <= 2; i++)
            {
                if (!Contents.ContainsKey(i))
                {
                    return i;
                }
            }

            return -1;
        }

        public bool IsLastSlot(int slotID)
        {
            return slotID == Slots;
        }

        public enum InventoryType
        {
            Default,
            Shop,
            Car,
            Personnel,
            Hunter
        }

        /// <summary>
        /// If an error happened while inserting an item in an inventory this class is used
        /// </summary>
        public class InventoryException : Exception
        {
            public InventoryException(string message)
                : base(message)
            {
            }
        }

    }
}
