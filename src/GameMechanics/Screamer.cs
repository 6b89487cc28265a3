/*
 * Drives a third ghost type whose choices depend on its action points and a random roll as well as
 * the game clock. By day, a hit ghost attacks with exactly 2 points and flees from the hitter with
 * exactly 1. On about half the calls it flees a triggered trap, or attacks if fleeing fails; a
 * nearby hunter is attacked. At night it flees traps and keeps attacking when hit or after
 * attacking. It also switches the light in its room on, then either renews an attack on a sighted
 * hunter or flees from it. The shared tail chases, hits a building or wanders.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

using Garvetra.Pathfinding.Core;
using Garvetra.Helper;
using Selnotor.Ghostcontrol.Management;
using Selnotor.Ghostcontrol.Entities;
using Selnotor.Ghostcontrol;
using Selnotor.Ghostcontrol.GameMechanics;

namespace Selnotor.Ghostcontrol.GameMechanics
{
	public class Screamer : BasicGhost
	{
		/// <summary>
		/// Sound id for Attack and OnHit; OnCaught passes 40 and OnDiscovered plays no sound.
		/// </summary>
		private const int uuid = 240;

		public override void Act()
		{			
			base.Act();
			// Only a failed approach-and-attack sets this; at night it turns the sighted-hunter
			// step from fleeing into a renewed attack.
			bool actionDone = false;

			// The guard runs after base.Act: negative points are zeroed and NPCActive is dropped.
			if (Profile.CurrentAPs < 0)
			{
				UnityEngine.Debug.Log("PROBLEM GEIST");
				Profile.CurrentAPs = 0;
				Profile.CurrentMPs = 0;
				GameManager.RemoveState(GameManager.GameState.NPCActive);
				return;
			}

			// Runs only until firstAction is cleared, so later calls skip the trap and
			// electrification checks.
			if (Profile.firstAction)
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

			if (!GameManager.GameTimeSimulator.IsNighttime)
			{
               	if (Profile.wasHit)
               	{
					// The point count chooses the reaction: exactly 2 attacks, exactly 1 flees
					// from Hunters[wasHitByHunterIndex], and any other count skips both.
					if (Profile.CurrentAPs == 2 && !actionDone)
					{
						if (GameManager.BattleManager.BehaviourActions.ApproachAndAttack(FieldPosition.GridPosition, this))
			            {
				            return;
			            } 
						else
							actionDone = true;
					}
					else if (Profile.CurrentAPs == 1)
					{
                    	if (!Profile.blockFleeing && GameManager.BattleManager.BehaviourActions.Flee(GameManager.BattleManager.Hunters[Profile.wasHitByHunterIndex].Position.data.GridPosition, this))
						{
                            Profile.hasAttackedLastRound = false;
                            return;
						}
					}
               	} 
               	
				// Range(0, 101) yields 0 to 100, so only 51 to 100 pass: 50 of 101 values, just
				// under half.
				if (Profile.trapTriggered && UnityEngine.Random.Range(0, 101) > 50)
				{
					if (!Profile.blockFleeing && GameManager.BattleManager.BehaviourActions.Flee(Profile.trapPosition, this))
					{
                        Profile.hasAttackedLastRound = false;
                        return;
					} 
					else
					{
						// If fleeing is blocked or fails, the ghost tries to attack instead of
						// leaving the trap unanswered.
						if (GameManager.BattleManager.BehaviourActions.ApproachAndAttack(FieldPosition.GridPosition, this))
			            {
				            return;
			            } 
						else
							actionDone = true;
					}
				}

				Management.Hunter hunterNearTrap = null;
				// Radius example: 4 movement points and a reach of 1 give 4 + 1 + 1 + 2 = 8; by
				// day a sighted hunter is attacked.
				if (!actionDone && Profile.checkIfHunterNearbyAndInSight(Profile._movementPoints + 1 + Profile._attackReach + 2,  out hunterNearTrap))
				{
					if (GameManager.BattleManager.BehaviourActions.ApproachAndAttack(FieldPosition.GridPosition, this))
		            {
			            return;
		            } 
					else
						actionDone = true;
				}
			} 
			else
			{
				if (Profile.trapTriggered)
				{
					if (!Profile.blockFleeing && GameManager.BattleManager.BehaviourActions.Flee(Profile.trapPosition, this))
					{
						Profile.hasAttackedLastRound = false;
						return;
					} 
					
				}

				// wenn er letzte runde angreifen konnte, dann macht er das auch nochmal erneut
				if (!actionDone)
				{
					// At night, being hit or having attacked last round both lead to an attack; a
					// failure sets actionDone for the hunter step below.
					if (Profile.wasHit || Profile.hasAttackedLastRound)
					{
						if (GameManager.BattleManager.BehaviourActions.ApproachAndAttack(FieldPosition.GridPosition, this))
							return;
						else
							actionDone = true;
					}
				}

				RoomEntity currentRoom;
				if (!GameManager.Level.GetRoom(FieldPosition.GridPosition, out currentRoom))
					throw new Exception("Raum nicht gefunden (lichtschalter!)");

				// A dark room has its light switched on; success calls ConsumeAP and ends the
				// turn.
				if (!currentRoom.Data.IsLit)
				{
					if (GameManager.BattleManager.BehaviourActions.switchRoomLight(true, FieldPosition.GridPosition, currentRoom, this))
					{
						Profile.ConsumeAP();
						Profile.hasAttackedLastRound = false;
						return;
					}
				}
				
				// The hunter step runs with exactly 2 points even if fleeing is blocked, and with
				// any count when fleeing is allowed.
				if (Profile.CurrentAPs == 2 || !Profile.blockFleeing)
				{
   					Management.Hunter hunterNearTrap = null;
   					if (Profile.checkIfHunterNearbyAndInSight(Profile._movementPoints + 1 + Profile._attackReach + 2, out hunterNearTrap))
   					{
				            // A new attack is tried only when the earlier one failed and exactly 2
				            // points remain; otherwise the ghost flees from the sighted hunter if
				            // it may flee.
				            if (actionDone && Profile.CurrentAPs == 2)
				            {
				            if (GameManager.BattleManager.BehaviourActions.ApproachAndAttack(FieldPosition.GridPosition, this))
				            {
					            return;
				            } else
				            {
								// sollte es durch ausweichen doch nicht klappen, geht er wieder weg
								Profile.hasAttackedLastRound = false;
								actionDone = true;
							}
				            }
				            else if (!Profile.blockFleeing && (GameManager.BattleManager.BehaviourActions.Flee(hunterNearTrap.Position.data.GridPosition, this)))
   						{
   							Profile.hasAttackedLastRound = false;
   							return;
   						} 
   					}
				}
			}

			
			// The chase toward targetPosition runs only if no step cleared hasAttackedLastRound;
			// walls, decoration and non-hunter vertices are filtered out.
			if (Profile.hasAttackedLastRound)
			{
				// will auf den Angreifer stoß, auch wenn er nicht in seinem Feld ist
				FilterEdges<EdgeData, VertexData> PathfindingFilter = new FilterEdges<EdgeData, VertexData>(PathFindingFilter.EdgeFilterBlockWallsAndDecoration);
				FilterVertex<VertexData> PathfindingFilter2 = new FilterVertex<VertexData>(PathFindingFilter.VertexFilterBlockAllButHunter);
				if (Profile.MoveToField(FieldPosition.GridPosition, Profile.targetPosition, 99, PathfindingFilter, PathfindingFilter2))
					return;
			} 
			
			// Cleared so that a failed chase is not repeated on the next call.
			Profile.hasAttackedLastRound = false;
			// With fewer than 2 points the ghost tries to attack a building, then falls back to a
			// random move.
			if (Profile.CurrentAPs < 2)
			{
				if (GameManager.BattleManager.BehaviourActions.attackBuilding(this))
				{
					return;
				}
			}

            GameManager.BattleManager.BehaviourActions.RandomMove(FieldPosition.GridPosition, this);
		}

		public override void Attack(Management.Hunter hunter, bool specialAttack = false)
		{
			// The attack sound plays only while hasAttacked is false; base.Attack runs every time.
			if (!Profile.hasAttacked) 
			{
				GameManager.SoundManager.PlayRandom2DSound (GameManager.SoundManager.ScreamerAttack, ref GameManager.SoundManager.PreloadedAttack, uuid, SoundGroup.Effects);
				Profile.hasAttacked = true;
			}
			base.Attack (hunter, specialAttack);
		}

        public override void OnCaught()
        {
	        // Plays the caught sound with id 40; NPCActive is dropped only if it is set.
	        GameManager.SoundManager.PlayRandom2DSound (GameManager.SoundManager.ScreamerAufgesaugt, ref GameManager.SoundManager.PreloadedSucked, 40, SoundGroup.Effects);
	        if (GameManager.ContainsState (GameManager.GameState.NPCActive))
		        GameManager.RemoveState (GameManager.GameState.NPCActive);
        }

        public override void ActionOnNodeFinished()
        {

        }

        public override void OnHit()
        {
	        GameManager.SoundManager.PlayRandom2DSound (GameManager.SoundManager.ScreamerHit, ref GameManager.SoundManager.PreloadedHit, uuid, SoundGroup.Effects);
        }

		public override void OnDiscovered ()
		{
			// Discovery gives only a shoutout, with no sound: an 11-in-101 chance once the shared
			// 3-second limiter has expired.
			if((UnityEngine.Time.time > GameManager.BattleManager.shoutoutLimiter && UnityEngine.Random.Range(0, 101) <= 10))
			{
                int newhn = UnityEngine.Random.Range(0, GameManager.BattleManager.Hunters.Count);
                GameManager.BattleManager.shoutoutLimiter = UnityEngine.Time.time + 3.0f;
                List<ShoutoutType> sts = new List<ShoutoutType>();
                sts.Add(ShoutoutType.Discovered);
                sts.Add(ShoutoutType.Discovered_Ghost);


                sts.Shuffle();
                // Speaks one of the two shuffled shoutouts through a randomly chosen hunter.
                GameManager.BattleManager.Hunters[newhn].hunter.Shoutout(GameManager.BattleManager.Hunters[newhn].Profile.Gender, sts[0], true);
            }
		}

		public override void Prepare()
        {
            // Loads profile 3 and adds the Push ability, with 3 as its third argument, before
            // refreshing points and calling base.Prepare.
            Profile.Load(3);
            Profile.Abilities.Add(new GhostSpecialAbility("Push", false,3));		
			Profile.RefreshAP();

      		base.Prepare();				
		}
	}
}
