/*
 * Runs the Halloween Spirit's turn on top of BasicGhost. Act begins with the same AP guard and
 * once-per-turn trap check as other ghosts. A triggered trap makes the ghost flee, and being hit
 * or having attacked last round makes it counterattack. At night it then turns off the light in
 * its own lit room. Only after that does it look for a hunter in sight, follow its last target,
 * attack a building or move at random. Attack and OnHit play sounds, and OnDiscovered may have a
 * hunter shout.
 */
using Selnotor.Ghostcontrol.Management;
using Garvetra.Pathfinding.Core;
using UnityEngine;

namespace Selnotor.Ghostcontrol.GameMechanics
{
    public class HalloweenSpirit : BasicGhost
    {
        private const int uuid = 120;
        public HalloweenSpirit()
        {
        }

        public override void Act()
        {
            base.Act();
            // A negative AP count zeroes AP and MP, clears NPCActive and ends the turn; this guard
            // runs before failedHunter exists.
            if (Profile.CurrentAPs < 0) { Debug.Log("PROBLEM GEIST"); Profile.CurrentAPs = 0; Profile.CurrentMPs = 0; GameManager.RemoveState(GameManager.GameState.NPCActive); return; }
            bool failedHunter = false;
            if (Profile.firstAction)
            {
                Profile.TrapCheck = true;
                Profile.firstAction = false;
                if (GameManager.BattleManager.Traps.TryTrapCurrentGhost(this)) { return; }
                if (Profile.Electrified > 0) { GameManager.BattleManager.Abilities.Electrified(this, Profile.Electrified); }
            }
            // Fleeing is tried only when a trap fired and blockFleeing is false. Success clears
            // hasAttackedLastRound so the next turn does not chase the old target; a failed flee
            // continues with the checks below.
            if (Profile.trapTriggered && !Profile.blockFleeing && GameManager.BattleManager.BehaviourActions.Flee(Profile.trapPosition, this)){ 
				Profile.hasAttackedLastRound = false; 
				return; }
			if (Profile.wasHit)
			{
				if (GameManager.BattleManager.BehaviourActions.ApproachAndAttack(FieldPosition.GridPosition, this))
				{ return; }
				failedHunter = true;
			}
			// Skipped after a failed counterattack on a hit, so a second identical approach is not
			// attempted.
			if (!failedHunter && Profile.hasAttackedLastRound)
			{
				if (GameManager.BattleManager.BehaviourActions.ApproachAndAttack(FieldPosition.GridPosition, this))
				{ return; }
				failedHunter = true;
			}

            if (GameManager.GameTimeSimulator.IsNighttime)
            {
                // GetRoom reports success through its return value; a false result throws an
                // exception rather than continuing with a missing room.
                var itemRoom = GameManager.Level.GetRoom(FieldPosition.GridPosition, out var room);

                if (!itemRoom) { throw new System.Exception("Raum nicht gefunden (geist!)"); }
                
                if (room.Data.IsLit)
                {
                    // A successful light switch costs one AP through ConsumeAP and ends the turn.
                    // Lights are only ever turned off here, never on.
                    if (GameManager.BattleManager.BehaviourActions.switchRoomLight(false, FieldPosition.GridPosition, room, this)) { Profile.ConsumeAP(); Profile.hasAttackedLastRound = false; return; } 
                }
            }
            // Example sight range: 3 movement points and reach 2 give 3 + 1 + 2 + 2 = 8.
            if (!failedHunter && Profile.checkIfHunterNearbyAndInSight(Profile._movementPoints + 1 + Profile._attackReach + 2, out var transform))
			{
				if (GameManager.BattleManager.BehaviourActions.ApproachAndAttack(FieldPosition.GridPosition, this))
				{ return; }
				failedHunter = true;
			}

            // A failed follow-up path does not end the turn; control continues to the building
            // attack or random move.
            if (Profile.hasAttackedLastRound)
            {
                var filter = new FilterEdges<EdgeData, VertexData>(PathFindingFilter.EdgeFilterBlockWallsAndDecoration);
                var vertex = new FilterVertex<VertexData>(PathFindingFilter.VertexFilterBlockAllButHunter);
                if (Profile.MoveToField(FieldPosition.GridPosition, Profile.targetPosition, 99, filter, vertex))
                {
                    return;
                }
            }
            Profile.hasAttackedLastRound = false;
            if (Profile.CurrentAPs < 2)
            {
                if (GameManager.BattleManager.BehaviourActions.attackBuilding(this))
                { return; }
            }
            GameManager.BattleManager.BehaviourActions.RandomMove(FieldPosition.GridPosition, this);
        }

        public override void Attack(Management.Hunter hunter, bool specialAttack = false)
        {
            // hasAttacked guards the sound, so it plays on the first attack only; base.Attack
            // still runs every time.
            if (!Profile.hasAttacked)
            {
                GameManager.SoundManager.PlayRandom2DSound(GameManager.SoundManager.HalloweenSpiritAttack, ref GameManager.SoundManager.PreloadedAttack, uuid);
                Profile.hasAttacked = true;
            }
            base.Attack(hunter, specialAttack);
        }

        public override void OnCaught()
        {
            GameManager.SoundManager.PlayRandom2DSound(GameManager.SoundManager.SuckedNeutral, ref GameManager.SoundManager.PreloadedSucked);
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
            GameManager.SoundManager.PlayRandom2DSound(GameManager.SoundManager.HalloweenSpiritHit, ref GameManager.SoundManager.PreloadedHit, uuid);
        }

        public override void OnDiscovered() {
            // Limited to one shout per 3 seconds across ghosts, with the shout firing on 11 of the
            // 101 values from Random.Range(0, 101). Three shout types are shuffled here, so the
            // Halloween line is one of three candidates.
            if (Time.time > GameManager.BattleManager.shoutoutLimiter) { if (Random.Range(0, 101) <= 10)
                {
                    var tempList = new System.Collections.Generic.List<ShoutoutType>();
                    GameManager.BattleManager.shoutoutLimiter = Time.time + 3f;
                    int randomHunter = UnityEngine.Random.Range(0, GameManager.BattleManager.Hunters.Count); tempList.Add(ShoutoutType.Discovered); tempList.Add(ShoutoutType.Discovered_Ghost); tempList.Add(ShoutoutType.Halloween); Garvetra.Helper.Collections.Shuffle(tempList); GameManager.BattleManager.Hunters[randomHunter].hunter.Shoutout(GameManager.BattleManager.Hunters[randomHunter].Profile.Gender, tempList[0], true);
                }
            } }

        public override void Prepare()
        {
            // The profile is loaded before RefreshAP so the AP refresh works on this ghost's
            // loaded data; no special ability is added.
            Profile.Load((int)GhostType.HalloweenSpirit);
            Profile.RefreshAP();
            base.Prepare();
        }
    }
}
