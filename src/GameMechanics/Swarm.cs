/*
 * Defines a ghost with chance-based fleeing or counterattacks by day, and counterattacks and light
 * switching by night. It then falls back to pursuing hunters, attacking buildings or moving
 * randomly. Each step returns as soon as it succeeds, and hasTriggered carries a failed approach
 * forward so later approach steps are skipped. firstAction gates the once-only trap check, wasHit
 * and trapTriggered select reactions, and hasAttackedLastRound selects pursuit and is cleared
 * before the last fallbacks. OnDiscovered may raise one of two kinds of throttled shoutout, and
 * Prepare loads profile data plus a "Split" ability.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Garvetra.Pathfinding;
using Garvetra.Pathfinding.Core;
using Selnotor.Ghostcontrol.Entities;
using Selnotor.Ghostcontrol.Interface;
using Selnotor.Ghostcontrol.Management;
using Garvetra.Helper;

namespace Selnotor.Ghostcontrol.GameMechanics
{
    /***
     * Der Schwarm (teilt sich in der Mitte seines Lebens auf)
     */
    public class Swarm : BasicGhost
    {
        /// <summary>
        /// Passed to PlayRandom2DSound for attack and hit sounds; OnCaught passes 20 there instead.
        /// </summary>
        private const int uuid = 180;

        public Swarm()
        { }

        public override void Act()
        {
            base.Act();

            // Hier wird der Geist noch mal auf Negativwerte überprüft
            if (Profile.CurrentAPs < 0)
            {
                Debug.Log("PROBLEM GEIST");
                // Negative APs are clamped to zero with MPs, and NPCActive is removed so the call
                // ends without acting.
                Profile.CurrentAPs = 0;
                Profile.CurrentMPs = 0;
                GameManager.RemoveState(GameManager.GameState.NPCActive);

                return;
            }

            bool hasTriggered = false;


            // Runs once per set firstAction and clears it at once; a successful trap ends the call
            // before electrified handling.
            if (Profile.firstAction == true)
            {
                Profile.TrapCheck = true;
                Profile.firstAction = false;

                if (GameManager.BattleManager.Traps.TryTrapCurrentGhost(this))
                {
                    return;
                }
                
                if (Profile.Electrified > 0)
                {
                    GameManager.BattleManager.Abilities.Electrified(this, Profile.Electrified);
                }
            }
            
            
            
            if (GameManager.GameTimeSimulator.IsNighttime == false)
            {
                if (Profile.wasHit)
                {
                    // hier immer 'Wegrennen' mit Zufallswahrscheinlichkeit
                    if (UnityEngine.Random.Range(0, 100) > 50 && !Profile.blockFleeing)
                    {
                        // wasHitByHunterIndex indexes BattleManager.Hunters directly and must be
                        // valid whenever wasHit is set.
                        if (GameManager.BattleManager.BehaviourActions.Flee(GameManager.BattleManager.Hunters[Profile.wasHitByHunterIndex].Position.data.GridPosition, this))
                        {
                            Profile.hasAttackedLastRound = false;
                            return;
                        }
                    }

                    Management.Hunter foundHunter;
                    // If the ghost did not flee, a hit ghost approaches a hunter in sight. A
                    // failure here does not set hasTriggered, so the shared steps below may try to
                    // approach again. The radius with 4 movement points and reach 1 is 4 + 1 + 1 +
                    // 2 = 8.
                    if (Profile.checkIfHunterNearbyAndInSight(Profile._movementPoints + 1 + Profile._attackReach + 2, out foundHunter))
                        if (GameManager.BattleManager.BehaviourActions.ApproachAndAttack(this.FieldPosition.GridPosition, this, false))
                        {
                            return;
                        }
                }
                
            
                // The trap flight is still tried after a hit ghost's approach failed, since that
                // path did not return.
                if (Profile.trapTriggered)
                {
                    if (!Profile.blockFleeing)
                    {
                        if (GameManager.BattleManager.BehaviourActions.Flee(Profile.trapPosition, this))
                        {
                            Profile.hasAttackedLastRound = false;
                            return;
                        }
                    }
                }
            }
            
            
            
            // Nachtaktion
            
            else
            {
                // At night a hit ghost counterattacks and a failure sets hasTriggered; a trapped
                // ghost also counterattacks, but its failure leaves hasTriggered unchanged.
                if (Profile.wasHit && !hasTriggered)
                {
                    if (GameManager.BattleManager.BehaviourActions.ApproachAndAttack(this.FieldPosition.GridPosition, this, false))
                    {
                        return;
                    }
                    else
                    {
                        hasTriggered = true;
                    }
                }

                if (Profile.trapTriggered)
                {
                    if (GameManager.BattleManager.BehaviourActions.ApproachAndAttack(this.FieldPosition.GridPosition, this, false))
                    {
                        return;
                    }
                }
                
                RoomEntity room;
                // The room lookup comes after both approach attempts, so it only runs, and only
                // throws on a missing room, when neither attempt succeeded.
                if (!GameManager.Level.GetRoom(this.FieldPosition.GridPosition, out room))
                {
                    throw new Exception("Raum nicht gefunden (lichtschalter!)");
                }

                // A lit room is switched off; success costs an extra AP and clears pursuit before
                // returning.
                if (room.Data.IsLit == true && GameManager.BattleManager.BehaviourActions.switchRoomLight(false, this.FieldPosition.GridPosition, room, this))
                {
                    Profile.ConsumeAP();
                    Profile.hasAttackedLastRound = false;
                    return;
                }
            }
           


            // Day and night both reach this block when nothing acted. It tries an approach for a
            // ghost that attacked last round, then one for a ghost with a hunter in sight, and
            // skips both once any approach has failed.
            if(!hasTriggered)
            {
                if (Profile.hasAttackedLastRound)
                {
                    if (GameManager.BattleManager.BehaviourActions.ApproachAndAttack(this.FieldPosition.GridPosition, this, false))
                    {
                        return;
                    }
                    else
                    {
                        hasTriggered = true; ;
                    }
                }
                
                Management.Hunter foundHunter;
                if(!hasTriggered)
                    if (Profile.checkIfHunterNearbyAndInSight(Profile._movementPoints + 1 + Profile._attackReach + 2, out foundHunter))
                        if (GameManager.BattleManager.BehaviourActions.ApproachAndAttack(this.FieldPosition.GridPosition, this, false))
                        {
                            return;
                        }
                        else
                        {
                            hasTriggered = true;
                        }
            }
            

            // Still reached when the approach above failed, because hasAttackedLastRound stays
            // set; the ghost then walks toward Profile.targetPosition with the wall-and-decoration
            // and all-but-hunter filters.
            if (Profile.hasAttackedLastRound)
            {
                var edgeFilter = new FilterEdges<EdgeData, VertexData>(PathFindingFilter.EdgeFilterBlockWallsAndDecoration);
                var vertexFilter = new FilterVertex<VertexData>(PathFindingFilter.VertexFilterBlockAllButHunter);
             
                if (Profile.MoveToField(FieldPosition.GridPosition, Profile.targetPosition, 99, edgeFilter, vertexFilter))
                {
                    return;
                }
            }

            // Reset Variable für Attack
            Profile.hasAttackedLastRound = false;

            // Reached only when nothing acted: fewer than 2 APs triggers a building attack
            // attempt, and otherwise or on failure the ghost moves randomly.
            if (Profile.CurrentAPs < 2)
            {
                if (GameManager.BattleManager.BehaviourActions.attackBuilding(this))
                {
                    return;
                }
            }
            // zufällige Bewegung (dann Attacke möglich)
            GameManager.BattleManager.BehaviourActions.RandomMove(this.FieldPosition.GridPosition, this);
        }

        /// <summary>
        /// The attack sound plays only while hasAttacked is false; no extra effect is added before
        /// base.Attack.
        /// </summary>
        public override void Attack(Management.Hunter hunter, bool specialAttack = false)
        {
            if (!Profile.hasAttacked)
            {
                GameManager.SoundManager.PlayRandom2DSound(GameManager.SoundManager.SwarmAttack, ref GameManager.SoundManager.PreloadedAttack, uuid, SoundGroup.Effects);
                Profile.hasAttacked = true;      
            }

            base.Attack(hunter, specialAttack);
        }

        public override void OnCaught()
        {
            // Uses the dark suck sound with 20 in place of uuid; NPCActive is removed only when it
            // is set.
            GameManager.SoundManager.PlayRandom2DSound(GameManager.SoundManager.SuckedDark, ref GameManager.SoundManager.PreloadedSucked, 20, SoundGroup.Effects);

            if (GameManager.ContainsState(GameManager.GameState.NPCActive))
            {
                GameManager.RemoveState(GameManager.GameState.NPCActive);
            }
        }

        public override void ActionOnNodeFinished()
        { }

        #region BasicGhost
        public override void OnHit()
        {
            GameManager.SoundManager.PlayRandom2DSound(GameManager.SoundManager.SwarmHit, ref GameManager.SoundManager.PreloadedHit, uuid, SoundGroup.Effects);
        }

        public override void OnDiscovered()
        {
            // With the limiter expired, the first roll of 0–100 hits on 11 of 101 values.
            // Otherwise a second, independent roll hits on 71 of 101, so the many-ghosts path is
            // tried about 90/101 × 71/101 ≈ 62.6% of the time.
            if (Time.time > GameManager.BattleManager.shoutoutLimiter)
            {
                // 10% Chance auf Entdeckung
                if (UnityEngine.Random.Range(0, 101) <= 10)
                {
                    List<ShoutoutType> availableShoutouts = new List<ShoutoutType>();
                    GameManager.BattleManager.shoutoutLimiter = Time.time + 3f;
                    int randomHunterIndex = UnityEngine.Random.Range(0, GameManager.BattleManager.Hunters.Count);

                    availableShoutouts.Add(ShoutoutType.Discovered);
                    availableShoutouts.Add(ShoutoutType.Discovered_Ghost);
                    availableShoutouts.Add(ShoutoutType.Swarm_Swarmling);

                    availableShoutouts.Shuffle();

                    GameManager.BattleManager.Hunters[randomHunterIndex].hunter.Shoutout(GameManager.BattleManager.Hunters[randomHunterIndex].Profile.Gender, availableShoutouts[0], true);
                }
                // 70% Chance auf Viele Geister
                else if (UnityEngine.Random.Range(0, 101) <= 70)
                {
                    // alle sichtbaren Geister stehen hier in einer Liste
                    List<BasicGhost> seenGhosts = GameManager.BattleManager.Ghosts.Where(g => g.Profile.IsSighted == true).ToList();
                    // The many-ghosts shoutout needs at least 3 ghosts with IsSighted set. The
                    // limiter moves only when it fires, so a count below 3 leaves the next
                    // discovery free to try again.
                    if (seenGhosts.Count >= 3)
                    {
                        GameManager.BattleManager.shoutoutLimiter = Time.time + 3f;
                        int randomHunterIndex = UnityEngine.Random.Range(0, GameManager.BattleManager.Hunters.Count);
                        GameManager.BattleManager.Hunters[randomHunterIndex].hunter.Shoutout(GameManager.BattleManager.Hunters[randomHunterIndex].Profile.Gender, ShoutoutType.Viele_Geister, true);
                    }
                }
            }
        }
        
        public override void Prepare()
        {
            // Profile data, the "Split" ability and refreshed APs are set before base.Prepare so
            // the base setup sees them.
            Profile.Load(14);
            Profile.Abilities.Add(new GhostSpecialAbility("Split", false, 0));
            Profile.RefreshAP();
          
            base.Prepare();
        }
        #endregion
    }
}
