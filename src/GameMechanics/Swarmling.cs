/*
 * Defines a ghost with a short Act. After clamping negative action points, it flees from a
 * triggered trap unless fleeing is blocked, tries a building attack when fewer than 2 APs remain,
 * and otherwise moves randomly. Unlike the other ghosts shown, it has no once-only trap check, no
 * day or night branch and no hunter pursuit. A hit stuns it and shows floating combat text, and
 * Prepare loads its profile and refreshes APs before the base setup.
 */
using System;
using UnityEngine;
using Garvetra.Pathfinding;
using Selnotor.Ghostcontrol.Entities;
using Selnotor.Ghostcontrol.Interface;
using Selnotor.Ghostcontrol.Management;
using Garvetra.Helper;

namespace Selnotor.Ghostcontrol.GameMechanics
{
    /**
   * Der Swarmling aka kleine der Schwarm
   */
    public class Swarmling : BasicGhost
    {
        public Swarmling()
            : base()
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

            if (Profile.trapTriggered)
            {
                if (!Profile.blockFleeing)
                {
                    // A successful flee returns without touching hasAttackedLastRound, which this
                    // Act never reads.
                    if (GameManager.BattleManager.BehaviourActions.Flee(Profile.trapPosition, this))
                    {
                        return;
                    }
                }
            }

            if (Profile.CurrentAPs < 2)
            {
                if (GameManager.BattleManager.BehaviourActions.attackBuilding(this))
                {
                    return;
                }
            }


            GameManager.BattleManager.BehaviourActions.RandomMove(this.FieldPosition.GridPosition, this);
        }

        /// <summary>
        /// Sets hasAttacked like the other ghosts but plays no attack sound before base.Attack.
        /// </summary>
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
            // Dark suck sound with 10; NPCActive is removed only when it is set.
            GameManager.SoundManager.PlayRandom2DSound(GameManager.SoundManager.SuckedDark, ref GameManager.SoundManager.PreloadedSucked, 10, SoundGroup.Effects);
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
            // Every hit sets Stunned to 999 and shows the localized "l:SCTStunned" text in yellow
            // at the ghost's transform position.
            Profile.Stunned = 999;
            string stunned = string.Format("{0}", Strings.FormatEx("l:SCTStunned", GameManager.DefaultResources));
            GameManager.ScrollingCombatText.HUDTextTransformed(String.Format("{0}", stunned), GameObject.transform.position, Color.yellow, "ghost");
        }

        public override void OnDiscovered() { }

        public override void Prepare()
        {
            Profile.Load(9);
            Profile.RefreshAP();

            base.Prepare();
        }
        #endregion
    }

}
