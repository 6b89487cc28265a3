/*
 * Drives the turn behaviour and reactions of one ghost type built on BasicGhost. Act runs once per
 * action. It first handles a negative AP count and a one-off trap and electrified check. It then
 * picks a reaction by time of day: by day the ghost flees from hunters, and at night it switches
 * off a lit room's light and hunts them. The flag local records a failed attack attempt so that
 * later steps in the same call skip further attacks. hasAttackedLastRound carries pursuit from one
 * round into the next. The other overrides play sounds, end the NPC state on capture and load
 * profile stats.
 */
using System;
using System.Collections.Generic;
using Selnotor.Ghostcontrol;
using Selnotor.Ghostcontrol.Entities;
using Selnotor.Ghostcontrol.Management;
using Garvetra.Helper;
using Garvetra.Pathfinding.Core;
using UnityEngine;

namespace Selnotor.Ghostcontrol.GameMechanics
{
	public class FeebleApparition : BasicGhost
	{
		public override void Act()
		{
			base.Act();
			// Set once an ApproachAndAttack attempt fails in this call; it stops further attack
			// attempts and the hunter check that follows.
			bool flag = false;
			if (Profile.CurrentAPs < 0)
			{
				Debug.Log("PROBLEM GEIST");
				// A negative AP count zeroes both action and movement points and drops the
				// NPCActive state, so the turn ends instead of acting.
				Profile.CurrentAPs = 0;
				Profile.CurrentMPs = 0;
				GameManager.RemoveState(GameManager.GameState.NPCActive);
			}
			else
			{
				// first action start traps
				if (Profile.firstAction)
				{
					// firstAction is cleared here, so the trap and electrified checks run once
					// until it is set again.
					Profile.TrapCheck = true;
					Profile.firstAction = false;
					// current field trapped?
					if (GameManager.BattleManager.Traps.TryTrapCurrentGhost(this))
					{
						return;
					}
					// in an electrical field?
					if (Profile.Electrified > 0)
					{
						GameManager.BattleManager.Abilities.Electrified(this, Profile.Electrified);
					}
				}
				if (!GameManager.GameTimeSimulator.IsNighttime)
				{
					if (Profile.wasHit) // unterbricht Passivität
					{
						if (GameManager.BattleManager.BehaviourActions.ApproachAndAttack(this.FieldPosition.GridPosition, this, false))
						{
							return;
						}
						flag = true;
					}
					// A triggered trap makes the ghost flee from the trap position unless fleeing
					// is blocked; a successful flee clears hasAttackedLastRound so the ghost does
					// not chase next round.
					if (Profile.trapTriggered && !Profile.blockFleeing && GameManager.BattleManager.BehaviourActions.Flee(this.Profile.trapPosition, this))
					{
						this.Profile.hasAttackedLastRound = false;
						return;
					}
					if (!flag && Profile.hasAttackedLastRound)
					{
						if (GameManager.BattleManager.BehaviourActions.ApproachAndAttack(this.FieldPosition.GridPosition, this, false))
						{
							return;
						}
						flag = true;
					}
					Management.Hunter hunter;
					// The search radius is movement points plus attack reach plus 3, e.g. 3
					// movement and reach 1 give 7; by day a hunter in sight there is fled from.
					if (!Profile.blockFleeing && !flag && Profile.checkIfHunterNearbyAndInSight(Profile._movementPoints + 1 + Profile._attackReach + 2, out hunter, false, false) && GameManager.BattleManager.BehaviourActions.Flee(hunter.Position.data.GridPosition, this))
					{
						this.Profile.hasAttackedLastRound = false;
						return;
					}
				}
				else // nachts
				{
					if (Profile.wasHit) // unterbricht Passivität
					{
						if (GameManager.BattleManager.BehaviourActions.ApproachAndAttack(this.FieldPosition.GridPosition, this, false))
						{
							return;
						}
						flag = true;
					}
					if (Profile.trapTriggered && !Profile.blockFleeing && GameManager.BattleManager.BehaviourActions.Flee(this.Profile.trapPosition, this))
					{
						this.Profile.hasAttackedLastRound = false;
						return;
					}
					RoomEntity roomEntity;
					if (!GameManager.Level.GetRoom(this.FieldPosition.GridPosition, out roomEntity))
					{
						// The light-switch step needs the current room, so a field outside any
						// room aborts the action with an exception.
						throw new Exception("Raum nicht gefunden (lichtschalter!)");
					}
					if (roomEntity.Data.IsLit && GameManager.BattleManager.BehaviourActions.switchRoomLight(false, this.FieldPosition.GridPosition, roomEntity, this))
					{
						// Switching the light off costs an AP and ends this action.
						Profile.ConsumeAP();
						Profile.hasAttackedLastRound = false;
						return;
					}
					if (!flag && Profile.hasAttackedLastRound)
					{
						if (GameManager.BattleManager.BehaviourActions.ApproachAndAttack(this.FieldPosition.GridPosition, this, false))
						{
							return;
						}
						flag = true;
					}
					Management.Hunter hunter2;
					// At night the same hunter search leads to an attack instead of a flight.
					if (!flag && Profile.checkIfHunterNearbyAndInSight(Profile._movementPoints + 1 + Profile._attackReach + 2, out hunter2, false, false) && GameManager.BattleManager.BehaviourActions.ApproachAndAttack(this.FieldPosition.GridPosition, this, false))
					{
						return;
					}
				}
				// This is reached with hasAttackedLastRound still set only when the attack
				// attempts above failed. The ghost then walks toward targetPosition with a limit
				// of 99, blocked by walls and decoration and by every vertex except one holding a
				// hunter.
				if (Profile.hasAttackedLastRound)
				{
					FilterEdges<EdgeData, VertexData> tpEdgeFilter = new FilterEdges<EdgeData, VertexData>(PathFindingFilter.EdgeFilterBlockWallsAndDecoration);
					FilterVertex<VertexData> tpVertexFilter = new FilterVertex<VertexData>(PathFindingFilter.VertexFilterBlockAllButHunter);
					// move to targetPosition
					if (Profile.MoveToField(this.FieldPosition.GridPosition, this.Profile.targetPosition, 99, tpEdgeFilter, tpVertexFilter))
					{
						return;
					}
				}
				// Pursuit ends here. With fewer than 2 APs left the ghost attacks a building if it
				// can; otherwise it moves randomly.
				this.Profile.hasAttackedLastRound = false;
				if (Profile.CurrentAPs < 2 && GameManager.BattleManager.BehaviourActions.attackBuilding(this))
				{
					return;
				}
				GameManager.BattleManager.BehaviourActions.RandomMove(this.FieldPosition.GridPosition, this);
			}
		}

		public override void Attack(Management.Hunter hunter, bool specialAttack = false)
		{
			// The attack sound plays only while hasAttacked is unset; base.Attack runs every time.
			if (!Profile.hasAttacked)
			{
				Profile.hasAttacked = true;
				GameManager.SoundManager.PlayRandom2DSound(GameManager.SoundManager.FeebleApparitionAttack, ref GameManager.SoundManager.PreloadedAttack, uuid, SoundGroup.Effects);
			}
			base.Attack(hunter, specialAttack);
		}

		public override void OnCaught()
		{
			GameManager.SoundManager.PlayRandom2DSound(GameManager.SoundManager.SuckedNeutral, ref GameManager.SoundManager.PreloadedSucked, 0, SoundGroup.Effects);

			// Ends the NPCActive state once the ghost is caught, only if that state is present.
			if (GameManager.ContainsState(GameManager.GameState.NPCActive))
			{
				GameManager.RemoveState(GameManager.GameState.NPCActive);
			}
		}

		public override void ActionOnNodeFinished()
		{
		}

		public override void OnDiscovered()
		{
			GameManager.SoundManager.PlayRandom2DSound(GameManager.SoundManager.FeebleApparitionDiscovered, ref GameManager.SoundManager.PreloadedDiscovered, uuid, SoundGroup.Effects);

			// Shoutouts are rate-limited by a shared timestamp, and each new one pushes it 3
			// seconds ahead.
			if (Time.time > GameManager.BattleManager.shoutoutLimiter)
			{
				// Shoutout 
				if (UnityEngine.Random.Range(0, 101) <= 10)
				{
					// Random.Range with int arguments excludes the maximum, so the roll above is 0
					// to 100 and 11 of 101 values pass, about 10.9 percent. The hunter index below
					// likewise runs from 0 to Count minus 1.
					List<ShoutoutType> shots = new List<ShoutoutType>();
					GameManager.BattleManager.shoutoutLimiter = Time.time + 3;
					int hunterToSpeak = UnityEngine.Random.Range(0, GameManager.BattleManager.Hunters.Count);
					shots.Add(ShoutoutType.Discovered);
					shots.Add(ShoutoutType.Discovered_Ghost);
					// Shuffling the two types and taking the first picks one of them at random.
					shots.Shuffle();
					GameManager.BattleManager.Hunters[hunterToSpeak].hunter.Shoutout(GameManager.BattleManager.Hunters[hunterToSpeak].Profile.Gender, shots[0], true);
				}
			}
		}

		public override void OnHit()
		{
			GameManager.SoundManager.PlayRandom2DSound(GameManager.SoundManager.FeebleApparitionHit, ref GameManager.SoundManager.PreloadedHit, uuid, SoundGroup.Effects);
		}

		public override void Prepare()
		{
			// Stats are loaded before Evade is added and APs are refreshed, all ahead of
			// base.Prepare. The Evade value is 10 times the phase's numeric value, e.g. 20 for
			// phase value 2.
			Profile.Load(18);

			Profile.Abilities.Add(new GhostSpecialAbility("Evade", false, 10 * (int)GameManager.Phase));
			Profile.RefreshAP();

			base.Prepare();
		}

		/// <summary>
		/// Sound id passed to the attack, discovered and hit sound calls; OnCaught passes 0
		/// instead.
		/// </summary>
		private const int uuid = 220;
	}
}
