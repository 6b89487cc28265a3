/*
 * Turns a dragged inventory widget into moves, swaps, purchases and sales between inventories, and
 * handles right-click shortcuts that buy into the car, sell, or open a hunter's inventory. OnPress
 * disables the item's collider while it is held and hides the cursor once dragging starts; Update
 * keeps the widget under the mouse, and on release Drop classifies the target slot. Drop and the
 * right-click handlers share the TooltipReference of the dragged slot and the targetReference of
 * the drop slot. Every change writes a clone of the item into a slot, runs effect equip and
 * unequip hooks, and calls Changed on the inventory. Drop always finishes with Restore, so the
 * widget snaps back to its original parent and position.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using Selnotor.Ghostcontrol.Inventory;
using Selnotor.Ghostcontrol.Management;
using HutongGames.PlayMaker;
using UnityEngine;

#endregion

namespace Selnotor.Ghostcontrol.Interface
{
    public class DragDropItem : MonoBehaviour
    {
        /// <summary>
        /// Marks a widget that shows a shop item; right-clicking it buys the item into the car
        /// instead of selling it.
        /// </summary>
        public bool IsShopItem;
        /// <summary>
        /// Set by InitiateDragging and cleared on every press; while true, Update moves the widget
        /// with the mouse.
        /// </summary>
        protected bool IsDragging;
        /// <summary>
        /// Parent captured when the press starts, so Restore can put the widget back after it was
        /// moved under DragDropRootItem.
        /// </summary>
        protected Transform MParent;
        /// <summary>
        /// Captured once in Awake; Restore always returns the widget to this local position.
        /// </summary>
        protected Vector3 OriginalLocalPosition;
        /// <summary>
        /// Container that holds the widget while it is dragged, looked up once by the
        /// "DragDropRoot" tag.
        /// </summary>
        protected Transform DragDropRootItem;
        /// <summary>
        /// Slot and inventory of the dragged item; its GetItem supplies the item every check and
        /// move works on.
        /// </summary>
        protected TooltipReference TooltipReference;
        /// <summary>
        /// Slot under the cursor at release, set in Drop before any branch reads it.
        /// </summary>
        protected ItemSlotReference targetReference;
        /// <summary>
        /// Holds the screen position when a drag starts, then the world position that Update
        /// assigns to the widget.
        /// </summary>
        private Vector3 lastMouse;

        private void Awake()
        {
            // Any later move of the widget by its parent layout is ignored, because Restore always
            // uses this value.
            OriginalLocalPosition = transform.localPosition;
            // FindGameObjectWithTag returns null when no object carries the tag, so the scene must
            // contain one or reading transform throws.
            DragDropRootItem = GameObject.FindGameObjectWithTag("DragDropRoot").transform;
            TooltipReference = GetComponent<TooltipReference>();
        }

        private void OnPress(bool isPressed)
        {
            // NGUI reports the right mouse button as touch ID -2, so a right-button release that
            // never became a drag counts as a click. This check comes before the enabled test, so
            // right clicks work even when the component is disabled.
            if (!isPressed && !IsDragging && UICamera.currentTouchID == -2)
            {
                HandleRightClickActions();
                return;
            }

            if (!enabled)
            {
                return;
            }
            // A new press or release always ends any drag in progress before Drop runs.
            IsDragging = false;

            if (collider != null)
            {
                // Turning the item's own collider off while it is held keeps it from being the hit
                // that Drop reads from UICamera.lastHit; releasing turns it back on.
                collider.enabled = !isPressed;
            }

            if (!isPressed)
            {
                Drop();
            }
            else
            {
                // Remembered here rather than in Awake, so the widget returns to whatever parent
                // it had when this press began.
                MParent = transform.parent;
            }
        }

        /// <summary>
        /// Tries the shop handler first and stops at the first one that reports the click as
        /// handled.
        /// </summary>
        private void HandleRightClickActions()
        {
            // The finally block turns the collider back on even when a handler throws or returns
            // early, because this path skips the re-enable in OnPress.
            try
            {
                // start shopping stuff
                if (HandleShopRightClicks()) return;

                // start personnel button stuff
                if (HandlePersonnelRightClicks()) return;
            }
            finally
            {
                // re-enable the collider
                collider.enabled = true;
            }
        }

        /// <summary>
        /// Returns true after opening a hunter's inventory, false when the slot does not belong to
        /// a personnel inventory or belongs to a personnel inventory other than the roster or car
        /// seats.
        /// </summary>
        private bool HandlePersonnelRightClicks()
        {
            BasicItem item = TooltipReference.GetItem();

            // Runs before the item is cast, so non-personnel inventories never reach the
            // HunterItem casts below.
            if (TooltipReference.ReferencedInventory.Type != Inventory.Inventory.InventoryType.Personnel) return false;
            // The roster and car seats get the same action: the OpenHunterBySlot component beneath
            // the slot opens the inventory of the hunter the item refers to.
            if (TooltipReference.ReferencedInventory == GameManager.Roster)
            {
                OpenHunterBySlot script = TooltipReference.GetComponentInChildren<OpenHunterBySlot>();
                script.OpenInventory((item as HunterItem).ReferencedHunter);
                return true;
            }

            if (TooltipReference.ReferencedInventory == GameManager.CarSeats)
            {
                OpenHunterBySlot script = TooltipReference.GetComponentInChildren<OpenHunterBySlot>();
                script.OpenInventory((item as HunterItem).ReferencedHunter);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns true when the click was consumed, including refusals that show a message, and
        /// false when the item is a hunter, the shop is closed, or a rule blocks the action without
        /// a message, which lets the personnel handler run next.
        /// </summary>
        private bool HandleShopRightClicks()
        {
            BasicItem item = TooltipReference.GetItem();
            // Hunter items are never bought or sold here; they fall through to the personnel
            // handler.
            if (item is HunterItem) return false;
            if (GameManager.ContainsState(GameManager.GameState.ShopOpened))
            {
                // Shop widgets buy and every other widget sells, but only while the ShopOpened
                // state is active.
                if (IsShopItem)
                {
                    // from shop to car
                    if (GameManager.CarInventory.IsFull)
                    {
                        // A full car gets a message and an error sound, and the click still counts
                        // as handled.
                        GameManager.ScrollingCombatText.HUDText(GameManager.Localization.GetString("HQInventoryFull"), Color.white, 1);
                        GameManager.SoundManager.Play2DSound(Sounds.PathNotFound, SoundGroup.Effects);
                        return true;
                    }
                    // Affordability is checked against the shop item's price before any equip
                    // rules are tested.
                    if (!GameManager.Finances.CanAfford(item.Price))
                    {
                        GameManager.ScrollingCombatText.HUDText(GameManager.Localization.GetString("NotEnoughMoney"), Color.white, 1);
                        GameManager.SoundManager.Play2DSound(Sounds.PathNotFound, SoundGroup.Effects);
                        return true;
                    }
                    // The purchase goes to the car's first empty slot, and the CanEquip and unique
                    // checks use that same slot.
                    if (GameManager.ContainsState(GameManager.GameState.ShopOpened))
                    {
                        if (CanEquip(TooltipReference.GetItem().Clone(), GameManager.CarInventory,
                            GameManager.CarInventory.GetFirstEmptySlotID()) &&
                            !ViolatesUniqueLimit(item, GameManager.CarInventory))
                        {
                            BuyItemtoCar(item.Clone());
                            return true;
                        }
                        return false;
                    }
                }
                else
                {
                    // Selling needs every effect of the item to allow removal from its current
                    // inventory; otherwise the click is not handled.
                    if (CanUnequip(TooltipReference.GetItem(), TooltipReference.ReferencedInventory))
                    {
                        SellItem(item);
                        return true;
                    }
                    return false;
                }
            }
            return false;
        }

        /// <summary>
        /// Only the argument's price is used; the item stored in the car is a fresh clone of the
        /// dragged item.
        /// </summary>
        private void BuyItemtoCar(BasicItem item)
        {
            GameManager.Finances.Withdraw(item.Price);
            // Reads the first empty slot again at purchase time; the caller has already checked
            // that the car is not full.
            int target = GameManager.CarInventory.GetFirstEmptySlotID();
            // Add inserts a new key rather than overwriting, so it relies on the slot being empty.
            GameManager.CarInventory.Contents.Add(target, TooltipReference.GetItem().Clone());
            GameManager.CarInventory.Contents[target].BoughtRecently = true;
            GameManager.CarInventory.Changed();
        }

        /// <summary>
        /// The seller receives SellValue rather than Price, so selling and buying back can differ
        /// in cost.
        /// </summary>
        private void SellItem(BasicItem item)
        {
            // The second argument of Deposit is passed as false in every deposit here.
            GameManager.Finances.Deposit(item.SellValue, false);
            // Effects are unequipped before the slot entry is removed.
            OnUnequip(item, TooltipReference.ReferencedInventory);
            TooltipReference.ReferencedInventory.Contents.Remove(TooltipReference.SlotID);
            TooltipReference.ReferencedInventory.Changed();
        }

        /// <summary>
        /// Undoes InitiateDragging: the widget goes back to the parent captured at press and the
        /// position captured in Awake.
        /// </summary>
        protected void Restore()
        {
            transform.parent = MParent;
            transform.localPosition = OriginalLocalPosition;
            // Tells NGUI the widget changed parent so its widgets are reassigned to the right
            // panel.
            NGUITools.MarkParentAsChanged(gameObject);
        }

        /// <summary>
        /// Decides what the release means, in this order: no valid target, shop source (buy), shop
        /// target (sell), same slot (nothing), different inventories (move or swap across),
        /// otherwise a move or swap inside one inventory. Each early return leaves inventories
        /// untouched, and the finally block always restores the widget.
        /// </summary>
        protected virtual void Drop()
        {
            // The cursor was hidden in InitiateDragging and is shown again on every release.
            Screen.showCursor = true;
            // The last hit is taken while this item's collider is off, so it describes what lies
            // under the cursor.
            Collider collider = UICamera.lastHit.collider;
            DragDropContainer targetContainer = collider != null ? collider.gameObject.GetComponent<DragDropContainer>() : null;

            try
            {
                // no container, bizarre things afoot
                if (targetContainer == null || TooltipReference == null)
                {
                    Restore();
                    return;
                }

                // Some containers put the collider on a child of the slot, so useParent tells
                // whether to read the ItemSlotReference from the collider or from its parent.
                targetReference = (targetContainer.useParent)
                    ? ((Component) collider.transform.parent).GetComponent<ItemSlotReference>()
                    : collider.GetComponent<ItemSlotReference>();

                // Buying from the shop: dropping back into the shop or into a personnel inventory
                // is ignored.
                if (SourceInventoryIsShop())
                {
                    if (TargetInventoryIsShop()) return;
                    if (targetReference.TooltipReference.ReferencedInventory.Type == Inventory.Inventory.InventoryType.Personnel) return;
                    // Counts the target's weight without the item already in the slot, plus the
                    // shop item.
                    if (TooMuchWeighBySwap())
                    {
                        GameManager.ScrollingCombatText.HUDText(GameManager.Localization.GetString("TooMuchWeight"),
                            Color.white, 1);
                        return;
                    }

                    // Checks a clone against the target slot's profile constraints and effect
                    // vetoes before any money moves.
                    if (!CanEquip(TooltipReference.GetItem().Clone(), targetReference.TooltipReference.ReferencedInventory,
                        targetReference.TooltipReference.SlotID))
                    {
                        Debug.Log("Can't equip");
                        GameManager.ScrollingCombatText.HUDText(GameManager.Localization.GetString("RequirementsFail"),
                            Color.white, 1);
                        return;
                    }

                    // Buying needs money, an empty target slot and no unique conflict. If the slot
                    // is taken or the unique rule fails while money suffices, the drop is ignored
                    // with no message.
                    if (CanBuy())
                    {
                        // shop to some inventory
                        Restore();

                        // Money is taken before the item is created; CreateItemAtTarget marks the
                        // new copy as BoughtRecently.
                        GameManager.Finances.Withdraw(TooltipReference.GetItem().Price);
                        CreateItemAtTarget(true);
                        // OnEquip runs on another clone of the shop item with the target
                        // inventory, so car or hunter effects are applied there.
                        OnEquip(TooltipReference.GetItem().Clone(), targetReference.TooltipReference.ReferencedInventory);
                    }
                    else if (!GameManager.Finances.CanAfford(TooltipReference.GetItem().Price))
                    {
                        GameManager.ScrollingCombatText.HUDText(GameManager.Localization.GetString("NotEnoughMoney"),
                            Color.white, 1);
                    }
                    else
                    {
                        // Affordable purchases that fail on an occupied slot or the unique rule
                        // end here without a message.
                        return;
                    }
                }
                else if (TargetInventoryIsShop())
                {
                    // some inventory to shop
                    if (!IsItem() || !CanUnequip(TooltipReference.GetItem(), TooltipReference.ReferencedInventory)) return;
                    // Selling by dropping onto the shop: hunter items are refused, and the price
                    // is deposited before the item and its effects are removed.
                    GameManager.Finances.Deposit(TooltipReference.GetItem().SellValue, false);
                    RemoveSourceItem();
                }
                else if (OperateOnSameSlot())
                {
                    return;
                }
                else if (UsesDifferentInventories())
                {
                    // between different inventories
                    bool previousHunterHadAP = false;
                    // These flags record which hunters passed the AP check, so AP is charged only
                    // after the move or swap really happens.
                    bool newHunterHasAP = false;
                    // Personnel inventories may only exchange with other personnel inventories.
                    if (IllegalDropOperation()) return;
                    // Transfers between two hunters are blocked during the NPC turn or while
                    // waiting, and when either hunter is dead or panicking.
                    if (BothAreHunterInventories())
                    {
                        // Only the hunter-to-hunter path checks these states; drops between a
                        // hunter and any other inventory type skip them.
                        if (GameManager.ContainsState(GameManager.GameState.NPCTurn) || GameManager.ContainsState(GameManager.GameState.Waiting))
                        {
                            return;
                        }

                        if (TooltipReference.ReferencedInventory.hunter.Profile.isDead || TooltipReference.ReferencedInventory.hunter.Profile.isPanicking)
                        {
                            GameManager.ScrollingCombatText.HUDText(GameManager.Localization.GetString("NotPossible"), Color.white, 1);
                            return;
                        }

                        if (targetReference.TooltipReference.ReferencedInventory.hunter.Profile.isDead || targetReference.TooltipReference.ReferencedInventory.hunter.Profile.isPanicking)
                        {
                            GameManager.ScrollingCombatText.HUDText(GameManager.Localization.GetString("NotPossible"), Color.white, 1);
                            return;
                        }

                        // In battle the two hunters must be adjacent and the giver must have AP;
                        // when the target slot is occupied, the receiver must also have AP because
                        // its item moves back.
                        if (GameManager.ContainsState(GameManager.GameState.Battle))
                        {
                            if (!HunterAreAdjacent())
                            {
                                GameManager.ScrollingCombatText.HUDText(
                                    GameManager.Localization.GetString("HunterAdjacent"),
                                    Color.white, 1);
                                return;
                            }
                            if (!TooltipReference.ReferencedInventory.hunter.Profile.CanConsumeAP())
                            {
                                GameManager.ScrollingCombatText.HUDText(
                                    GameManager.Localization.GetString("NotEnoughAP"),
                                    Color.white, 1);
                                return;
                            }
                            // first's hunter item modification does cost
                            previousHunterHadAP = true;
                            // Receiving into an empty slot costs the target hunter nothing; only a
                            // swap also charges the receiver.
                            if (!TargetSlotIsFree())
                            {
                                // second's hunter item modification does cost
                                if (!targetReference.TooltipReference.ReferencedInventory.hunter.Profile.CanConsumeAP())
                                {
                                    GameManager.ScrollingCombatText.HUDText(
                                        GameManager.Localization.GetString("NotEnoughAP"),
                                        Color.white, 1);
                                    return;
                                }
                                newHunterHasAP = true;
                            }
                        }
                    }
                    // Moving into an empty slot needs the source to release the item, the target
                    // to accept it, no unique conflict, and room under the target's weight
                    // capacity.
                    if (TargetSlotIsFree())
                    {
                        if (!CanUnequip(TooltipReference.GetItem(), TooltipReference.ReferencedInventory))
                        {
                            Debug.Log("Can't unequip");
                            return;
                        }

                        if (!CanEquip(TooltipReference.GetItem(), targetReference.TooltipReference.ReferencedInventory,
                            targetReference.TooltipReference.SlotID))
                        {
                            Debug.Log("Can't equip");
                            return;

                        }

                        if (ViolatesUniqueLimit(TooltipReference.GetItem(), targetReference.TooltipReference.ReferencedInventory))
                        {
                            Debug.Log("Violates Unique Limit");
                            return;
                        }

                        // TooMuchWeight shows its own message, so this return needs none.
                        if (TooMuchWeight(TooltipReference.GetItem(), targetReference.TooltipReference.ReferencedInventory)) return;

                        // move to free slot
                        CreateItemAtTarget(false);
                        // The target slot now holds a clone, and OnEquip is applied to that stored
                        // clone, not to the dragged instance.
                        OnEquip(targetReference.TooltipReference.GetItem(),
                            targetReference.TooltipReference.ReferencedInventory);
                        // Removing the source last means its effects are unequipped only after the
                        // clone is in place.
                        RemoveSourceItem();
                        GameManager.HQBackgroundActivityManager.updateTeam();
                        // AP is charged only to the giver, and only after the move has completed.
                        if (previousHunterHadAP)
                        {
                            TooltipReference.ReferencedInventory.hunter.Profile.ConsumeAP();
                        }
                    }
                    else
                    {
                        //  swap
                        if (!CanUnequip(TooltipReference.GetItem(), TooltipReference.ReferencedInventory)) return;
                        // A swap needs both items to leave their slots and each to be accepted in
                        // the other's slot before anything changes.
                        if (!CanUnequip(targetReference.TooltipReference.GetItem(),
                            targetReference.TooltipReference.ReferencedInventory)) return;

                        if (!CanEquip(TooltipReference.GetItem(), targetReference.TooltipReference.ReferencedInventory, targetReference.TooltipReference.SlotID)) return;
                        if (!CanEquip(targetReference.TooltipReference.GetItem(),
                            TooltipReference.ReferencedInventory, TooltipReference.SlotID)) return;

                        // Blocks swaps that would leave two unique items of the same type in one
                        // inventory, counting each inventory without the item it gives up.
                        if (ViolatesUniqueLimitBySwap()) return;

                        // Each side's weight is recomputed without the item it gives away plus the
                        // item it receives.
                        if (TooMuchWeighBySwap())
                        {
                            GameManager.ScrollingCombatText.HUDText(GameManager.Localization.GetString("TooMuchWeight"),
                            Color.white, 1);
                            return;
                        }
                        // The dragged item must also pass CanEquip for the car's first empty slot,
                        // which can show a RequirementsFail message.
                        if (!CanEquip(TooltipReference.GetItem(), GameManager.CarInventory,
                            GameManager.CarInventory.GetFirstEmptySlotID()))
                        {
                            Debug.Log("Can't equip");
                            GameManager.ScrollingCombatText.HUDText(GameManager.Localization.GetString("RequirementsFail"), Color.white, 1);
                            return;
                        }

                                // Both hunters are charged only after SwapItems succeeds, each
                                // according to its own flag.
                                SwapItems();
                                if (previousHunterHadAP)
                                {
                                    TooltipReference.ReferencedInventory.hunter.Profile.ConsumeAP();
                                }
                                if (newHunterHasAP)
                                {
                                    targetReference.TooltipReference.ReferencedInventory.hunter.Profile.ConsumeAP();
                                }
                                GameManager.HQBackgroundActivityManager.updateTeam();
                    }

                }
                else
                {
                    // move or swap inside same inventory
                    // in battle, AP is charged when one of the first three slots is involved
                    if (TargetSlotIsFree())
                    {
                        // Moving into an empty slot of the same inventory is blocked during the
                        // NPC turn or while waiting; the swap branch below does not check these
                        // states.
                        if (GameManager.ContainsState(GameManager.GameState.NPCTurn) || GameManager.ContainsState(GameManager.GameState.Waiting))
                        {
                            return;
                        }
                        // When the dragged item comes from a trash bin, it must pass the target
                        // slot's equip rules before it is moved.
                        if (TooltipReference.IsTrashbin())
                            if (!CanEquip(TooltipReference.GetItem(), targetReference.TooltipReference.ReferencedInventory,
                                targetReference.TooltipReference.SlotID))
                                return;
                        // In battle a hunter who is dead or panicking cannot rearrange items.
                        if (GameManager.ContainsState(GameManager.GameState.Battle) &&
                            TooltipReference.ReferencedInventory.Type == Inventory.Inventory.InventoryType.Hunter)
                        {
                            if (TooltipReference.ReferencedInventory.hunter.Profile.isDead || TooltipReference.ReferencedInventory.hunter.Profile.isPanicking)
                            {
                                GameManager.ScrollingCombatText.HUDText(GameManager.Localization.GetString("NotPossible"), Color.white, 1);
                                return;
                            }
                            // Slots 0 to 2 cost AP when either end uses them: moving from slot 5
                            // to slot 1 costs one charge, while moving from slot 4 to slot 7 is
                            // free.
                            if (targetReference.TooltipReference.SlotID < 3 || TooltipReference.SlotID < 3)
                            {
                                if (!TooltipReference.ReferencedInventory.hunter.Profile.CanConsumeAP())
                                {
                                    GameManager.ScrollingCombatText.HUDText(
                                        GameManager.Localization.GetString("NotEnoughAP"),
                                        Color.white, 1);
                                    return;
                                }
                                // Here AP is charged before the move rather than after.
                                TooltipReference.ReferencedInventory.hunter.Profile.ConsumeAP();
                            }
                        }

                        // The move is done as clone into target, equip there, then unequip and
                        // delete the source.
                        CreateItemAtTarget(false);
                        OnEquip(TooltipReference.GetItem(), targetReference.TooltipReference.ReferencedInventory);
                        RemoveSourceItem();
                        GameManager.HQBackgroundActivityManager.updateTeam();
                    }
                    else
                    {
                        // A swap inside one inventory follows the same battle and AP rules as a
                        // move, but no equip checks are made.
                        if (GameManager.ContainsState(GameManager.GameState.Battle) &&
                            TooltipReference.ReferencedInventory.Type == Inventory.Inventory.InventoryType.Hunter)
                        {
                            if (TooltipReference.ReferencedInventory.hunter.Profile.isDead || TooltipReference.ReferencedInventory.hunter.Profile.isPanicking)
                            {
                                GameManager.ScrollingCombatText.HUDText(GameManager.Localization.GetString("NotPossible"), Color.white, 1);
                                return;
                            }
                            // Slots below 3 cost AP exactly as in the move branch above.
                            if (targetReference.TooltipReference.SlotID < 3 || TooltipReference.SlotID < 3)
                            {
                                if (!TooltipReference.ReferencedInventory.hunter.Profile.CanConsumeAP())
                                {
                                    GameManager.ScrollingCombatText.HUDText(
                                        GameManager.Localization.GetString("NotEnoughAP"),
                                        Color.white, 1);
                                    return;
                                }
                                TooltipReference.ReferencedInventory.hunter.Profile.ConsumeAP();
                            }
                        }
                        // Both slots end up filled, so the contents are exchanged rather than one
                        // being removed.
                        SwapItems();
                        GameManager.HQBackgroundActivityManager.updateTeam();
                    }
                }
            }
            finally
            {
                // Runs after every branch, including each early return, so the widget always snaps
                // back and only the inventory data differs.
                Restore();
            }
        }

        /// <summary>
        /// Asks the battle manager whether the two hunters that own the source and target
        /// inventories are next to each other.
        /// </summary>
        private bool HunterAreAdjacent()
        {
            Hunter firstHunter = TooltipReference.ReferencedInventory.hunter;
            Hunter secondHunter = targetReference.TooltipReference.ReferencedInventory.hunter;

            return GameManager.BattleManager.hunterNextToEachOther(firstHunter, secondHunter);
        }

        /// <summary>
        /// True only when both the source and target inventories belong to hunters.
        /// </summary>
        private bool BothAreHunterInventories()
        {
            return targetReference.TooltipReference.ReferencedInventory.Type ==
                Inventory.Inventory.InventoryType.Hunter &&
                TooltipReference.ReferencedInventory.Type == Inventory.Inventory.InventoryType.Hunter;
        }

        /// <summary>
        /// Only hunter inventories have a weight limit; the check fails only when the total goes
        /// strictly above capacity. For example, weight 8 plus an item of 3 against capacity 10
        /// gives 11, which is too much, while an item of 2 reaches exactly 10 and passes.
        /// </summary>
        private bool TooMuchWeight(BasicItem getItem, Inventory.Inventory referencedInventory)
        {
            if (referencedInventory.Type != Inventory.Inventory.InventoryType.Hunter) return false;
            if (referencedInventory.Weight + getItem.Weight > referencedInventory.hunter.Profile.WeightCapacity)
            {
                GameManager.ScrollingCombatText.HUDText(GameManager.Localization.GetString("TooMuchWeight"),
                            Color.white, 1);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Simulates a swap: each side keeps its contents except the item it gives up, then adds
        /// the item it receives. The target is checked first, and the first failure shows the
        /// message. Non-hunter sides are never limited.
        /// </summary>
        private bool TooMuchWeighBySwap()
        {
            BasicItem itemA = TooltipReference.GetItem();
            BasicItem itemB = targetReference.TooltipReference.GetItem();

            // Filters out the entries whose value is the outgoing item itself, leaving the rest of
            // each inventory to be summed.
            Dictionary<int, BasicItem> dictionarySource = TooltipReference.ReferencedInventory.Contents.Where(p => p.Value != itemA).ToDictionary(p => p.Key, p => p.Value);
            Dictionary<int, BasicItem> dictionaryTarget = targetReference.TooltipReference.ReferencedInventory.Contents.Where(p => p.Value != itemB).ToDictionary(p => p.Key, p => p.Value);

            if (targetReference.TooltipReference.ReferencedInventory.Type == Inventory.Inventory.InventoryType.Hunter)
            {
                if (dictionaryTarget.Sum(p => p.Value.Weight) + itemA.Weight >
                    targetReference.TooltipReference.ReferencedInventory.hunter.Profile.WeightCapacity)
                {
                    GameManager.ScrollingCombatText.HUDText(GameManager.Localization.GetString("TooMuchWeight"),
                        Color.white, 1);
                    return true;
                }
            }
            if (TooltipReference.ReferencedInventory.Type == Inventory.Inventory.InventoryType.Hunter)
            {
                if (dictionarySource.Sum(p => p.Value.Weight) + itemB.Weight >
                    TooltipReference.ReferencedInventory.hunter.Profile.WeightCapacity)
                {
                    GameManager.ScrollingCombatText.HUDText(GameManager.Localization.GetString("TooMuchWeight"),
                        Color.white, 1);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Only swaps of two OtherItems are checked; any other pair passes. Unlike
        /// ViolatesUniqueLimit, this does not consult the inventory's UniqueLimits list.
        /// </summary>
        private bool ViolatesUniqueLimitBySwap()
        {
            BasicItem itemA = TooltipReference.GetItem();
            BasicItem itemB = targetReference.TooltipReference.GetItem();

            Dictionary<int, BasicItem> dictionarySource = TooltipReference.ReferencedInventory.Contents.Where(p => p.Value != itemA).ToDictionary(p => p.Key, p => p.Value);
            Dictionary<int, BasicItem> dictionaryTarget = targetReference.TooltipReference.ReferencedInventory.Contents.Where(p => p.Value != itemB).ToDictionary(p => p.Key, p => p.Value);

            if (!(itemA is OtherItem && itemB is OtherItem))
                return false;
            OtherItem personA = itemA as OtherItem;
            // A unique item A may not enter the target if another OtherItem of the same Type stays
            // there after B leaves; the reverse check follows for B.
            if (personA.Unique && dictionaryTarget
                        .Any(i => i.Value is OtherItem && (i.Value as OtherItem).Type == personA.Type))
                return true;
            OtherItem personB = itemB as OtherItem;
            if (personB.Unique && dictionarySource
                        .Any(i => i.Value is OtherItem && (i.Value as OtherItem).Type == personB.Type))
                return true;
            return false;
        }

        /// <summary>
        /// Returns true when exactly one side is a personnel inventory; personnel to personnel, and
        /// drops with no personnel side, are allowed.
        /// </summary>
        private bool IllegalDropOperation()
        {
            if (targetReference.TooltipReference.ReferencedInventory.Type == Inventory.Inventory.InventoryType.Personnel ||
                TooltipReference.ReferencedInventory.Type == Inventory.Inventory.InventoryType.Personnel)
            {
                return targetReference.TooltipReference.ReferencedInventory.Type !=
                       TooltipReference.ReferencedInventory.Type;
            }
            return false;
        }

        /// <summary>
        /// Hunter items are not counted as items, so they cannot be sold by dropping them on the
        /// shop.
        /// </summary>
        private bool IsItem()
        {
            return !(TooltipReference.GetItem() is HunterItem);
        }

        /// <summary>
        /// Only OtherItems have effects to remove. Car inventories notify the current car, hunter
        /// inventories notify the owning hunter and play a sound, Default and Personnel do nothing,
        /// and a shop inventory throws.
        /// </summary>
        private void OnUnequip(BasicItem item, Inventory.Inventory inventory)
        {
            if (!(item is OtherItem))
                return;
            switch (inventory.Type)
            {
                case Inventory.Inventory.InventoryType.Default:
                    break;
                case Inventory.Inventory.InventoryType.Shop:
                    throw new ArgumentException("Should not happen");
                case Inventory.Inventory.InventoryType.Car:
                    foreach (BaseEffect effect in item.Effects)
                    {
                        effect.OnUnequip(GameManager.CurrentCar);
                    }
                    break;
                case Inventory.Inventory.InventoryType.Personnel:
                    // do nothing, Personnel has no functionality
                    break;
                case Inventory.Inventory.InventoryType.Hunter:
                    foreach (BaseEffect effect in item.Effects)
                    {
                        effect.OnUnequip(inventory.hunter);
                    }
                    GameManager.SoundManager.Play2DSound(Sounds.OnUnequip, SoundGroup.Effects);
                    break;
                default:
                    // Reached only for an InventoryType value not listed above.
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Mirrors OnUnequip: OtherItem effects are applied to the current car or to the owning
        /// hunter, with an equip sound for hunters; a shop inventory throws.
        /// </summary>
        private void OnEquip(BasicItem item, Inventory.Inventory inventory)
        {
            if (!(item is OtherItem))
                return;
            switch (inventory.Type)
            {
                case Inventory.Inventory.InventoryType.Default:
                    break;
                case Inventory.Inventory.InventoryType.Shop:
                    throw new ArgumentException("Should not happen");
                case Inventory.Inventory.InventoryType.Car:
                    foreach (BaseEffect effect in item.Effects)
                    {
                        effect.OnEquip(GameManager.CurrentCar);
                    }
                    break;
                case Inventory.Inventory.InventoryType.Personnel:
                    // do nothing, Personnel has no functionality
                    break;
                case Inventory.Inventory.InventoryType.Hunter:
                    foreach (BaseEffect effect in item.Effects)
                    {
                        effect.OnEquip(inventory.hunter);
                    }
                    GameManager.SoundManager.Play2DSound(Sounds.OnEquip, SoundGroup.Effects);
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Runs both unequips before any slot changes, so each item's effects leave its old owner
        /// first. The target's original item is captured, a clone of the dragged item is written
        /// over it, and the captured item moves into the source slot. Then both equips run.
        /// </summary>
        private void SwapItems()
        {
            OnUnequip(TooltipReference.GetItem(), TooltipReference.ReferencedInventory);
            OnUnequip(targetReference.TooltipReference.GetItem(), targetReference.TooltipReference.ReferencedInventory);

            BasicItem target = targetReference.TooltipReference.GetItem();
            CreateItemAtTarget(false);
            TooltipReference.ReferencedInventory.Contents[TooltipReference.SlotID] = target;

            OnEquip(TooltipReference.GetItem(), TooltipReference.ReferencedInventory);
            OnEquip(targetReference.TooltipReference.GetItem(), targetReference.TooltipReference.ReferencedInventory);
            // CreateItemAtTarget already notified the target inventory; this notifies the source.
            TooltipReference.ReferencedInventory.Changed();
        }

        private bool TargetSlotIsFree()
        {
            return targetReference.TooltipReference.SlotIsFree();
        }

        /// <summary>
        /// Compares inventories by reference as well as slot IDs, so equal IDs in different
        /// inventories are not the same slot.
        /// </summary>
        private bool OperateOnSameSlot()
        {
            return targetReference.TooltipReference.ReferencedInventory == TooltipReference.ReferencedInventory &&
                   targetReference.TooltipReference.SlotID == TooltipReference.SlotID;
        }

        /// <summary>
        /// Effects are unequipped before the entry is removed from the source inventory.
        /// </summary>
        private void RemoveSourceItem()
        {
            OnUnequip(TooltipReference.GetItem(), TooltipReference.ReferencedInventory);
            TooltipReference.ReferencedInventory.Contents.Remove(TooltipReference.SlotID);
            TooltipReference.ReferencedInventory.Changed();
        }

        /// <summary>
        /// Clears the hunter reference of the HunterItem in the source slot but leaves the item
        /// itself in place; the cast throws if the slot holds any other kind of item.
        /// </summary>
        private void ClearSourceHunterItem()
        {
            ((HunterItem) TooltipReference.ReferencedInventory.Contents[TooltipReference.SlotID]).ReferencedHunter = null;
            TooltipReference.ReferencedInventory.Changed();
        }

        /// <summary>
        /// Always stores a clone, so source and target never share one item instance. When the
        /// target is a trash bin that already holds an item, that item's effects are unequipped
        /// before it is overwritten.
        /// </summary>
        private void CreateItemAtTarget(bool markBoughtRecently)
        {
            if (targetReference.TooltipReference.IsTrashbin() && targetReference.TooltipReference.GetItem() != null)
                OnUnequip(targetReference.TooltipReference.GetItem(), targetReference.TooltipReference.ReferencedInventory);
            targetReference.TooltipReference.ReferencedInventory.Contents[targetReference.TooltipReference.SlotID] =
                TooltipReference.GetItem().Clone();
            // Only shop purchases pass true, which flags the new copy as BoughtRecently.
            if (markBoughtRecently)
            {
                targetReference.TooltipReference.ReferencedInventory.Contents[targetReference.TooltipReference.SlotID].BoughtRecently =
                    true;
            }
            targetReference.TooltipReference.ReferencedInventory.Changed();
        }


        /// <summary>
        /// True only when the price is affordable, the target slot is empty, and no unique item of
        /// the same type is already in the target inventory.
        /// </summary>
        private bool CanBuy()
        {
            return GameManager.Finances.CanAfford(TooltipReference.GetItem().Price) &&
                   targetReference.TooltipReference.SlotIsFree() &&
                   !ViolatesUniqueLimit(TooltipReference.GetItem().Clone(),
                       targetReference.TooltipReference.ReferencedInventory);
        }

        private bool TargetInventoryIsShop()
        {
            // Personnel targets are never treated as the shop, whatever the rest of the check
            // says.
            if (targetReference.TooltipReference.ReferencedInventory.Type == Inventory.Inventory.InventoryType.Personnel)
                return false;
            return
                targetReference == null ||
                targetReference.TooltipReference.ReferencedInventory.Type == Inventory.Inventory.InventoryType.Shop;
        }

        private bool UsesDifferentInventories()
        {
            return TooltipReference.ReferencedInventory != targetReference.TooltipReference.ReferencedInventory;
        }

        /// <summary>
        /// Items other than OtherItem can always be removed; otherwise every effect must agree, and
        /// an item with no effects passes.
        /// </summary>
        private static bool CanUnequip(BasicItem item, Inventory.Inventory referencedInventory)
        {
            if (!(item is OtherItem)) return true;
            return item.Effects.All(effect => effect.OnCanUnequip(referencedInventory));
        }

        /// <summary>
        /// Hunter slots check the item's profile constraints, except the last slot, which accepts
        /// anything and skips the effect checks as well. Other inventory types skip the
        /// constraints.
        /// </summary>
        private static bool CanEquip(BasicItem item, Inventory.Inventory referencedInventory, int SlotID)
        {
            if (referencedInventory.Type == Inventory.Inventory.InventoryType.Hunter)
            {
                if (referencedInventory.IsLastSlot(SlotID)) return true;
                Hunter hunter = referencedInventory.hunter;
                foreach (ItemConstraint itemConstraint in item.Constraints)
                {
                    // A constraint fails when the hunter's current value is below MinValue: a
                    // minimum of 5 rejects a value of 4 and accepts 5. The first failure shows a
                    // message and stops the loop.
                    int currentValue = hunter.Profile.GetCurrentValue(itemConstraint.ProfileValue);
                    if (currentValue < itemConstraint.MinValue)
                    {
                        GameManager.ScrollingCombatText.HUDText(GameManager.Localization.GetString("RequirementsFail"), Color.white, 1);
                        return false;
                    }
                }
            }
            if (!(item is OtherItem)) return true;

            // Effects can still veto equipping; an OtherItem with no effects is accepted.
            return item.Effects.All(effect => effect.OnCanEquip(referencedInventory));
        }

        /// <summary>
        /// Applies the equip hooks of the item in the given slot to the current car, for OtherItems
        /// only.
        /// </summary>
        private static void CallCarEquip(TooltipReference targetReference)
        {
            if (!(targetReference.GetItem() is OtherItem)) return;
            foreach (BaseEffect effect in targetReference.GetItem().Effects)
            {
                effect.OnEquip(GameManager.CurrentCar);
            }
        }

        /// <summary>
        /// Removes the effects of the item in the given slot from the current car, for OtherItems
        /// only.
        /// </summary>
        private static void CallCarUnequip(TooltipReference targetReference)
        {
            if (!(targetReference.GetItem() is OtherItem)) return;
            foreach (BaseEffect effect in targetReference.GetItem().Effects)
            {
                effect.OnUnequip(GameManager.CurrentCar);
            }
        }

        /// <summary>
        /// True when the dragged item leaves a car inventory for an inventory of another type.
        /// </summary>
        private bool MoveItemOutofCar(ItemSlotReference targetReference)
        {
            return TooltipReference.ReferencedInventory.Type == Inventory.Inventory.InventoryType.Car &&
                   targetReference.TooltipReference.ReferencedInventory.Type != Inventory.Inventory.InventoryType.Car;
        }

        /// <summary>
        /// True when the dragged item enters a car inventory from an inventory of another type.
        /// </summary>
        private bool MoveItemIntoCar(ItemSlotReference targetReference)
        {
            return TooltipReference.ReferencedInventory.Type != Inventory.Inventory.InventoryType.Car &&
                   targetReference.TooltipReference.ReferencedInventory.Type == Inventory.Inventory.InventoryType.Car;
        }

        /// <summary>
        /// Only unique OtherItems whose Type is listed in the inventory's UniqueLimits are limited,
        /// and then only when that inventory already holds an OtherItem of the same Type. For
        /// example, a unique item of a listed type fails if one of that type is already present,
        /// and always passes if its type is not listed.
        /// </summary>
        private bool ViolatesUniqueLimit(BasicItem item, Inventory.Inventory inventory)
        {
            if (!(item is OtherItem))
                return false;
            OtherItem otherItem = item as OtherItem;
            if (!otherItem.Unique)
                return false;
            if (!inventory.UniqueLimits.Contains(otherItem.Type))
                return false;
            return inventory.Contents
                .Any(i => i.Value is OtherItem && (i.Value as OtherItem).Type == otherItem.Type);
        }

        private bool SourceInventoryIsShop()
        {
            return TooltipReference.ReferencedInventory.Type == Inventory.Inventory.InventoryType.Shop;
        }

        /// <summary>
        /// Starts a drag once per press, for the left mouse button (-1) or touches (0 and up);
        /// right-button drags never start one.
        /// </summary>
        private void OnDrag(Vector2 delta)
        {
            if (enabled && UICamera.currentTouchID > -2 && !IsDragging)
            {
                InitiateDragging();
                // Holds the screen position only until the next Update, which replaces it with a
                // world position.
                lastMouse = Input.mousePosition;
            }
        }


        private void Update()
        {
            if (IsDragging)
            {
                // Converts the mouse to world space through the UI camera but keeps the widget's
                // own z, so it stays at the same depth while it follows the cursor.
                lastMouse = UICamera.currentCamera.ScreenToWorldPoint(Input.mousePosition);
                lastMouse.z = transform.position.z;
                transform.position = lastMouse;
            }
        }

        /// <summary>
        /// Moves the widget under the drag root so it draws above the inventory layout, and hides
        /// the cursor until Drop shows it again.
        /// </summary>
        private void InitiateDragging()
        {
            if (TooltipReference == null)
            {
                // Restore puts the widget back first, but dragging still begins afterward.
                Restore();
            }
            IsDragging = true;
            transform.parent = DragDropRootItem;
            Screen.showCursor = false;

            Vector3 newLocalPosition = transform.localPosition;
            // Zeroing the local z puts the widget on the drag root's plane, which Update then
            // keeps.
            newLocalPosition.z = 0;
            transform.localPosition = newLocalPosition;

            NGUITools.MarkParentAsChanged(gameObject);
        }
    }
}
