/*
 * Drives a ghost that reacts to traps and hits on its turn, may flee from a nearby hunter, and
 * otherwise summons a ghost when it still has both action points. Act is a priority chain: any
 * branch that returns ends the call early, and only the final fall-through zeroes the points and
 * clears NPCActive itself. OnCaught ties summoned ghosts to their summoner, so each one is caught
 * and removed along with the Lich. The other overrides play sounds, raise a throttled hunter
 * shoutout, or load the profile before the base preparation runs.
 */
using Selnotor.Ghostcontrol.Entities;
using Selnotor.Ghostcontrol.Management;
using System;
using System.Collections.Generic;
using System.Linq;
using Garvetra.Helper;
using UnityEngine;
using Garvetra.Pathfinding;

namespace Selnotor.Ghostcontrol.GameMechanics
{
	public class Lich : BasicGhost
	{
		/// <summary>
		/// Passed as the id argument to the attack and hit sound calls.
		/// </summary>
		private const int uuid = 40;
		public override void Act()
		{
			base.Act();

			// Set when a night trap or a hit led to an ApproachAndAttack that did not end the
			// turn. It only skips the hit check below; the flee and summon steps still run.
			bool __continueMove = false;

			// A negative AP count ends the turn at once, with both point counts zeroed and the
			// NPCActive state cleared.
			if (Profile.CurrentAPs < 0)
			{
				Debug.Log("PROBLEM GEIST");
				Profile.CurrentAPs = 0;
				Profile.CurrentMPs = 0;
				GameManager.RemoveState(GameManager.GameState.NPCActive);
				return;
			}

			// Trap and electrified effects apply only on the first action of a turn, and a
			// successful trap ends this call.
			if (Profile.firstAction == true)
			{
				Profile.TrapCheck = true;
				Profile.firstAction = false;

				if (GameManager.BattleManager.Traps.TryTrapCurrentGhost(this))
					return;

				if (Profile.Electrified > 0)
					GameManager.BattleManager.Abilities.Electrified(this, Profile.Electrified);
			}


			if (!GameManager.GameTimeSimulator.IsNighttime) //Day
			{
				if (Profile.trapTriggered && !Profile.blockFleeing && GameManager.BattleManager.BehaviourActions.Flee(Profile.trapPosition, this))
					return;
			}
			else //Night
			{
				if (Profile.trapTriggered == true)
				{
					if (GameManager.BattleManager.BehaviourActions.ApproachAndAttack(FieldPosition.GridPosition, this, false))
						return;
					__continueMove = true;
				}
			}

			if (__continueMove == false)
			{
				if (Profile.wasHit)
				{ 
					if (GameManager.BattleManager.BehaviourActions.ApproachAndAttack(FieldPosition.GridPosition, this, false))
						return;
					__continueMove = true;
				}
			}

			Management.Hunter hunter = null;
			// The detection range is movement + 1 + reach + 2, so 3 MPs and reach 1 give 7.
			// Random.Range(0, 101) returns 0..100, so the > 50 test passes for 50 of 101 values,
			// about 49.5%.
			if (Profile.checkIfHunterNearbyAndInSight(Profile._movementPoints + 1 + Profile._attackReach + 2, out hunter, false, false)
				&& UnityEngine.Random.Range(0, 101) > 50
				&& !Profile.blockFleeing && GameManager.BattleManager.BehaviourActions.Flee(hunter.Position.data.GridPosition, this))
				return;

			// Summoning is tried only with exactly 2 APs left, and the turn ends below whatever
			// spawnGhost returns.
			if (Profile.CurrentAPs == 2)
			{
				GameManager.BattleManager.BehaviourActions.spawnGhost(FieldPosition.GridPosition, this, true, true, false, false, false);
			}

			// Reached when no earlier step returned, and the turn ends here.
			Profile.CurrentMPs = 0;
			Profile.CurrentAPs = 0;
			GameManager.RemoveState(GameManager.GameState.NPCActive);
		}

		public override void Attack(Management.Hunter hunter, bool specialAttack = false)
		{
            // The sound plays only while hasAttacked is false, so repeated attacks before the flag
            // is reset stay silent. base.Attack runs every time.
            if (!Profile.hasAttacked)
            {
				GameManager.SoundManager.PlayRandom2DSound(GameManager.SoundManager.LichAttack, ref GameManager.SoundManager.PreloadedAttack, Lich.uuid, SoundGroup.Effects);
				Profile.hasAttacked = true;
			}

			base.Attack(hunter, specialAttack);
		}

		public override void OnCaught()
		{
			// The query is materialized with ToList so that removing entries from Ghosts inside
			// the loop does not change the sequence being enumerated.
			List<BasicGhost> subGhosts = (from ghost in GameManager.BattleManager.Ghosts
										  where ghost.Profile.summoned && ghost.Profile.summoner.Equals(this)
										  select ghost).ToList<BasicGhost>();
			foreach (BasicGhost current in subGhosts)
			{
				current.OnCaught();
				// Frees the field cell the summoned ghost occupied; its object is destroyed 1.5
				// seconds later.
				current.FieldPosition.BlockedByEntity.RemoveWhere((int i) => i == current.ID);
				UnityEngine.Object.Destroy(current.Profile.gameObject, 1.5f);
				GameManager.BattleManager.Ghosts.Remove(current);
			}
			GameManager.SoundManager.PlayRandom2DSound(GameManager.SoundManager.SuckedDark, ref GameManager.SoundManager.PreloadedSucked, 20, SoundGroup.Effects);
			if (GameManager.ContainsState(GameManager.GameState.NPCActive))
			{
				GameManager.RemoveState(GameManager.GameState.NPCActive);
			}
		}

		public override void ActionOnNodeFinished()
		{
		}

		public override void OnHit()
		{
			GameManager.SoundManager.PlayRandom2DSound(GameManager.SoundManager.LichHit, ref GameManager.SoundManager.PreloadedHit, Lich.uuid, SoundGroup.Effects);
		}

		public override void OnDiscovered()
		{
			// Shoutouts share a global 3 second cooldown. Range(0, 101) <= 10 passes for 11 of 101
			// values, about 11%. Shuffling and taking list[0] picks one of the four types for a
			// randomly chosen hunter.
			if (Time.time > GameManager.BattleManager.shoutoutLimiter)
			{
				if (UnityEngine.Random.Range(0, 101) <= 10)
				{
					List<ShoutoutType> list = new List<ShoutoutType>();
					int index = UnityEngine.Random.Range(0, GameManager.BattleManager.Hunters.Count);
					list.Add(ShoutoutType.Discovered);
					list.Add(ShoutoutType.Discovered_Ghost);
					list.Add(ShoutoutType.Lich_Ghoul);
					list.Add(ShoutoutType.Lich_Ghoul_Fluent_App);
					list.Shuffle<ShoutoutType>();
					GameManager.BattleManager.shoutoutLimiter = Time.time + 3f;
					GameManager.BattleManager.Hunters[index].hunter.Shoutout(GameManager.BattleManager.Hunters[index].Profile.Gender, list[0], true);
				}
			}
		}

		public override void Prepare()
		{
			Profile.Load(11);
			Profile.Abilities.Add(new GhostSpecialAbility("Evoke Ghosts", false, 0));
			Profile.RefreshAP();
			base.Prepare();
		}
	}
}
