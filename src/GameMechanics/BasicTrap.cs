/*
 * Places a trap item on a battle grid cell and decides what happens when a ghost meets it.
 * setupTrap copies the item's stats and settles the trap shape. TryTrapCurrentGhost then checks
 * whether the ghost stands on the trap's cell (thin) or within one cell of it (broad), applies
 * pain damage once, rolls a catch chance and, if there is no catch, may stun the ghost. A catch
 * credits ecto points and experience to the owning hunter and removes the ghost from
 * BattleManager.Ghosts; once the trap reaches capacity, the item moves into a hunter's or the
 * car's inventory and the trap leaves BattleManager.Traps. TrapGhost performs a catch without any
 * roll, and all shared battle state is reached through GameManager singletons such as
 * BattleManager, BattleLog and SoundManager.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Selnotor.Ghostcontrol.Management;
using System.Linq;
using Selnotor.Ghostcontrol.Inventory;
using Garvetra.Helper;

namespace Selnotor.Ghostcontrol.GameMechanics
{
    /// <summary>
    /// Field object of a Trap inventory item. TrapItem must be assigned and setupTrap called before
    /// TryTrapCurrentGhost, because that method reads trapType, maxGhostEP, trapchance and
    /// capacity, and only setupTrap fills them.
    /// </summary>
    public class BasicTrap
    {
        public Vector2i Position;
        /// <summary>
        /// Index into BattleManager.Hunters of the hunter credited for this trap. Every use checks
        /// it against Hunters.Count first, so an index past the end only skips shoutouts,
        /// experience and the owner's inventory.
        /// </summary>
        public int hunterOwnerIndex = 0;
        public GameObject GameObject;
        /// <summary>
        /// Highest ghost life the trap can hold. A ghost whose current life exceeds it is never
        /// caught, because of the negative-difference check in TryTrapCurrentGhost.
        /// </summary>
        private int maxGhostEP;
        /// <summary>
        /// Ghosts caught so far. setupTrap seeds it from TrapItem.CurrentAmountGhostsInside, and
        /// placeTrapInInventory writes it back.
        /// </summary>
        public int caughtGhosts;
        private int capacity;
        /// <summary>
        /// Base catch chance, compared against a roll of 0 to 100.
        /// </summary>
        private float trapchance;
        public int throwDistance;
        /// <summary>
        /// Shape of the trap area, settled in setupTrap: "Thin" covers only the trap's own cell,
        /// "Broad" the 3 by 3 block around it.
        /// </summary>
        private string trapType;
        /// <summary>
        /// Damage dealt once to a ghost that moves into the area; 0 turns pain off.
        /// </summary>
        public int Pain;
        /// <summary>
        /// Value written to the ghost's Stunned field when no catch happens; 0 turns stunning off.
        /// </summary>
        public int Stun;
        /// <summary>
        /// Set after the first pain hit, so any later ghost entering the area takes no pain damage
        /// from this trap.
        /// </summary>
        public bool TrapAlreadyTriggered;
        public Trap TrapItem;

        /// <summary>
        /// Only stores the cell and resets the counters; the item-based stats stay unset until
        /// setupTrap runs.
        /// </summary>
        public BasicTrap(Vector2i position)
        {
            this.Position = position;
            this.caughtGhosts = 0;
            TrapAlreadyTriggered = false;

            GameManager.Pathfinding.FieldToPosition(position, false);
        }


        /// <summary>
        /// Returns true when the ghost was caught or stunned, and false otherwise. GhostHasMoved
        /// gates both pain damage and stunning, so a call for a ghost that did not move can still
        /// catch it but never hurts or stuns it.
        /// </summary>
        public bool TryTrapCurrentGhost(BasicGhost currentGhost, bool GhostHasMoved = false)
        {
            bool WasInArea = false;
            int MaxGhostEPMinusGhostEP = 0;
            // Keeps one call from firing more than one hunter shoutout.
            bool shoutoutInitiated = false;

            // The int overload of Random.Range excludes its upper bound, so the roll runs from 0
            // to 100 and "<= 1" hits 2 of 101 values. shoutoutLimiter is shared by the whole
            // battle, and each shoutout pushes it three seconds ahead.
            if (!currentGhost.Profile.summoned && Time.time > GameManager.BattleManager.shoutoutLimiter && UnityEngine.Random.Range(0, 101) <= 1 && hunterOwnerIndex <= GameManager.BattleManager.Hunters.Count-1)
            {
                GameManager.BattleManager.shoutoutLimiter = Time.time + 3f;
                shoutoutInitiated = true;
                GameManager.BattleManager.Hunters[hunterOwnerIndex].hunter.Shoutout(GameManager.BattleManager.Hunters[hunterOwnerIndex].Profile.Gender, ShoutoutType.Falle_ausgeloest);
            }
            
            // A TeaRexling is swapped for the first ghost in BattleManager.Ghosts, so every later
            // check, and any catch, applies to that ghost instead.
            if (currentGhost.Profile.ghostType == GhostType.TeaRexling)
            {
                currentGhost = GameManager.BattleManager.Ghosts[0]; 
            }

            // In the level whose LevelID is 16 the trap never catches, stuns or damages; only the
            // shoutout above can still happen.
            if (GameManager.Level.LevelID == 16)
            {
                return false;
            }

            // A thin trap acts only when the ghost stands exactly on the trap's cell.
            if (trapType.Equals("Thin") && currentGhost.FieldPosition.GridPosition.X == Position.X && currentGhost.FieldPosition.GridPosition.Y == Position.Y)
            {
                if (GhostHasMoved && !TrapAlreadyTriggered && Pain > 0)
                {
                    // takeDamage returning true means the pain destroyed the ghost. It is logged
                    // with the summoned wording, cleared from its cell and from the ghost list,
                    // and its object is destroyed after 1.5 seconds.
                    if (currentGhost.Profile.takeDamage(Pain))
                    {
                        GameManager.BattleLog.Add(GameManager.Localization.GetString("BattlelogSummoned") + currentGhost.Profile.LocalizedGhostType + GameManager.Localization.GetString("BattlelogDestroyed"), Color.green);
                        GameManager.ScrollingCombatText.HUDText(GameManager.Localization.GetString("SCTSummoned"), Color.red, 1f);
                        GameManager.SoundManager.Play2DSound(GameManager.SoundManager.SummonedGhostDestroyed, SoundGroup.Effects);

                        currentGhost.OnCaught();

                        currentGhost.FieldPosition.BlockedByEntity.RemoveWhere(i => i == currentGhost.ID);

                        UnityEngine.Object.Destroy(currentGhost.GameObject, 1.5f);

                        GameManager.BattleManager.Ghosts.Remove(currentGhost);

                        GameManager.BattleManager.CheckLevelStateInSomeSeconds(3);
                    }

                    // Recorded on the ghost even when it survives, together with the trap's cell.
                    TrapAlreadyTriggered = true;
                    currentGhost.Profile.trapTriggered = true;
                    currentGhost.Profile.trapPosition = Position;
                }

                // Headroom between the trap's maximum life and the ghost's current life. A
                // negative value means the ghost is too strong; a positive value raises the catch
                // chance below.
                MaxGhostEPMinusGhostEP = maxGhostEP - currentGhost.Profile.life;
                WasInArea = true;
            }
            else if (trapType.Equals("Broad"))
            {
                // A broad trap covers every cell whose X and Y each differ from the trap's by at
                // most one. For a trap at (5,5), a ghost at (6,4) gives diffX 1 and diffY 1 and is
                // inside; a ghost at (7,5) gives diffX 2 and is outside.
                int diffX = currentGhost.FieldPosition.GridPosition.X - Position.X;
                int diffY = currentGhost.FieldPosition.GridPosition.Y - Position.Y;
                if (diffX < 0)
                    diffX *= -1;
                if (diffY < 0)
                    diffY *= -1;

                if (diffX <= 1 && diffY <= 1)
                {
                    WasInArea = true;
                    if (GhostHasMoved && !TrapAlreadyTriggered && Pain > 0)
                    {
                        if (currentGhost.Profile.takeDamage(Pain))
                        {
                            GameManager.BattleLog.Add(GameManager.Localization.GetString("BattlelogSummoned") + currentGhost.Profile.LocalizedGhostType + GameManager.Localization.GetString("BattlelogDestroyed"), Color.green);
                            GameManager.ScrollingCombatText.HUDText(GameManager.Localization.GetString("SCTSummoned"), Color.red, 1f);
                            GameManager.SoundManager.Play2DSound(GameManager.SoundManager.SummonedGhostDestroyed, SoundGroup.Effects);

                            currentGhost.OnCaught();

                            currentGhost.FieldPosition.BlockedByEntity.RemoveWhere(i => i == currentGhost.ID);

                            UnityEngine.Object.Destroy(currentGhost.GameObject, 1.5f);

                            GameManager.BattleManager.Ghosts.Remove(currentGhost);

                            GameManager.BattleManager.CheckLevelStateInSomeSeconds(3);
                        }

                        TrapAlreadyTriggered = true;
                        currentGhost.Profile.trapTriggered = true;
                        currentGhost.Profile.trapPosition = Position;
                    }
                }
                else
                {
                    return false;
                }
                MaxGhostEPMinusGhostEP = maxGhostEP - currentGhost.Profile.life;
            }
            else
            {
                // Reached for a type other than the two known ones, and also for a thin trap whose
                // cell the ghost is not on; both end with false.
                GameManager.Debug("Ungueltiger Ghostcage-Typ: " + trapType);
                return false;
            }
            // Example: maxGhostEP 20 and ghost life 25 give -5, so the trap fails without a roll.
            // Summoned ghosts fail without a log entry.
            if (MaxGhostEPMinusGhostEP < 0)
            {
                if (!currentGhost.Profile.summoned)
                {
                    GameManager.BattleLog.Add(currentGhost.Profile.LocalizedGhostType + GameManager.Localization.GetString("BattlelogTrapFailed"), Color.red);
                }
                return false;
            }
            // From here on the ghost is marked as having met this trap, whatever the roll decides.
            currentGhost.Profile.trapTriggered = true;
            currentGhost.Profile.trapPosition = Position;
            if (WasInArea)
            {
                // Summoned ghosts skip the catch entirely; for them only the stun below can apply.
                int randomNumber = UnityEngine.Random.Range(0, 101);
                if (!currentGhost.Profile.summoned)
                {
                    // Each point of headroom adds 2 to the base chance. With trapchance 30,
                    // maxGhostEP 20 and life 15, the threshold is 30 + 2 * 5 = 40, so rolls 0 to
                    // 39 catch: 40 of 101 outcomes. A Renderman is caught whenever it reaches this
                    // check.
                    if (randomNumber < (trapchance + 2 * MaxGhostEPMinusGhostEP) || currentGhost.Profile.ghostType == GhostType.Renderman)
                    {
                        GameManager.BattleLog.Add(currentGhost.Profile.LocalizedGhostType + GameManager.Localization.GetString("BattlelogTrapCatch"), Color.green);
                        if (currentGhost.Profile.ghostType == GhostType.TeaRex)
                        {
                            // Catching a TeaRex also clears its TeaRexlings. The list is walked
                            // backwards so that RemoveAt does not shift entries not yet visited.
                            GameManager.BattleManager.removeTrexlings(); //remove other trexLings
                            for (int i = GameManager.BattleManager.Ghosts.Count - 1; i >= 0; i--)
                            {
                                if (GameManager.BattleManager.Ghosts[i].Profile.ghostType == GhostType.TeaRexling)
                                    GameManager.BattleManager.Ghosts.RemoveAt(i);
                            }
                        }
                        // A catch has a 21 in 101 chance of a shoutout, unless one already fired
                        // in this call or the shared limiter is still running.
                        if (!shoutoutInitiated && Time.time > GameManager.BattleManager.shoutoutLimiter && UnityEngine.Random.Range(0, 101) <= 20 && hunterOwnerIndex <= GameManager.BattleManager.Hunters.Count - 1)
                        {
                            shoutoutInitiated = true;
                            GameManager.BattleManager.shoutoutLimiter = Time.time + 3f;
                            GameManager.BattleManager.Hunters[hunterOwnerIndex].hunter.Shoutout(GameManager.BattleManager.Hunters[hunterOwnerIndex].Profile.Gender, ShoutoutType.Geist_gefangen);
                        }
                        caughtGhosts++;
                        GameManager.AchievementController.GhostsCaught(currentGhost.Profile.ghostType);
                        // The pacifist achievement counts only ghosts that were never shot.
                        if (!currentGhost.Profile.WasShot)
                        {
                            GameManager.AchievementController.AchievementPacifist(currentGhost.Profile.appearanceLevel);
                        }
                        // The ghost's ecto value is added to the item, so it stays with the trap
                        // when the trap moves into an inventory.
                        TrapItem.collectedEctopoints += currentGhost.Profile.EctoPointsValue;
                        GameManager.SoundManager.Play2DSound(GameManager.SoundManager.TrapCatch, SoundGroup.Effects);
                        iTween.Stop(currentGhost.GameObject, true);
                        currentGhost.OnCaught();
                        
                        currentGhost.FieldPosition.BlockedByEntity.RemoveWhere(i => i == currentGhost.ID);

                        // The ghost object is destroyed after one second.
                        UnityEngine.Object.Destroy(currentGhost.Profile.gameObject, 1f);
                        

                        // The trap's animator plays the clip named after the item's sprite, and
                        // its first direct child plays its default clip, so the trap object needs
                        // at least one child.
                        GameObject.GetComponent<tk2dSpriteAnimator>().Play(TrapItem.SpriteName);
                        GameObjectHelper.GetAllChildren(GameObject, GameObjectHelper.ChildListMode.SingleLayer)[0].GetComponent<tk2dSpriteAnimator>().Play();

                        if (hunterOwnerIndex <= GameManager.BattleManager.Hunters.Count - 1)
                        {
                            GameManager.BattleManager.Hunters[hunterOwnerIndex].Profile.GainEP(HunterProfile.ProfileValue.Intelligence, GameManager.BattleManager.GainEP_Intelligence_GhostCaught);
                        }
                        GameManager.BattleManager.Ghosts.Remove(currentGhost);

                        // A full trap leaves the field. It goes into an inventory, its object is
                        // destroyed after two seconds, and it is removed from BattleManager.Traps,
                        // so later ghosts are no longer tested against it.
                        if (caughtGhosts >= capacity)
                        {
                            GameManager.BattleLog.Add(TrapItem.Name + GameManager.Localization.GetString("BattlelogTrapInventory"), Color.red);
                            iTween.Stop(GameObject, true);
                            bool stillGhostsLeft = false;
                            // While ghosts remain, a slot outside the hands is preferred; after
                            // the last ghost, the first empty slot of any kind is used.
                            if (GameManager.BattleManager.Ghosts.Count > 0)
                            {
                                placeTrapInInventory();
                                stillGhostsLeft = true;
                            }
                            else
                            {
                                placeTrapInInventory(false);
                            }
                            UnityEngine.Object.Destroy(GameObject, 2f);
                            GameManager.BattleManager.Traps.Remove(this);
                            // Outside the tutorial level, this may open tutorial 2 at a step
                            // chosen by whether any hunter still carries a trap with room. Those
                            // early returns leave NPCActive and Waiting set and skip the delayed
                            // level check below.
                            if (!GameManager.BattleManager.tutorialLevel)
                            {
                                if (!GameManager.Statistics.TutorialFlee2 || (stillGhostsLeft && !GameManager.Statistics.TutorialTrapFull))
                                {
                                    if (GameManager.BattleManager.Ghosts.Count > 0)
                                    {
                                        var teamTraps = new List<Trap>();
                                        var teamtrapsWithFreeSlots = new List<Trap>();
                                        foreach (Management.Hunter hunter in GameManager.BattleManager.Hunters)
                                        {
                                            // Gathers every Trap item from all hunters'
                                            // inventories. A trap has room while its capacity
                                            // exceeds the number of ghosts inside.
                                            teamTraps.AddRange(hunter.Profile.Inventory.Contents.Where(kv => kv.Value is Trap).Select(kv => kv.Value).Cast<Trap>());

                                        }
                                        foreach (Trap trap in teamTraps.Where(trap => trap.Capacity > trap.CurrentAmountGhostsInside))
                                        {
                                            teamtrapsWithFreeSlots.Add(trap);
                                        }
                                        // Step 3 is shown when no carried trap has room and
                                        // TutorialFlee2 is unset. Step 6 is shown when some trap
                                        // has room, ghosts remain and TutorialTrapFull is unset.
                                        if (teamtrapsWithFreeSlots.Count == 0)
                                        {
                                            if (!GameManager.Statistics.TutorialFlee2)
                                            {
                                                GameManager.BattleManager.tutorials.tutorialID = 2;
                                                GameManager.BattleManager.tutorials.tutorial2.SetTutorial(1, 3);
                                                return true;
                                            }
                                        }
                                        else if (stillGhostsLeft)
                                        {
                                            if (!GameManager.Statistics.TutorialTrapFull && !GameManager.BattleManager.tutorialLevel)
                                            {
                                                GameManager.BattleManager.tutorials.tutorialID = 2;
                                                GameManager.BattleManager.tutorials.tutorial2.SetTutorial(1, 6);
                                                return true;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        // A normal catch clears the NPCActive and Waiting states and schedules the
                        // level state check three seconds later.
                        GameManager.RemoveState(GameManager.GameState.NPCActive);
                        GameManager.RemoveState(GameManager.GameState.Waiting);
                        GameManager.BattleManager.CheckLevelStateInSomeSeconds(3);
                        return true;
                    }
                }
                // Reached when the roll misses or the ghost is summoned. A stun trap then sets the
                // ghost's Stunned value and zeroes its action and movement points.
                if (Stun != 0 && GhostHasMoved)
                {
                    currentGhost.Profile.Stunned = Stun;
                    currentGhost.Profile.CurrentAPs = 0;
                    currentGhost.Profile.CurrentMPs = 0;
                    GameManager.BattleLog.Add(currentGhost.Profile.LocalizedGhostType + GameManager.Localization.GetString("BattlelogTrapStun"), Color.green);
                    string stunned = Strings.FormatEx("l:SCTStunned", GameManager.DefaultResources);
                    GameManager.ScrollingCombatText.HUDTextTransformed(string.Format("{0}", stunned), GameObject.transform.position, Color.yellow, "ghost", 1f);
                    if (hunterOwnerIndex <= GameManager.BattleManager.Hunters.Count - 1)
                    {
                        GameManager.BattleManager.Hunters[hunterOwnerIndex].Profile.GainEP(HunterProfile.ProfileValue.Intelligence, GameManager.BattleManager.GainEP_Intelligence_GhostStunned);
                    }
                    GameManager.RemoveState(GameManager.GameState.NPCActive);
                    GameManager.RemoveState(GameManager.GameState.Waiting);
                    return true;
                }
            }
            // Only a non-summoned ghost produces the failure log, sound, floating text and
            // experience. A missed roll with no stun ends here with false.
            if (!currentGhost.Profile.summoned)
            {
                GameManager.BattleLog.Add(TrapItem.Name + GameManager.Localization.GetString("BattlelogTrapFailed2") + currentGhost.Profile.LocalizedGhostType + GameManager.Localization.GetString("BattlelogTrapFailed3"), Color.red);
                GameManager.SoundManager.Play2DSound(GameManager.SoundManager.TrapCatchFailed, SoundGroup.Effects);
                // A miss has a 6 in 101 chance of a shoutout, under the same limiter rules.
                if (Time.time > GameManager.BattleManager.shoutoutLimiter && UnityEngine.Random.Range(0, 101) <= 5 && !shoutoutInitiated && hunterOwnerIndex <= GameManager.BattleManager.Hunters.Count - 1)
                {
                    shoutoutInitiated = true;
                    GameManager.BattleManager.shoutoutLimiter = Time.time + 3f;
                    GameManager.BattleManager.Hunters[hunterOwnerIndex].hunter.Shoutout(GameManager.BattleManager.Hunters[hunterOwnerIndex].Profile.Gender, ShoutoutType.Falle_verfehlt);
                }
                string trapfailed = Strings.FormatEx("l:SCTTrapFailed", GameManager.DefaultResources);
                GameManager.ScrollingCombatText.HUDTextTransformed(string.Format("{0}", trapfailed), GameObject.transform.position, Color.red, "ghost", 1f);
                if (hunterOwnerIndex <= GameManager.BattleManager.Hunters.Count - 1)
                {
                    GameManager.BattleManager.Hunters[hunterOwnerIndex].Profile.GainEP(HunterProfile.ProfileValue.Intelligence, GameManager.BattleManager.GainEP_Intelligence_TrapFailed);
                }
            }
            return false;
        }

        /// <summary>
        /// Catches the ghost with no area check, roll, capacity check or tutorial logic, and always
        /// removes the trap from the field afterwards. The item goes into an inventory only when
        /// BattleManager.Tutorial1HunterWieldedTrap is set, and then into the first empty slot.
        /// Unlike TryTrapCurrentGhost, it neither clears game states nor schedules the level check.
        /// </summary>
        public void TrapGhost(BasicGhost currentGhost)
        {
            GameManager.BattleLog.Add(currentGhost.Profile.LocalizedGhostType + GameManager.Localization.GetString("BattlelogTrapCatch"), Color.green);
            caughtGhosts++;
            GameManager.AchievementController.GhostsCaught(currentGhost.Profile.ghostType);
            TrapItem.collectedEctopoints += currentGhost.Profile.EctoPointsValue;
            GameManager.SoundManager.Play2DSound(GameManager.SoundManager.TrapCatch, SoundGroup.Effects);
            iTween.Stop(currentGhost.GameObject, true);
            currentGhost.OnCaught();
            currentGhost.FieldPosition.BlockedByEntity.RemoveWhere(i => i == currentGhost.ID);
            UnityEngine.Object.Destroy(currentGhost.Profile.gameObject, 1.5f);

            GameObject.GetComponent<tk2dSpriteAnimator>().Play(TrapItem.SpriteName);
            GameObjectHelper.GetAllChildren(GameObject, GameObjectHelper.ChildListMode.SingleLayer)[0].GetComponent<tk2dSpriteAnimator>().Play();

            string catchSCT = Strings.FormatEx("l:SCTCatch", GameManager.DefaultResources);
            GameManager.ScrollingCombatText.HUDTextTransformed(string.Format("{0}", catchSCT), GameObject.transform.position, Color.red, "ghost", 1f);

            if (hunterOwnerIndex <= GameManager.BattleManager.Hunters.Count - 1)
            {
                GameManager.BattleManager.Hunters[hunterOwnerIndex].Profile.GainEP(HunterProfile.ProfileValue.Intelligence, GameManager.BattleManager.GainEP_Intelligence_GhostCaught);
            }
            GameManager.BattleManager.Ghosts.Remove(currentGhost);
            if (GameManager.BattleManager.Tutorial1HunterWieldedTrap)
            {
                placeTrapInInventory(false);
            }
            UnityEngine.Object.Destroy(GameObject, 2f); 
            GameManager.BattleManager.Traps.Remove(this);
        }
        /// <summary>
        /// Plays the pickup animation on the GUI slot of hunter 0, 1 or 2, passing full through;
        /// any other index shows nothing.
        /// </summary>
        public void pickupTrapAnimation(int index, bool full)
        {
            switch (index)
            {
                case 0:
                    GameManager.GuiReference.Team.Hunter1.GetSprite.GetComponent<Interface.GetItemAnimation>().Activate(TrapItem.SpriteName, full);
                    break;
                case 1:
                    GameManager.GuiReference.Team.Hunter2.GetSprite.GetComponent<Interface.GetItemAnimation>().Activate(TrapItem.SpriteName, full);
                    break;
                case 2:
                    GameManager.GuiReference.Team.Hunter3.GetSprite.GetComponent<Interface.GetItemAnimation>().Activate(TrapItem.SpriteName, full);
                    break;
            }
        }

        /// <summary>
        /// Gives the item to the owning hunter unless the owner index is out of range or that
        /// inventory is full. In that case the hunters are scanned in order for the first with
        /// room; if none has room, the car inventory is used, and if that is full too, the item is
        /// not stored.
        /// </summary>
        public void placeTrapInInventory(bool noHandsPrefered = true)
        {
            bool foundSpace = false;
            int hunterIndex = 0;

            if (hunterOwnerIndex > GameManager.BattleManager.Hunters.Count-1 || GameManager.BattleManager.Hunters[hunterOwnerIndex].Profile.Inventory.IsFull)
            {
                while (!foundSpace && hunterIndex <= GameManager.BattleManager.Hunters.Count - 1)
                {
                    if (!GameManager.BattleManager.Hunters[hunterIndex].Profile.Inventory.IsFull)
                    {
                        foundSpace = true;
                    }
                    else
                    {
                        hunterIndex++;
                    }
                }
            }
            else
            {
                foundSpace = true;
                hunterIndex = hunterOwnerIndex;
            }
            // Syncs the item's count before storing it, so a later setupTrap from this item
            // resumes at the same count.
            TrapItem.CurrentAmountGhostsInside = caughtGhosts;

            if (foundSpace)
            {
                // A trap with no free slots is tinted red and the animation gets full = true; for
                // example, capacity 3 with 3 ghosts inside gives 0 free slots.
                int freeSlots = TrapItem.Capacity - TrapItem.CurrentAmountGhostsInside;
                if (freeSlots <= 0)
                    GameObject.GetComponent<tk2dSprite>().color = Color.red;
                // 11 is both the start value and the result that triggers the fallback to
                // GetFirstEmptySlotID, so with noHandsPrefered false the plain lookup is always
                // used.
                int id = 11;
                if (noHandsPrefered)
                {
                    id = GameManager.BattleManager.Hunters[hunterIndex].Profile.Inventory.GetFirstEmptySlotIDNoHandsPrefered();
                }
                if (id == 11)
                {
                    id = GameManager.BattleManager.Hunters[hunterIndex].Profile.Inventory.GetFirstEmptySlotID();
                }
                GameManager.BattleManager.Hunters[hunterIndex].Profile.Inventory.Contents.Add(id, TrapItem);
                GameManager.BattleManager.Hunters[hunterIndex].Profile.Inventory.Changed();
                pickupTrapAnimation(hunterIndex, freeSlots <= 0);
            }
            else
            {
                // The car path plays no pickup animation.
                if (!GameManager.CarInventory.IsFull)
                {
                    int id = GameManager.CarInventory.GetFirstEmptySlotID();
                    GameManager.CarInventory.Contents.Add(id, TrapItem);
                    GameManager.CarInventory.Changed();
                }
            }
        }

        /// <summary>
        /// Returns a new trap on the same cell only. Owner, item and stats are left at their
        /// defaults, so TrapItem must be set and setupTrap called before the copy can trigger.
        /// </summary>
        public BasicTrap CloneTrap()
        {
            var trap = new BasicTrap(Position);
            return trap;
        }

        /// <summary>
        /// Moves the trap object to its cell's world position, using the same FieldToPosition call
        /// the constructor makes.
        /// </summary>
        public void AdaptToFieldZ()
        {
            GameObject.transform.position = GameManager.Pathfinding.FieldToPosition(Position, false);
        }


        /// <summary>
        /// Copies the item's stats into the trap and must run before TryTrapCurrentGhost. A null
        /// TrapType stops it early, leaving capacity, caughtGhosts, Pain and Stun as they were.
        /// </summary>
        public void setupTrap()
        {
            maxGhostEP = TrapItem.MaxGhostEP;
            trapchance = TrapItem.CatchChance;
            trapType = TrapItem.TrapType;

            if (trapType == null)
            {
                Debug.Log("FEHLER ! traptype = null");
                return;
            }
            // Any other type name is settled from the item's abilities, with Thin winning over
            // Broad when both are present. With neither ability, the name stays and
            // TryTrapCurrentGhost takes its unknown-type path.
            if (!trapType.Equals("Thin") && !trapType.Equals("Broad"))
            {
                if (TrapItem.SpecialAbilities.Any(currentAbilitiy => currentAbilitiy.Ability == SpecialAbility.Abilities.Thin))
                {
                    trapType = "Thin";
                }
                else if (TrapItem.SpecialAbilities.Any(currentAbilitiy => currentAbilitiy.Ability == SpecialAbility.Abilities.Broad))
                {
                    trapType = "Broad";
                }
            }
            capacity = TrapItem.Capacity;
            caughtGhosts = TrapItem.CurrentAmountGhostsInside;

            // Single throws if the item lists more than one Pain ability; the ability's Value
            // becomes the damage.
            if (TrapItem.SpecialAbilities.Any(currentAbilitiy => currentAbilitiy.Ability == SpecialAbility.Abilities.Pain))
            {
                var ability = TrapItem.SpecialAbilities.Single(currentAbility => currentAbility.Ability == SpecialAbility.Abilities.Pain);
                Pain = ability.Value;
            }
            else
            {
                Pain = 0;
            }
            // Same rule for Stun: exactly one Stun ability is expected, and its Value becomes the
            // stun amount.
            if (TrapItem.SpecialAbilities.Any(currentAbilitiy => currentAbilitiy.Ability == SpecialAbility.Abilities.Stun))
            {
                var ability = TrapItem.SpecialAbilities.Single(currentAbility => currentAbility.Ability == SpecialAbility.Abilities.Stun);
                Stun = ability.Value;
            }
            else
            {
                Stun = 0;
            }
        }

    }
}
