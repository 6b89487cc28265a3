/*
 * Drives a simple ghost that flees from a triggered trap, attacks a building once fewer than 2 APs
 * remain, and otherwise wanders. Unlike the other ghosts here, its Act does no first-action trap
 * or electrified check. A hit stuns it and shows the stunned text, and attacks, hits and discovery
 * each play its own sounds.
 */
using System;
using Selnotor.Ghostcontrol.Management;
using UnityEngine;
using Garvetra.Helper;

namespace Selnotor.Ghostcontrol.GameMechanics
{
    public class Pestling : BasicGhost
    {
        private const int uuid = 60;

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
            // Fleeing is skipped when blockFleeing is set, and a failed flee falls through to the
            // building attack.
            if (this.Profile.trapTriggered && !this.Profile.blockFleeing && GameManager.BattleManager.BehaviourActions.Flee(this.Profile.trapPosition, this))
            {
                return;
            }
            if (this.Profile.CurrentAPs < 2 && GameManager.BattleManager.BehaviourActions.attackBuilding(this))
            {
                return;
            }
            GameManager.BattleManager.BehaviourActions.RandomMove(this.FieldPosition.GridPosition, this);
        }

        public override void Attack(Management.Hunter hunter, bool specialAttack = false)
        {
            // The attack sound plays only while hasAttacked is false, and base.Attack runs every
            // time.
            if (!Profile.hasAttacked)
            {
				GameManager.SoundManager.PlayRandom2DSound(GameManager.SoundManager.PestlingAttack, ref GameManager.SoundManager.PreloadedAttack, Pestling.uuid, SoundGroup.Effects);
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
			GameManager.SoundManager.PlayRandom2DSound(GameManager.SoundManager.PestlingDiscovered, ref GameManager.SoundManager.PreloadedDiscovered, Pestling.uuid, SoundGroup.Effects);
		}

		public override void OnHit()
		{
			// Every hit sets Stunned to 999 before showing the localized stunned text above the
			// ghost and playing the hit sound.
			Profile.Stunned = 999;
			string res = Strings.FormatEx("l:SCTStunned", GameManager.DefaultResources);
			GameManager.ScrollingCombatText.HUDTextTransformed(String.Format("{0}", res), this.GameObject.transform.position, Color.yellow, "ghost", 1f);
			GameManager.SoundManager.PlayRandom2DSound(GameManager.SoundManager.PestlingHit, ref GameManager.SoundManager.PreloadedHit, Pestling.uuid, SoundGroup.Effects);
		}

		public override void Prepare()
		{
			Profile.Load(8);
			Profile.RefreshAP();
			base.Prepare();
		}
	}
}
