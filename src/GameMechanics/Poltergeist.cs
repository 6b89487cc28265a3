/*
 * Drives one ghost type's turn as a fixed list of priorities, ending the turn at the first action
 * that succeeds. Act first handles a negative action-point count and the trap and electrification
 * check. It then branches on the game clock. By day the ghost strikes back when hit and otherwise
 * flees from nearby hunters. At night it flees when hit, switches off the light in its room and
 * attacks hunters it can see. After both branches come shared fallbacks: chase a last target, hit
 * a building or wander at random. The other overrides play this ghost's sounds and set up its
 * profile.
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
	public class Poltergeist : BasicGhost
	{
		/// <summary>
		/// Passed as the id to PlayRandom2DSound by Attack, OnHit and OnDiscovered; OnCaught passes
		/// its own literal 0.
		/// </summary>
		private const int uuid = 200;

		public override void Act()
		{			
			// base.Act runs before any check here, so the action-point guard below sees whatever
			// values it leaves behind.
			base.Act();
			// Only a failed approach-and-attack sets this; it then stops the later steps that test
			// it in the same branch.
			bool actionDone = false;

			// A negative count is treated as an error: both counts are zeroed and NPCActive is
			// dropped, so the turn ends without any action.
			if (Profile.CurrentAPs < 0)
			{
				UnityEngine.Debug.Log("PROBLEM GEIST");
				Profile.CurrentAPs = 0;
				Profile.CurrentMPs = 0;
				GameManager.RemoveState(GameManager.GameState.NPCActive);
				return;
            }


            // Runs only while firstAction is set; clearing it at once means further calls of Act
            // skip the trap and electrification checks until it is set again.
            if (Profile.firstAction)
            {
                Profile.TrapCheck = true;
                Profile.firstAction = false;

                // A trapped ghost does nothing else in this call.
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
				// By day a hit ghost strikes back; if the attack fails, actionDone blocks both the
				// repeat attack and the flee from a sighted hunter below.
				if (Profile.wasHit)
				{
					if (GameManager.BattleManager.BehaviourActions.ApproachAndAttack(FieldPosition.GridPosition, this))
						return;
					else
						actionDone = true;
				}

				if (Profile.trapTriggered)
				{
					// blockFleeing is tested first, so a blocked ghost never calls Flee; a
					// successful flee clears hasAttackedLastRound, so the next call neither
					// repeats the attack nor chases targetPosition.
					if (!Profile.blockFleeing && GameManager.BattleManager.BehaviourActions.Flee(Profile.trapPosition, this))
					{
						Profile.hasAttackedLastRound = false;
						return;
					}

				}

				// wenn er letzte runde angreifen konnte, dann macht er das auch nochmal erneut
				if (!actionDone)
				{
					if (Profile.hasAttackedLastRound)
					{							
						if (GameManager.BattleManager.BehaviourActions.ApproachAndAttack(FieldPosition.GridPosition, this))
							return;
						else
							actionDone = true;
					}
				}

				Management.Hunter hunterNearTrap = null;
				// The search radius is movement points plus attack reach plus 3; with 4 movement
				// points and a reach of 1 it is 4 + 1 + 1 + 2 = 8. By day a sighted hunter is fled
				// from, not attacked.
				if (!Profile.blockFleeing && !actionDone && Profile.checkIfHunterNearbyAndInSight(Profile._movementPoints + 1 + Profile._attackReach + 2, out hunterNearTrap))
				{
					if (GameManager.BattleManager.BehaviourActions.Flee(hunterNearTrap.Position.data.GridPosition, this))
					{
						Profile.hasAttackedLastRound = false;
						return;
					}
				}
			} 
			else
			{
				// bei nacht
				if (Profile.wasHit)
				{
					// At night the ghost flees from the hunter that hit it, looked up through
					// wasHitByHunterIndex in the Hunters list.
					if (!Profile.blockFleeing && GameManager.BattleManager.BehaviourActions.Flee(GameManager.BattleManager.Hunters[Profile.wasHitByHunterIndex].Position.data.GridPosition, this))
					{
						Profile.hasAttackedLastRound = false;
						return;
					}
				}

				if (Profile.trapTriggered)
				{
					if (!Profile.blockFleeing && GameManager.BattleManager.BehaviourActions.Flee(Profile.trapPosition, this))
					{
						Profile.hasAttackedLastRound = false;
						return;
					}
				}

				RoomEntity currentRoom = null;
				// A ghost whose field belongs to no room makes Act throw.
				if (!GameManager.Level.GetRoom(FieldPosition.GridPosition, out currentRoom))
					throw new Exception("Raum nicht gefunden (lichtschalter!)");

				// wenn ein Licht an ist, wird es ausgeschalten
				if (currentRoom.Data.IsLit)
				{
					// After a successful switch, ConsumeAP is called and the turn ends with
					// hasAttackedLastRound cleared.
					if (GameManager.BattleManager.BehaviourActions.switchRoomLight(false, FieldPosition.GridPosition, currentRoom, this))
					{
						Profile.ConsumeAP();
						Profile.hasAttackedLastRound = false;
						return;
					}
				}

				// wenn er letzte runde angreifen konnte, dann macht er das auch nochmal erneut
				if (!actionDone)
				{
					if (Profile.hasAttackedLastRound)
					{
						if (GameManager.BattleManager.BehaviourActions.ApproachAndAttack(FieldPosition.GridPosition, this))
							return;
						else
							actionDone = true;
					}
				}

				Management.Hunter hunterNearTrap = null;
				// Unlike the day branch, a hunter in sight is attacked rather than fled from, so
				// blockFleeing is not tested.
				if (!actionDone && Profile.checkIfHunterNearbyAndInSight(Profile._movementPoints + 1 + Profile._attackReach + 2, out hunterNearTrap))
				{
					if (GameManager.BattleManager.BehaviourActions.ApproachAndAttack(FieldPosition.GridPosition, this))
					{
						return;
					}
					else
						actionDone = true;
				}
			}

			// Reached only when no step above returned; a ghost that attacked last round walks
			// toward targetPosition, with walls, decoration and every non-hunter vertex removed by
			// the two pathfinding filters.
			if (Profile.hasAttackedLastRound)
			{
				// will auf den Angreifer stoß, auch wenn er nicht in seinem Feld ist
				FilterEdges<EdgeData, VertexData> PathfindingFilter = new FilterEdges<EdgeData, VertexData>(PathFindingFilter.EdgeFilterBlockWallsAndDecoration);
				FilterVertex<VertexData> PathfindingFilter2 = new FilterVertex<VertexData>(PathFindingFilter.VertexFilterBlockAllButHunter);
				if (Profile.MoveToField(FieldPosition.GridPosition, Profile.targetPosition, 99, PathfindingFilter, PathfindingFilter2))
					return;
			} 
			
			// Cleared here so that a failed pursuit is not tried again on the next call.
			Profile.hasAttackedLastRound = false;
			// With fewer than 2 action points the ghost tries to attack a building before falling
			// back to a random move.
			if (Profile.CurrentAPs < 2)
			{
				if (GameManager.BattleManager.BehaviourActions.attackBuilding(this))
				{
					return;
				}
			}

            // Last resort when every earlier step declined or failed.
            GameManager.BattleManager.BehaviourActions.RandomMove(FieldPosition.GridPosition, this);
		}

		public override void Attack(Management.Hunter hunter, bool specialAttack = false)
		{
			// The attack sound plays only while hasAttacked is false; base.Attack runs on every
			// call.
			if (!Profile.hasAttacked) 
			{
				GameManager.SoundManager.PlayRandom2DSound (GameManager.SoundManager.PoltergeistAttack, ref GameManager.SoundManager.PreloadedAttack, uuid, SoundGroup.Effects);
				Profile.hasAttacked = true;
			}
			base.Attack (hunter, specialAttack);
		}

		public override void OnCaught()
		{
			// Plays the neutral sucked sound with id 0, and drops NPCActive only if it is still
			// set.
			GameManager.SoundManager.PlayRandom2DSound (GameManager.SoundManager.SuckedNeutral, ref GameManager.SoundManager.PreloadedSucked, 0, SoundGroup.Effects);
			if (GameManager.ContainsState (GameManager.GameState.NPCActive))
				GameManager.RemoveState (GameManager.GameState.NPCActive);
		}

		public override void ActionOnNodeFinished()
		{

        }

		public override void OnDiscovered ()
		{
            // On level 37, discovery also clears the stun.
            if (GameManager.Level.LevelID == 37)
			{
				Profile.Stunned = 0;
			}
			GameManager.SoundManager.PlayRandom2DSound (GameManager.SoundManager.PoltergeistDiscovered, ref GameManager.SoundManager.PreloadedDiscovered, uuid, SoundGroup.Effects);

			// The int overload of Random.Range returns 0 to 100 here, so the roll passes for 11 of
			// 101 values, about 11 percent, and only once the shared shoutoutLimiter time has
			// passed.
			if((UnityEngine.Time.time > GameManager.BattleManager.shoutoutLimiter && UnityEngine.Random.Range(0, 101) <= 10))
			{
    			List<ShoutoutType> sts = new List<ShoutoutType>();
                // The limiter lives on the BattleManager, so this blocks shoutouts from every
                // ghost for the next 3 seconds.
                GameManager.BattleManager.shoutoutLimiter = UnityEngine.Time.time + 3.0f;
    			// Picks a hunter index from 0 to Count - 1, because the upper bound of the int
    			// overload is exclusive.
    			int newhn = UnityEngine.Random.Range(0, GameManager.BattleManager.Hunters.Count);
    			sts.Add(ShoutoutType.Discovered);
    			sts.Add(ShoutoutType.Discovered_Ghost);
                sts.Add(ShoutoutType.Poltergeist);

                // Shuffling the list and taking the first entry picks one of the three shoutout
                // types at random.
                sts.Shuffle();
                GameManager.BattleManager.Hunters[newhn].hunter.Shoutout(GameManager.BattleManager.Hunters[newhn].Profile.Gender, sts[0], true);
            }
		}

        public override void OnHit()
        {
			GameManager.SoundManager.PlayRandom2DSound (GameManager.SoundManager.PoltergeistHit, ref GameManager.SoundManager.PreloadedHit, uuid, SoundGroup.Effects);
        }

		public override void Prepare()
        {
            // The profile is loaded and the NightActive ability added before RefreshAP and
            // base.Prepare run.
            Profile.Load(6);
            Profile.Abilities.Add(new GhostSpecialAbility("NightActive", false));
			Profile.RefreshAP();

      		base.Prepare();				
		}
	}
}
