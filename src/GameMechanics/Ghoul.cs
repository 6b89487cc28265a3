/*
 * Runs the Ghoul's turn logic on top of BasicGhost. Act first handles a negative action-point
 * guard and a once-per-turn trap and electrified check. It then walks a priority list of reasons
 * to approach and attack a hunter, and the list differs by day and night. After that it follows
 * the last target, attacks a building or moves at random. Attack may weaken the hunter before the
 * base attack runs. Prepare loads the Ghoul profile and registers its ability.
 */
using Selnotor.Ghostcontrol.Interface;
using Selnotor.Ghostcontrol.Management;
using Garvetra.Pathfinding.Core;
using UnityEngine;

namespace Selnotor.Ghostcontrol.GameMechanics
{
    public class Ghoul : BasicGhost
    {
        private const int uuid = 280;
        public Ghoul()
        {
        }

        /// <summary>
        /// Each ApproachAndAttack that returns true ends the turn. failedHunter records that a
        /// hunter attempt already failed, so later checks that test it are skipped.
        /// </summary>
        public override void Act()
        {
            base.Act();
            bool failedHunter = false;
            // A negative AP count zeroes both AP and MP, clears the NPCActive state and returns
            // without acting.
            if (Profile.CurrentAPs < 0) { Debug.Log("PROBLEM GEIST"); Profile.CurrentAPs = 0; Profile.CurrentMPs = 0; GameManager.RemoveState(GameManager.GameState.NPCActive); return; }
            // firstAction is cleared here, so the trap check and electrified damage run only once
            // until something sets the flag again.
            if(Profile.firstAction)
            {
                Profile.TrapCheck = true;
                Profile.firstAction = false;
                // A successful trap ends the turn before any electrified damage or movement.
                if (GameManager.BattleManager.Traps.TryTrapCurrentGhost(this)) { return; }
                if (Profile.Electrified > 0) { GameManager.BattleManager.Abilities.Electrified(this, Profile.Electrified); }
            }
            if (!GameManager.GameTimeSimulator.IsNighttime)
            {
                // By day the Ghoul hunts whenever it was hit, even with no hunter in sight.
                if (Profile.wasHit)
				{
					if (GameManager.BattleManager.BehaviourActions.ApproachAndAttack(FieldPosition.GridPosition, this))
					{ return; }
					failedHunter = true;
				}
				// This check does not test failedHunter, so a failed approach after a hit still
				// leads to a second attempt when a trap was also triggered.
				if (Profile.trapTriggered)
				{
					if (GameManager.BattleManager.BehaviourActions.ApproachAndAttack(FieldPosition.GridPosition, this))
					{ return; }
					failedHunter = true;
				}
				if (!failedHunter && Profile.hasAttackedLastRound)
				{
					if (GameManager.BattleManager.BehaviourActions.ApproachAndAttack(FieldPosition.GridPosition, this))
					{ return; }
					failedHunter = true;
				}
				// Example sight range: with 4 movement points and attack reach 1, 4 + 1 + 1 + 2 =
				// 8.
				if (!failedHunter && Profile.checkIfHunterNearbyAndInSight(Profile._movementPoints + 1 + Profile._attackReach + 2, out var transform))
				{
					if (GameManager.BattleManager.BehaviourActions.ApproachAndAttack(FieldPosition.GridPosition, this))
					{ return; }
					failedHunter = true;
				}
			}
            else //Nighttime
            {
				// By night a hit or a triggered trap only leads to an attack when a hunter is also
				// within sight range.
				if (Profile.wasHit && !failedHunter && Profile.checkIfHunterNearbyAndInSight(Profile._movementPoints + 1 + Profile._attackReach + 2, out var transform1))
				{
					if (GameManager.BattleManager.BehaviourActions.ApproachAndAttack(FieldPosition.GridPosition, this))
					{ return; }
					failedHunter = true;
				}
				if (Profile.trapTriggered && !failedHunter && Profile.checkIfHunterNearbyAndInSight(Profile._movementPoints + 1 + Profile._attackReach + 2, out var transform2))
				{
					if (GameManager.BattleManager.BehaviourActions.ApproachAndAttack(FieldPosition.GridPosition, this))
					{ return; }
					failedHunter = true;
				}
				if (!failedHunter && Profile.hasAttackedLastRound)
				{
					if (GameManager.BattleManager.BehaviourActions.ApproachAndAttack(FieldPosition.GridPosition, this))
					{ return; }
					failedHunter = true;
				}
				if (!failedHunter && Profile.checkIfHunterNearbyAndInSight(Profile._movementPoints + 1 + Profile._attackReach + 2, out var transform))
				{
					if (GameManager.BattleManager.BehaviourActions.ApproachAndAttack(FieldPosition.GridPosition, this))
					{ return; }
					failedHunter = true;
				}
			}
            // After an attack last round the ghost paths toward targetPosition. Walls and
            // decoration block edges, and every vertex is blocked except one holding a hunter.
            if (Profile.hasAttackedLastRound)
            {
                var filter = new FilterEdges<EdgeData, VertexData>(PathFindingFilter.EdgeFilterBlockWallsAndDecoration);
                var vertex = new FilterVertex<VertexData>(PathFindingFilter.VertexFilterBlockAllButHunter);
                if (Profile.MoveToField(FieldPosition.GridPosition, Profile.targetPosition, 99, filter, vertex))
                {
                    return;
                }
            }
            // Clearing the flag here limits the follow-up move to the turn right after an attack.
            Profile.hasAttackedLastRound = false;
            // A building attack is tried only with fewer than 2 APs left; if it fails or is
            // skipped, the ghost falls back to a random move.
            if (Profile.CurrentAPs < 2) {
				if (GameManager.BattleManager.BehaviourActions.attackBuilding(this)) { return; }
			}
            GameManager.BattleManager.BehaviourActions.RandomMove(FieldPosition.GridPosition, this);
        }

        public override void Attack(Management.Hunter hunter, bool specialAttack = false)
        {
            if (!Profile.hasAttacked)
            {
                Profile.hasAttacked = true;
            }

            // Random.Range(1, 101) on ints yields 1..100, so the debuff is applied on 50 of 100
            // values.
            if (Random.Range(1, 101) <= 50) {
                // The WeakeningStrike effect is created with an empty string and -5 and then given
                // to the hunter before the base attack.
                var debuff = BaseEffect.CreateByID((int)Effects.WeakeningStrike, string.Empty, -5);
                hunter.Profile.GainDebuff(debuff);
            }
            base.Attack(hunter, specialAttack);
        }
        

        public override void OnCaught()
        {
            GameManager.SoundManager.PlayRandom2DSound(GameManager.SoundManager.SuckedDark, ref GameManager.SoundManager.PreloadedSucked, 20);
            // NPCActive is removed only if present, so a catch outside an NPC turn leaves the
            // state set untouched.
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
            // The shared shoutoutLimiter allows one shout per 3 seconds across ghosts.
            // Random.Range(0, 101) yields 0..100, so the shout happens on 11 of 101 values.
            if (Time.time > GameManager.BattleManager.shoutoutLimiter) { if (Random.Range(0, 101) <= 10) {
                var tempList = new System.Collections.Generic.List<ShoutoutType>();
                GameManager.BattleManager.shoutoutLimiter = Time.time + 3f;
                // One of the two discovery shout types is picked by shuffling and taking the
                // first, then spoken by a randomly chosen hunter.
                int randomHunter = UnityEngine.Random.Range(0, GameManager.BattleManager.Hunters.Count); tempList.Add(ShoutoutType.Discovered); tempList.Add(ShoutoutType.Discovered_Ghost); Garvetra.Helper.Collections.Shuffle(tempList); GameManager.BattleManager.Hunters[randomHunter].hunter.Shoutout(GameManager.BattleManager.Hunters[randomHunter].Profile.Gender, tempList[0], true);
            } }
        }

        public override void OnHit()
        {
        }

        public override void Prepare()
        {
            // The profile is loaded before the ability is added and before RefreshAP, so both act
            // on the Ghoul's loaded data.
            Profile.Load((int)GhostType.Ghoul);
            Profile.Abilities.Add(new GhostSpecialAbility("WeakeningStrike", false, 0));
            Profile.RefreshAP();
            base.Prepare();
        }

    }
}
