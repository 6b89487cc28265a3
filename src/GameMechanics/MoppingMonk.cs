/*
 * Drives a cleaning ghost that walks to a random reachable trash item each turn. Whenever it
 * finishes a path node, it leaves a puddle and removes any trash on that cell. When no trash can
 * be reached, it fights nearby hunters or wanders. On level 16 it gets more life and tries to
 * position itself next to a hunter on alternate full-AP turns. Once its life drops to 20 or less,
 * OnHit sets dieNextRound, and from then on Act hands each turn to MonkLevelDone. That method
 * walks the monk to a fixed cell, removes it and triggers the level check.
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
	public class MoppingMonk : BasicGhost
	{
		/// <summary>
		/// Controls the level-16 positioning. It is cleared after a hunter is found and set again
		/// on the next 2-AP turn that skips positioning, so attempts happen at most every other
		/// such turn.
		/// </summary>
		private bool positionYourselfNextRound = true;
		private const int uuid = 300;
		static Dictionary<string,int> ss;
		static Dictionary<string, int> st;
		public override void Act()
		{

			// Movement points are zeroed at the start of every turn, before any other step.
			Profile.CurrentMPs = 0;

			// Set by OnHit on level 16. Act does not clear it, so each later turn goes straight to
			// MonkLevelDone.
			if (Profile.dieNextRound== true)
			{
				Debug.Log("die now");
				MonkLevelDone();
				return;
			}
		
			if (Profile.CurrentAPs < 0)
			{
				Debug.Log("PROBLEM GEIST");
				Profile.CurrentAPs = 0;
				Profile.CurrentMPs = 0;
				GameManager.RemoveState(GameManager.GameState.NPCActive);
				return;
			}

			base.Act();

			if (Profile.firstAction == true)
			{
				Profile.TrapCheck = true;
				Profile.firstAction = false;

				if (GameManager.BattleManager.Traps.TryTrapCurrentGhost(this))
					return;

				if (Profile.Electrified > 0)
					GameManager.BattleManager.Abilities.Electrified(this, Profile.Electrified);

				// When the monk is seen, Range(1, 15) yields 1..14. That picks one of the
				// localized lines and the matching voice clip at index - 1, which is 0..13.
				if (Profile.IsSighted)
				{
					int index = UnityEngine.Random.Range(1,15);

					string res= GameManager.Localization.GetShoutoutString("SCTMoppingMonk" + index);
                   
					GameManager.SoundManager.Play2DSound(GameManager.SoundManager.Monk[index - 1], SoundGroup.Voice);
                   
                    GameManager.ScrollingCombatText.HUDTextTransformed(String.Format("{0}", res), this.GameObject.transform.position, Color.yellow, "egal", 1f);

				}
			}



			// Shuffling makes the target random. The first trash that MoveToField reaches under
			// the walls-and-decoration edge filter ends the turn; otherwise the loop tries the
			// next one.
			if (GameManager.BattleManager.Trash.Count > 0)
			{
				GameManager.BattleManager.Trash.Shuffle();
				foreach (TimedObject trash in GameManager.BattleManager.Trash)
				{

					FilterEdges<EdgeData, VertexData> edgeFilter = new FilterEdges<EdgeData, VertexData>(PathFindingFilter.EdgeFilterBlockWallsAndDecoration);
					FilterVertex<VertexData> vertexFilter = new FilterVertex<VertexData>(PathFindingFilter.VertexFilterBlockAll);

					//Continue if no path was found
					if (Profile.MoveToField(FieldPosition.GridPosition, trash.FieldPosition, 99, edgeFilter, vertexFilter))
						return;

				}
			}

			Management.Hunter hunter;
			if (Profile.CurrentAPs == 2)
			{
				if (GameManager.Level.LevelID == 16 && positionYourselfNextRound)
				{
					if (Profile.checkIfHunterNearbyAndInSight(999, out hunter, false, false))
					{
						positionYourselfNextRound = false;
						char[] nameChars = GameManager.Pathfinding.Grid[hunter.Position.data.GridPosition.Y][hunter.Position.data.GridPosition.X].name.ToCharArray();
						Vector2i nextPos = new Vector2i(0, 0);

						if (nameChars[0] == 'C' || nameChars[0] == 'D' || nameChars[0] == 'E' || nameChars[0] == 'F' || nameChars[0] == 'G' || nameChars[0] == 'H')
                        {
							nextPos = new Vector2i(hunter.Position.data.GridPosition.X- 1, hunter.Position.data.GridPosition.Y - 1);
						}
						else if (nameChars[0] == 'I' || nameChars[0] == 'J' || nameChars[0] == 'K' || nameChars[0] == 'L' || nameChars[0] == 'M' || nameChars[0] == 'N')
                        {
							nextPos = new Vector2i(hunter.Position.data.GridPosition.X + 1, hunter.Position.data.GridPosition.Y + 1);
						}
                        
                        FilterEdges<EdgeData, VertexData> edgeFilter = new FilterEdges<EdgeData, VertexData>(PathFindingFilter.EdgeFilterBlockWallsAndDecoration);
                        FilterVertex<VertexData> vertexFilter = new FilterVertex<VertexData>(PathFindingFilter.VertexFilterBlockAll);
						// The monk moves only to a cell that exists and has a non-zero layer. A
						// failed move logs and falls through to the attack checks.
						if (GameManager.Pathfinding.Grid[nextPos.Y][nextPos.X] != null && GameManager.Pathfinding.Grid[nextPos.Y][nextPos.X].layer != 0)
                        {
							if(GameManager.Pathfinding.Grid[nextPos.Y][nextPos.X].layer != 0 && Profile.MoveToField(FieldPosition.GridPosition, nextPos, 99999, edgeFilter, vertexFilter))
								return;
							Debug.Log("Keine positionierung gefunden!");
						}

                    }
                }
                else
                {
					positionYourselfNextRound = true;
				}


				// Within 3 the monk attacks at once. Otherwise a hunter inside movement + 1 +
				// reach + 2 is charged with ApproachAndAttack.
				if (Profile.checkIfHunterNearbyAndInSight(3, out hunter, false, false))
				{
					Attack(hunter);
					return;
				}
				//Contact, but now in one round, Charge until battle
				if (Profile.checkIfHunterNearbyAndInSight(Profile._movementPoints + 1 + Profile._attackReach + 2, out hunter, false, false) && GameManager.BattleManager.BehaviourActions.ApproachAndAttack(FieldPosition.GridPosition, this, true))
					return;
            }
            else
            {

				// With any AP count other than 2 the monk does not move toward hunters. Within 3
				// it makes a normal attack, and within reach + 2 the special attack.
				if (Profile.checkIfHunterNearbyAndInSight(3, out hunter, false, false))
				{
					Attack(hunter);
					return;
				}
				else if (Profile.checkIfHunterNearbyAndInSight(Profile._attackReach + 2, out hunter, false, false))
				{
					Attack(hunter, true);
					return;
				}
			}

			// Reached when no trash, positioning or attack step returned.
			GameManager.BattleManager.BehaviourActions.RandomMove(FieldPosition.GridPosition, this);
		}

		/// <summary>
		/// Forces the final exit. It re-adds NPCTurn and NPCActive, grants 99 MPs and APs plus
		/// forced movement, and uses filters that block nothing so any path works. If the monk
		/// already stands on (39, 57), it frees the cell, destroys its object after a second,
		/// empties the ghost list and asks for a level check in 3 seconds. Otherwise it starts the
		/// move there. The achievement call runs on every invocation.
		/// </summary>
		public void MonkLevelDone()
		{
			Debug.Log("monk level done");
			GameManager.AddState(GameManager.GameState.NPCTurn);
			GameManager.AddState(GameManager.GameState.NPCActive);
			Profile.CurrentMPs = 99;
			Profile.CurrentAPs = 99;
			Profile.forcedMovement = true;
			FilterEdges<EdgeData, VertexData> edgeFilter = new FilterEdges<EdgeData, VertexData>(PathFindingFilter.EdgeFilterBlockNothing);
			FilterVertex<VertexData> vertexFilter = new FilterVertex<VertexData>(PathFindingFilter.VertexFilterBlockNothing);
			if (this.FieldPosition.GridPosition.Equals(new Vector2i(39, 57)))
			{
				this.FieldPosition.BlockedByEntity.RemoveWhere((int i) => i == base.ID);
				UnityEngine.Object.Destroy(this.GameObject, 1f);
				GameManager.BattleManager.Ghosts.Clear();
				GameManager.BattleManager.CheckLevelStateInSomeSeconds(3);
			}
			else
			{
				Profile.MoveToField(base.FieldPosition.GridPosition, new Vector2i(39, 57), 9999, edgeFilter, vertexFilter);
			}
			GameManager.AchievementController.AchievementMonk();
		}


        private void scaleUpdate(Vector3 value)
        {
			GameManager.BattleManager.Ghosts[0].GameObject.transform.localScale = value;
		}

        public override void Attack(Management.Hunter hunter, bool specialAttack = false)
		{
            // hasAttacked is set on the first attack, and base.Attack runs every time.
            if (!Profile.hasAttacked)
            {
				Profile.hasAttacked = true;
			}

			base.Attack(hunter, specialAttack);
		}

		public override void OnCaught()
		{
			GameManager.SoundManager.PlayRandom2DSound(GameManager.SoundManager.SuckedDark, ref GameManager.SoundManager.PreloadedSucked, 20, SoundGroup.Effects);
			if (GameManager.ContainsState(GameManager.GameState.NPCActive))
			{
				GameManager.RemoveState(GameManager.GameState.NPCActive);
			}
		}

		/// <summary>
		/// Called after each path node. A puddle is left on the cell, and if trash lies there the
		/// first match is destroyed and removed, so walking over trash while moving toward it
		/// collects it.
		/// </summary>
		public override void ActionOnNodeFinished()
		{
			GameManager.BattleManager.createPuddle(this.FieldPosition.GridPosition, false);
			if (GameManager.BattleManager.Trash.Any(delegate (TimedObject trash)
			{
				bool sameColumn = trash.FieldPosition.X == this.FieldPosition.GridPosition.X;
				return sameColumn && trash.FieldPosition.Y == this.FieldPosition.GridPosition.Y;
			}))
			{
				// Index 0 cannot be out of range because Any just confirmed a match on this cell.
				TimedObject timedObject = (from trash in GameManager.BattleManager.Trash
										   where trash.FieldPosition.X == this.FieldPosition.GridPosition.X && trash.FieldPosition.Y == this.FieldPosition.GridPosition.Y
										   select trash).ToList<TimedObject>()[0];
				UnityEngine.Object.Destroy(timedObject.GameObject);
				GameManager.BattleManager.Trash.Remove(timedObject);
			}
		}

		public override void OnHit()
		{
			// On level 16, a hit that leaves 20 life or less makes the next Act start
			// MonkLevelDone instead of fighting.
			if (Profile.life <= 20 && GameManager.Level.LevelID == 16)
			{
				this.Profile.dieNextRound = true;
			}
		}

		public override void OnDiscovered()
		{
			// Uses the shared 3 second cooldown and an 11 in 101 chance, then picks one of two
			// shoutout types for a random hunter.
			if (Time.time > GameManager.BattleManager.shoutoutLimiter)
			{
				if (UnityEngine.Random.Range(0, 101) <= 10)
				{
					List<ShoutoutType> list = new List<ShoutoutType>();
					GameManager.BattleManager.shoutoutLimiter = Time.time + 3f;
					int index = UnityEngine.Random.Range(0, GameManager.BattleManager.Hunters.Count);
					list.Add(ShoutoutType.Discovered);
					list.Add(ShoutoutType.Discovered_Ghost);
					list.Shuffle<ShoutoutType>();
					GameManager.BattleManager.Hunters[index].hunter.Shoutout(GameManager.BattleManager.Hunters[index].Profile.Gender, list[0], true);
				}
			}
		}

		public override void Prepare()
		{
			Profile.Load(15);
			// Life is set after Load, so it replaces the loaded value. A difficulty string
			// matching none of the cases keeps the loaded life. Level 16 uses the larger values.
			if (GameManager.Level.LevelID == 16)
			{
				switch (GameManager.BattleManager.difficulty)
				{
					case "leicht":
						Profile.life = 200;
						break;
					case "mittel":
						Profile.life = 300;
						break;
					case "schwer":
						Profile.life = 400;
						break;
				}
			}
			else
			{
				switch (GameManager.BattleManager.difficulty)
				{
					case "leicht":
						Profile.life = 66;
						break;
					case "mittel":
						Profile.life = 99;
						break;
					case "schwer":
						Profile.life = 123;
						break;
				}
			}
			Profile.RefreshAP();
			Profile.Abilities.Add(new GhostSpecialAbility("PushMelee", false, 4));
			Profile.Abilities.Add(new GhostSpecialAbility("PushRanged", false, 3));
			base.Prepare();
		}
	}
}
