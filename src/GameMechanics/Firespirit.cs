/*
 * Drives a passive ghost type built on BasicGhost. Act handles a negative AP count and a one-off
 * trap and electrified check. After that it attacks only when the ghost was hit or a trap was
 * triggered, and otherwise moves randomly. It has no day or night split and never flees. The other
 * overrides play its sounds, clear the NPC state on capture, run a rate-limited hunter shoutout on
 * discovery and load its profile with a Burn ability.
 */
using System;
using System.Collections.Generic;
using Selnotor.Ghostcontrol;
using Selnotor.Ghostcontrol.Entities;
using Selnotor.Ghostcontrol.Management;
using Garvetra.Helper;
using UnityEngine;

namespace Selnotor.Ghostcontrol.GameMechanics
{
	public class Firespirit : BasicGhost
	{
		public override void Act()
		{
			base.Act();
			if (Profile.CurrentAPs < 0)
			{
				Debug.Log("PROBLEM GEIST");
				Profile.CurrentAPs = 0;
				Profile.CurrentMPs = 0;
				// A negative AP count zeroes action and movement points and removes NPCActive so
				// the turn ends.
				GameManager.RemoveState(GameManager.GameState.NPCActive);
			}
			else
			{
				// first action start traps
				if (Profile.firstAction)
				{
					Profile.TrapCheck = true;
					// Cleared so the trap and electrified checks run only once until firstAction
					// is set again.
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
				// unterbricht Passivität
				if ((Profile.wasHit || Profile.trapTriggered) && GameManager.BattleManager.BehaviourActions.ApproachAndAttack(this.FieldPosition.GridPosition, this, false))
				{
					return;
				}
				GameManager.BattleManager.BehaviourActions.RandomMove(this.FieldPosition.GridPosition, this);
			}
		}

		public override void Attack(Management.Hunter hunter, bool specialAttack = false)
		{
			// The sound plays only while hasAttacked is unset; base.Attack runs every time.
			if (!Profile.hasAttacked)
			{
				GameManager.SoundManager.PlayRandom2DSound(GameManager.SoundManager.FireSpiritAttack, ref GameManager.SoundManager.PreloadedAttack, uuid, SoundGroup.Effects);
				Profile.hasAttacked = true;
			}
			base.Attack(hunter, specialAttack);
		}

		public override void OnCaught()
		{
			// The capture sound uses id 20 rather than uuid.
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
			GameManager.SoundManager.PlayRandom2DSound(GameManager.SoundManager.FireSpiritHit, ref GameManager.SoundManager.PreloadedHit, uuid, SoundGroup.Effects);
		}

		public override void OnDiscovered()
		{
			GameManager.SoundManager.PlayRandom2DSound(GameManager.SoundManager.FireSpiritDiscovered, ref GameManager.SoundManager.PreloadedDiscovered, uuid, SoundGroup.Effects);

			// Limited to one shoutout per 3 seconds. The roll of 0 to 100 passes for 11 of 101
			// values, and then a random hunter speaks one of the two discovery types.
			if (Time.time > GameManager.BattleManager.shoutoutLimiter)
			{
				// Shoutout 
				if (UnityEngine.Random.Range(0, 101) <= 10)
				{
					List<ShoutoutType> shots = new List<ShoutoutType>();
					GameManager.BattleManager.shoutoutLimiter = Time.time + 3;
					int hunterToSpeak = UnityEngine.Random.Range(0, GameManager.BattleManager.Hunters.Count);
					shots.Add(ShoutoutType.Discovered);
					shots.Add(ShoutoutType.Discovered_Ghost);
					shots.Shuffle();
					GameManager.BattleManager.Hunters[hunterToSpeak].hunter.Shoutout(GameManager.BattleManager.Hunters[hunterToSpeak].Profile.Gender, shots[0], true);
				}
			}
		}

		public override void Prepare()
		{
			// The profile is loaded and Burn added with value 0 before APs are refreshed and
			// base.Prepare runs.
			Profile.Load(2);

			Profile.Abilities.Add(new GhostSpecialAbility("Burn", false, 0));
			Profile.RefreshAP();

			base.Prepare();
		}

		/// <summary>
		/// Sound id for this ghost's attack, hit and discovered sounds.
		/// </summary>
		private const int uuid = 80;
	}
}
