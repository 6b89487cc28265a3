/*
 * Drives a spectre ghost's turn. Act tries actions in priority order and returns as soon as one
 * succeeds. When the profile's firstAction flag is set, it first checks for traps and applies
 * electrification. By day a hit or a triggered trap makes it flee; by night it counter-attacks and
 * switches off the light of a lit room. After that it attacks a nearby visible hunter, moves on
 * after last round's attack, attacks a building when low on AP, and otherwise wanders at random.
 * Attack adds a sound and a chance of a debuff before the base attack.
 */
using System;
using System.Collections.Generic;
using Selnotor.Ghostcontrol.Entities;
using Selnotor.Ghostcontrol.Interface;
using Selnotor.Ghostcontrol.Inventory;
using Selnotor.Ghostcontrol.Management;
using Garvetra.Helper;
using Garvetra.Pathfinding.Core;
using UnityEngine;
using Hunter = Selnotor.Ghostcontrol.Management.Hunter;
using Random = UnityEngine.Random;

namespace Selnotor.Ghostcontrol.GameMechanics
{
    ///
    /// VoodooSpectre
    /// 
    public class VoodooSpectre : BasicGhost
    {
        /// <summary>
        /// Sound id passed with the attack and hit sounds; OnCaught passes 20 instead.
        /// </summary>
        private const int uuid = 100;

        public VoodooSpectre ()
        {
        }

        public override void Act ()
        {
            // Negative AP counts as a broken state: AP and MP are zeroed and NPCActive is removed,
            // so the turn ends without any action.
            if (Profile.CurrentAPs < 0) {
                Debug.Log ("PROBLEM GEIST");

                Profile.CurrentAPs = 0;
                Profile.CurrentMPs = 0;

                GameManager.RemoveState (GameManager.GameState.NPCActive);

                return;
            }
            base.Act ();
            // Set once an approach-and-attack has failed this turn, so the sight check further
            // down does not try it a second time.
            bool hasAlreadyTriedAttacking = false;
            if (Profile.firstAction) {
                Profile.TrapCheck = true; // always check for traps before normally walking
                Profile.firstAction = false;


                // If a trap catches the ghost, the turn ends here and electrification is not
                // applied.
                if (GameManager.BattleManager.Traps.TryTrapCurrentGhost (this)) {
                    return;
                }
                if (Profile.Electrified > 0) {
                    GameManager.BattleManager.Abilities.Electrified (this, Profile.Electrified);
                }
            }

            // Daytime: flee from the hunter that last hit the ghost, found through
            // wasHitByHunterIndex, or else from the triggered trap's position. Nothing flees when
            // blockFleeing is set, and if Flee returns false the checks below still run.
            if (!GameManager.GameTimeSimulator.IsNighttime) {
                if (Profile.wasHit && !Profile.blockFleeing && GameManager.BattleManager.BehaviourActions.Flee
                        (GameManager.BattleManager.Hunters [Profile.wasHitByHunterIndex].Position.data.GridPosition, this)) {
                    Profile.hasAttackedLastRound = false;
                    return;


                } else if (Profile.trapTriggered && !Profile.blockFleeing && GameManager.BattleManager.BehaviourActions.Flee (Profile.trapPosition, this)) {
                    Profile.hasAttackedLastRound = false;
                    return;
                }
            } else {
                // At night a hit or a trap leads to an attack attempt instead of fleeing.
                if (Profile.trapTriggered || Profile.wasHit) {
                    if (GameManager.BattleManager.BehaviourActions.ApproachAndAttack (FieldPosition.GridPosition, this, false)) {
                        return;
                    }
                    
                    hasAlreadyTriedAttacking = true;
                }
                RoomEntity room;

                // Every ghost field is expected to lie inside a room; if none is found, an
                // exception is thrown.
                if (!GameManager.Level.GetRoom (FieldPosition.GridPosition, out room)) {
                    throw new Exception ("Raum nicht gefunden (lichtschalter!)");
                }
                

                // Turning the light off costs one AP here and clears the last-round attack flag.
                if (room.Data.IsLit && GameManager.BattleManager.BehaviourActions.switchRoomLight (false, FieldPosition.GridPosition, room, this)) {
                    Profile.ConsumeAP ();
                    Profile.hasAttackedLastRound = false;
                    return;
                }
            }

            /* jäger nach beiden prinzipien nahe bei spawn (wird getriggert wenn ich sehen kann und sehr nahe bin */

            Management.Hunter hunter;

            // Sight range is movement points + 1 + attack reach + 2. For example, 4 MP and a reach
            // of 1 give 8 fields.
            if (Profile.checkIfHunterNearbyAndInSight(Profile._movementPoints + 1 + Profile._attackReach + 2, out hunter, false, false) && !hasAlreadyTriedAttacking) {
                if (GameManager.BattleManager.BehaviourActions.ApproachAndAttack (FieldPosition.GridPosition, this, false)) {
                    return;
                }
                hasAlreadyTriedAttacking = true;
            }

            /* last round attack → die letzte runde attackiert er und wenn möglich flieht er dann weiter */

            if (Profile.hasAttackedLastRound) {
                // Continue on moving
                FilterEdges<EdgeData, VertexData> edgeFilter = new FilterEdges<EdgeData, VertexData> (PathFindingFilter.EdgeFilterBlockWallsAndDecoration);
                FilterVertex<VertexData> targetVertexFilter = new FilterVertex<VertexData> (PathFindingFilter.VertexFilterBlockAllButHunter);
                
                // Moves toward the stored targetPosition with a range of 99. If the move fails,
                // the code goes on to the checks below.
                if (Profile.MoveToField (FieldPosition.GridPosition, Profile.targetPosition, 99, edgeFilter, targetVertexFilter)) {
                    return;
                }
            }

            // Cleared here so the move-on step only happens in the round right after an attack.
            Profile.hasAttackedLastRound = false;


            // A building is attacked only when fewer than 2 AP are left.
            if (Profile.CurrentAPs < 2 && GameManager.BattleManager.BehaviourActions.attackBuilding (this)) {
                return;
            }

            /* wenn ich nix anderes mach, verzieh ich mich einfach random in der gegend */
            GameManager.BattleManager.BehaviourActions.RandomMove (FieldPosition.GridPosition, this);
        }

        public override void Attack (Management.Hunter hunter, bool specialAttack = false)
        {
            // The attack sound plays only while hasAttacked is still false; this class never
            // resets the flag.
            if (!Profile.hasAttacked) {
                GameManager.SoundManager.PlayRandom2DSound (GameManager.SoundManager.SpectreAttack, ref GameManager.SoundManager.PreloadedAttack, uuid, SoundGroup.Effects);
                Profile.hasAttacked = true;
            }

            // The integer Random.Range excludes its maximum, so the roll is 1..100 and values up
            // to 75 give a 75% chance to apply effect 11 with value -10 to the hunter.
            if (Random.Range (1, 101) <= 75) {
                BaseEffect effect = BaseEffect.CreateByID (11, string.Empty, -10);
                hunter.Profile.GainDebuff (effect);
            }


            base.Attack (hunter, specialAttack);
        }

        public override void OnCaught ()
        {
            GameManager.SoundManager.PlayRandom2DSound (GameManager.SoundManager.SuckedDark, ref GameManager.SoundManager.PreloadedSucked, 20, SoundGroup.Effects);

            // Catching the ghost ends the NPC's active state if it is still set.
            if (GameManager.ContainsState (GameManager.GameState.NPCActive)) {

                GameManager.RemoveState (GameManager.GameState.NPCActive);
            }

        }

        public override void ActionOnNodeFinished ()
        {
        }

        public override void OnHit ()
        {
            GameManager.SoundManager.PlayRandom2DSound (GameManager.SoundManager.SpectreHit, ref GameManager.SoundManager.PreloadedHit, uuid, SoundGroup.Effects);
        }

        public override void OnDiscovered ()
        {
            // A shoutout needs the shared cooldown to have passed. Random.Range(0, 101) yields
            // 0..100, so values up to 10 hit 11 of 101 outcomes.
            if (Time.time > GameManager.BattleManager.shoutoutLimiter && Random.Range (0, 101) <= 10) {
                // Random index 0..Count-1 into the battle's hunter list.
                var randomHunter = Random.Range (0, GameManager.BattleManager.Hunters.Count);

                var possibleLines = new List<ShoutoutType> ();
                possibleLines.Add (ShoutoutType.Discovered);
                possibleLines.Add (ShoutoutType.Discovered_Ghost);
                // Shuffling and taking the first entry picks one of the two discovery lines at
                // random.
                Collections.Shuffle (possibleLines);

                // The cooldown lives on BattleManager, so any ghost using it is blocked from
                // shouting for the next 3 seconds.
                GameManager.BattleManager.shoutoutLimiter = Time.time + 3.0f;

                GameManager.BattleManager.Hunters [randomHunter].hunter.Shoutout (GameManager.BattleManager.Hunters [randomHunter].Profile.Gender, possibleLines [0], true);
            }
        }

        public override void Prepare ()
        {
            Profile.Load (10); // id in inventar
            // Added after Load so the ability joins the freshly loaded profile; then AP are
            // refreshed and base preparation runs.
            Profile.Abilities.Add (new GhostSpecialAbility ("Bad Curse", false, 0));
            Profile.RefreshAP ();

            base.Prepare ();

        }
    }
}
