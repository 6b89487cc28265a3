/*
 * Defines a ghost that prefers fleeing by day and fighting back by night. Either way it then falls
 * through to the same sight check, pursuit, building-attack and random-move fallbacks as
 * Slimeball. Act returns on the first behaviour that succeeds, reading and clearing Profile flags
 * such as firstAction, wasHit, trapTriggered and hasAttackedLastRound. Attack adds a chance-based
 * debuff before the shared attack logic. OnDiscovered may raise a throttled hunter shoutout, and
 * Prepare loads profile data and a "Curse" ability before the base setup.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;


using Garvetra.Helper;
using Garvetra.Pathfinding;
using Garvetra.Pathfinding.Core;
using Selnotor.Ghostcontrol.Entities;
using Selnotor.Ghostcontrol.Interface;
using Selnotor.Ghostcontrol.Management;

namespace Selnotor.Ghostcontrol.GameMechanics
{

    

    /***
      * Der Spektra-Geist
      * - vergiftet den getroffenen Gegner
      */
    public class Spectre : BasicGhost
    {
        /// <summary>
        /// Passed to PlayRandom2DSound for the attack and hit sounds; OnCaught passes 0 instead.
        /// </summary>
        private const int uuid = 140;
        

        /// <summary>
        /// Order of steps: clamp negative APs, once-only trap and electrified check, day flight or
        /// night counterattack and light switch, hunter-in-sight approach, pursuit, building
        /// attack, random move.
        /// </summary>
        public override void Act()
        {
            
            base.Act();

            // Set only in the night branch when an approach fails; it then keeps the later
            // in-sight approach from running.
            bool hasTriggered = false;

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

            // Runs once per set firstAction and clears it immediately; a successful trap ends the
            // call before electrified handling.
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
            
            // By day a hit ghost first flees from the hunter that hit it, then a trapped ghost
            // flees from the trap position; blockFleeing disables both.
            if (GameManager.GameTimeSimulator.IsNighttime == false)
            {
                if (Profile.wasHit)
                {
                    if (!Profile.blockFleeing)
                    {
                        // wasHitByHunterIndex indexes BattleManager.Hunters directly, so it must
                        // be a valid index into that list whenever wasHit is set.
                        if (GameManager.BattleManager.BehaviourActions.Flee(GameManager.BattleManager.Hunters[Profile.wasHitByHunterIndex].Position.data.GridPosition, this))
                        {
                            Profile.hasAttackedLastRound = false;
                            return;
                        }
                    }
                }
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
            else if (GameManager.GameTimeSimulator.IsNighttime == true)
            {
                RoomEntity room;
                // The room lookup throws when no room exists at the ghost's position, so a ghost
                // outside any room cannot act at night.
                if (!GameManager.Level.GetRoom(this.FieldPosition.GridPosition, out room))
                {
                    throw new Exception("Raum nicht gefunden (lichtschalter!)");
                }

                if (!hasTriggered)
                {
                    // At night a hit or trapped ghost fights back instead of fleeing; a failed
                    // approach sets hasTriggered so the in-sight approach below is skipped.
                    if (Profile.trapTriggered || Profile.wasHit)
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
                }
                
                // Only a lit room is switched; success costs an extra AP and clears pursuit before
                // returning.
                if ((room.Data.IsLit == true) && GameManager.BattleManager.BehaviourActions.switchRoomLight(false, this.FieldPosition.GridPosition, room, this))
                {
                    Profile.ConsumeAP();
                    Profile.hasAttackedLastRound = false;
                    return;
                }
            }
            Management.Hunter foundHunter;

            // The sight check runs before hasTriggered is tested, so it is still evaluated when
            // the approach will be skipped. Its radius with 4 movement points and reach 1 is 4 + 1
            // + 1 + 2 = 8.
            if (Profile.checkIfHunterNearbyAndInSight(Profile._movementPoints + 1 + Profile._attackReach + 2, out foundHunter))
                if (!hasTriggered)
                    if (GameManager.BattleManager.BehaviourActions.ApproachAndAttack(this.FieldPosition.GridPosition, this, false))
                    {
                        return;
                    }
                    else
                    {
                        hasTriggered = true; ;
                    }

            if (Profile.hasAttackedLastRound)
            {
                // Pursuit toward Profile.targetPosition uses the wall-and-decoration edge filter
                // and the all-but-hunter vertex filter.
                var edgeFilter = new FilterEdges<EdgeData, VertexData>(PathFindingFilter.EdgeFilterBlockWallsAndDecoration);
                var vertexFilter = new FilterVertex<VertexData>(PathFindingFilter.VertexFilterBlockAllButHunter);

                if (Profile.MoveToField(FieldPosition.GridPosition, Profile.targetPosition, 99, edgeFilter, vertexFilter))
                {
                    return;
                }
            }

            // Reset Variable für Attack
            Profile.hasAttackedLastRound = false;
            // With fewer than 2 APs a building attack is tried; if it fails or APs are higher, the
            // ghost moves randomly.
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
        /// The attack sound plays only while hasAttacked is false; the chance-based debuff and
        /// base.Attack run on every call.
        /// </summary>
        public override void Attack(Management.Hunter hunter, bool specialAttack = false)
        {
            if (!Profile.hasAttacked)
            {
                GameManager.SoundManager.PlayRandom2DSound(GameManager.SoundManager.SpectreAttack, ref GameManager.SoundManager.PreloadedAttack, uuid, SoundGroup.Effects);
                Profile.hasAttacked = true;
            }
            
            // The integer Random.Range(1, 101) yields 1–100, so <= 50 succeeds on 50 of 100
            // values, exactly 50%. The effect, created by ID 10 with -5, is added only then.
            if (UnityEngine.Random.Range(1, 101) <= 50)
            {
                BaseEffect damage = BaseEffect.CreateByID(10, string.Empty, -5);
                hunter.Profile.GainDebuff(damage);
            }

            base.Attack(hunter, specialAttack);
        }

        public override void OnCaught()
        {
            // Neutral suck sound with 0 in place of uuid; NPCActive is removed only if it is
            // currently set.
            GameManager.SoundManager.PlayRandom2DSound(GameManager.SoundManager.SuckedNeutral, ref GameManager.SoundManager.PreloadedSucked, 0, SoundGroup.Effects);
            if (GameManager.ContainsState(GameManager.GameState.NPCActive))
            {
                GameManager.RemoveState(GameManager.GameState.NPCActive);
            }
        }

        public override void ActionOnNodeFinished()
        { }

        public override void OnHit()
        {
            GameManager.SoundManager.PlayRandom2DSound(GameManager.SoundManager.SpectreHit, ref GameManager.SoundManager.PreloadedHit, uuid, SoundGroup.Effects);
        }

        public override void OnDiscovered()
        {
            // Unlike Slimeball, no sound plays here; the limiter must have expired and the roll of
            // 0–100 must be <= 10, 11 of 101 values. Success pushes the shared limiter 3 seconds
            // ahead.
            if (Time.time > GameManager.BattleManager.shoutoutLimiter && UnityEngine.Random.Range(0, 101) <= 10)
            {
                List<ShoutoutType> availableShoutouts = new List<ShoutoutType>();
                int randomHunterIndex = UnityEngine.Random.Range(0, GameManager.BattleManager.Hunters.Count);

                GameManager.BattleManager.shoutoutLimiter = Time.time + 3f;

                availableShoutouts.Add(ShoutoutType.Discovered);
                availableShoutouts.Add(ShoutoutType.Discovered_Ghost);

                // Shuffling and taking element 0 picks one of the two types at random for a random
                // hunter.
                availableShoutouts.Shuffle();

                GameManager.BattleManager.Hunters[randomHunterIndex].hunter.Shoutout(GameManager.BattleManager.Hunters[randomHunterIndex].Profile.Gender, availableShoutouts[0], true);
            }
        }

        #region BasicGhost
        public override void Prepare()
        {
            // Profile data, the "Curse" ability and refreshed APs are set before base.Prepare so
            // the base setup sees them.
            Profile.Load(5);
            Profile.Abilities.Add(new GhostSpecialAbility("Curse", false, 0));
            Profile.RefreshAP();
            
            base.Prepare();
        }
        #endregion
    }


}
