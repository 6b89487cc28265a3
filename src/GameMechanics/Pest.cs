/*
 * Drives a ghost whose turn is a chain of flee, fight and mischief checks that differ by time of
 * day, ending in a building attack or a random move. By day it flees from the hunter that hit it,
 * from a triggered trap, or from any hunter in range. By night, fleeing after a hit is roughly a
 * coin toss, and it switches off the light of a lit room it stands in. Any step that succeeds
 * returns and ends the call. The remaining overrides play the caught sound, raise throttled
 * shoutouts and load the profile with the Split ability.
 */
using Selnotor.Ghostcontrol.Entities;
using Selnotor.Ghostcontrol.Management;
using System;
using System.Collections.Generic;
using System.Linq;
using Garvetra.Helper;
using Garvetra.Pathfinding;
using Garvetra.Pathfinding.Core;
using UnityEngine;

namespace Selnotor.Ghostcontrol.GameMechanics
{
	public class Pest : BasicGhost
	{
		private const int uuid = 160;

		public override void Act()
		{
			base.Act();
			if (this.Profile.CurrentAPs < 0)
			{
				Debug.Log("PROBLEM GEIST");
				this.Profile.CurrentAPs = 0;
				this.Profile.CurrentMPs = 0;
				GameManager.RemoveState(GameManager.GameState.NPCActive);
				return;
			}
			// Trap and electrified effects run only on the first action of a turn, and a
			// successful trap ends this call.
			if (this.Profile.firstAction)
			{
				this.Profile.TrapCheck = true;
				this.Profile.firstAction = false;

				if (GameManager.BattleManager.Traps.TryTrapCurrentGhost(this))
					return;

				if (this.Profile.Electrified > 0)
					GameManager.BattleManager.Abilities.Electrified(this, this.Profile.Electrified);
			}
			if (!GameManager.GameTimeSimulator.IsNighttime) //Day
			{ 
				if (this.Profile.wasHit)
				{
                    // The ghost flees from the hunter stored by index as the one who hit it. If
                    // fleeing is blocked or fails, it tries to approach and attack a hunter within
                    // movement + 1 + reach + 2.
                    if (!this.Profile.blockFleeing && GameManager.BattleManager.BehaviourActions.Flee(GameManager.BattleManager.Hunters[this.Profile.wasHitByHunterIndex].Position.data.GridPosition, this))
						return;

					if (this.Profile.checkIfHunterNearbyAndInSight(this.Profile._movementPoints + 1 + this.Profile._attackReach + 2, out _, false, false) && GameManager.BattleManager.BehaviourActions.ApproachAndAttack(this.FieldPosition.GridPosition, this, false))
						return;
				}
				if (this.Profile.trapTriggered && !Profile.blockFleeing && GameManager.BattleManager.BehaviourActions.Flee(this.Profile.trapPosition, this))
					return;
				if (!this.Profile.blockFleeing && this.Profile.checkIfHunterNearbyAndInSight(this.Profile._movementPoints + 1 + this.Profile._attackReach + 2, out Management.Hunter hunter2, false, false) && GameManager.BattleManager.BehaviourActions.Flee(hunter2.Position.data.GridPosition, this))
					return;
			}
			else //Night
			{
				if (this.Profile.wasHit)
				{
					// Range(0, 100) returns 0..99, so the > 50 test passes for 49 of 100 values.
					if (UnityEngine.Random.Range(0, 100) > 50 && !this.Profile.blockFleeing && GameManager.BattleManager.BehaviourActions.Flee(GameManager.BattleManager.Hunters[this.Profile.wasHitByHunterIndex].Position.data.GridPosition, this))
						return;

					if (this.Profile.checkIfHunterNearbyAndInSight(this.Profile._movementPoints + 1 + this.Profile._attackReach + 2, out _, false, false) && GameManager.BattleManager.BehaviourActions.ApproachAndAttack(this.FieldPosition.GridPosition, this, false))
						return;
				}
				if (this.Profile.trapTriggered && !Profile.blockFleeing && GameManager.BattleManager.BehaviourActions.Flee(this.Profile.trapPosition, this))
					return;

				// The ghost's cell is expected to belong to a room, and a missing room throws.
				if (!GameManager.Level.GetRoom(this.FieldPosition.GridPosition, out RoomEntity roomEntity))
				{
					throw new Exception("Raum nicht gefunden (lichtschalter!)");
				}
				// Switching the light off uses up an action point and clears hasAttackedLastRound,
				// then ends the call.
				if (roomEntity.Data.IsLit && GameManager.BattleManager.BehaviourActions.switchRoomLight(false, this.FieldPosition.GridPosition, roomEntity, this))
				{
					this.Profile.ConsumeAP();
					this.Profile.hasAttackedLastRound = false;
					return;
				}
				if (!this.Profile.blockFleeing && this.Profile.checkIfHunterNearbyAndInSight(this.Profile._movementPoints + 1 + this.Profile._attackReach + 2, out Management.Hunter hunter2, false, false) && GameManager.BattleManager.BehaviourActions.Flee(hunter2.Position.data.GridPosition, this))
					return;
			}
			// Buildings are attacked only once fewer than 2 APs remain. Otherwise, or if
			// attackBuilding fails, the ghost wanders.
			if (this.Profile.CurrentAPs < 2 && GameManager.BattleManager.BehaviourActions.attackBuilding(this))
				return;
			GameManager.BattleManager.BehaviourActions.RandomMove(this.FieldPosition.GridPosition, this);
		}

		public override void Attack(Management.Hunter hunter, bool specialAttack = false)
		{
            if (!Profile.hasAttacked)
            {
				Profile.hasAttacked = true;
			}

			base.Attack(hunter, specialAttack);
		}

		public override void OnCaught()
		{ 
			GameManager.SoundManager.PlayRandom2DSound(GameManager.SoundManager.SuckedNeutral, ref GameManager.SoundManager.PreloadedSucked, 0, SoundGroup.Effects);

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
			// Uses the shared 3 second cooldown and an 11 in 101 chance, then picks one of four
			// shoutout types for a random hunter.
			if (Time.time > GameManager.BattleManager.shoutoutLimiter)
			{
				if (UnityEngine.Random.Range(0, 101) <= 10)
				{
					List<ShoutoutType> list = new List<ShoutoutType>();
					int index = UnityEngine.Random.Range(0, GameManager.BattleManager.Hunters.Count);
					list.Add(ShoutoutType.Discovered);
					list.Add(ShoutoutType.Discovered_Ghost);
					list.Add(ShoutoutType.Pest_Pestling);
					list.Add(ShoutoutType.Pest_Slimeball);
					list.Shuffle<ShoutoutType>();
					GameManager.BattleManager.shoutoutLimiter = Time.time + 3f;
					GameManager.BattleManager.Hunters[index].hunter.Shoutout(GameManager.BattleManager.Hunters[index].Profile.Gender, list[0], true);
				}
			}
		}

		public override void OnHit()
		{
			return;
		}

		public override void Prepare()
		{
			Profile.Load(1);
			Profile.Abilities.Add(new GhostSpecialAbility("Split", false, 0));
			Profile.RefreshAP();
			base.Prepare();
		}
	}
}
