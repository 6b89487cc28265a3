/*
 * Holds the widgets of one hunter inventory window and rebuilds its slot grid from an inventory.
 * BuildInventory creates slot objects only when the slot count differs from its cached list, and
 * otherwise reuses the existing ones. For each slot it then binds the tooltip to the inventory and
 * a one-based slot ID, styles the last slot as trash, and shows or hides the icon based on the
 * inventory contents. The stat sliders are filled elsewhere, by the UpdateGUI methods of the
 * slot-opening components.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using Selnotor.Ghostcontrol.Inventory;

using Selnotor.Ghostcontrol.Management;

using Garvetra.Helper;

namespace Selnotor.Ghostcontrol.Interface
{    
    /// <summary>
    /// Two sliders per stat: UpdateGUI sets each Red slider to the stat's Max / 120 and each Green
    /// slider to its current value / 120.
    /// </summary>
    [Serializable]
    public class HunterInventoryStatReference
    {
        public UISlider AttribSTRed;
        public UISlider AttribSTGreen;
        
        public UISlider AttribCORed;
        public UISlider AttribCOGreen;
        
        public UISlider AttribINRed;
        public UISlider AttribINGreen;
        
        public UISlider AttribAIRed;
        public UISlider AttribAIGreen;
        
        public UISlider AttribMORed;
        public UISlider AttribMOGreen;

        public UISlider AttribSARed;
        public UISlider AttribSAGreen;
    }
        
    public class HunterInventoryGUIReference : MonoBehaviour
    {
        public UILabel HunterName;
        public UILabel HunterLevel;
        public UISprite Portrait;
        public UILabel Header;
        public UIGrid Grid;
        public GameObject DragWindow;
        public HunterInventoryStatReference Stats;
        public Hunter ReferencedHunter;
        
        /// <summary>
        /// Slot objects in slot order, where index = slot ID - 1; they are kept in step with the
        /// children of Grid.
        /// </summary>
        private readonly List<GameObject> _slotList = new List<GameObject>();

        public void BuildInventory(Inventory.Inventory inventory)
        {
            // Only the count is compared, so a different inventory with the same number of slots
            // reuses the existing objects. A changed count destroys every grid child and rebuilds
            // all of them.
            bool inventoryChanged = _slotList.Count != inventory.Slots;
            if (inventoryChanged)
            {
                GameObjectHelper.DestroyAllChildren(Grid.gameObject);
                _slotList.Clear();
            }

            for (int slot = 0; slot < inventory.Slots; slot++)
            {
                if (inventoryChanged)
                {
                    var slotObject =
                        (GameObject) Instantiate(
                            GameManager.GuiReference.HunterInventories.HunterInventorySlotPrefab,
                            Vector3.zero, Quaternion.identity);
                    slotObject.transform.parent = Grid.transform;
                    slotObject.transform.localPosition = Vector3.zero;
                    slotObject.transform.localScale = Vector3.one;
                    slotObject.name = (slot + 1) + "_Slot";
                    _slotList.Add(slotObject);
                }

                // Requires the slot prefab to carry an ItemSlotReference.
                ItemSlotReference sr = _slotList[slot].GetComponent<ItemSlotReference>();

                sr.TooltipReference.ReferencedInventory = inventory;
                // Slot IDs are one-based to match the keys of Contents; for example, loop index 0
                // becomes ID 1.
                sr.TooltipReference.SlotID = slot + 1;

                // This is set on every iteration from the same inventory, so the result is that
                // inventory's hunter; with zero slots it keeps its previous value.
                ReferencedHunter = sr.TooltipReference.ReferencedInventory.hunter;

                // The last slot is the trash slot; for example, Slots = 8 makes loop index 7 (ID
                // 8) the trash. Its sprites are set on every rebuild, not only when the slot is
                // created.
                if (slot == inventory.Slots - 1)
                {
                    sr.Background.spriteName = GameManager.Settings.GetString("SlotTrash");

                    var iTemSlotAutoActiveBG = sr.Background.GetComponent<ItemSlotAutoActive>();
                    var iTemSlotAutoActiveIcon = sr.Icon.GetComponent<ItemSlotAutoActive>();
                    iTemSlotAutoActiveBG.OverrideHighlightSprite = true;
                    iTemSlotAutoActiveBG.OverrideSpriteName = "GUI-Inventory-Trash-Highlight";
                    iTemSlotAutoActiveBG.OverrideHighlightSprite = true;
                    iTemSlotAutoActiveIcon.OverrideSpriteName = "GUI-Inventory-Trash-Highlight";
                }

                // A missing key means an empty slot, so the icon is hidden. A reused slot
                // therefore never shows a stale icon.
                if (inventory.Contents.ContainsKey(slot + 1))
                {
                    BasicItem item = inventory.Contents[slot + 1];

                    sr.Icon.spriteName = item.SpriteName;
                    if (item is Trap)
                    {
                        // A trap that reports IsFull is tinted red; every other item is reset to
                        // white, because slot objects are reused.
                        sr.Icon.color = (item as Trap).IsFull ? Color.red : Color.white;
                    }
                    else
                    {
                        sr.Icon.color = Color.white;
                    }
                    
                    sr.Icon.gameObject.SetActive(true);
                    sr.TooltipReference.ReferencedInventory = inventory;
                }
                else
                {
                    sr.Icon.gameObject.SetActive(false);
                }
            }
            // Asks the UIGrid to lay out its children again after slots were added or changed.
            Grid.repositionNow = true;
        }
    }
}
