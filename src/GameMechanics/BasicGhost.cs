/*
 * Abstract base for battle ghosts. Act marks the ghost as the battle manager's current ghost.
 * Attack resolves a hunter attack as a hit, with damage and follow-up effects, or as a miss that
 * scatters onto a nearby cell. Prepare resets movement points, hooks the profile's node-finished
 * event, and may promote the ghost to a captain with one random special ability and more life.
 * Subclasses fill in the reactions and the per-node action, and all shared state is reached
 * through the static GameManager.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Selnotor.Ghostcontrol.Management;
using Selnotor.Ghostcontrol.Entities;
using Garvetra.Core;
using Garvetra.Pathfinding.Core;
using Garvetra.Helper;
using Garvetra.DataStructures;

namespace Selnotor.Ghostcontrol.GameMechanics
{
	public abstract class BasicGhost
	{
		#region Properties

		/// <summary>
		/// ID field
		/// </summary>
		public int ID;
		
		/// <summary>
		/// Gameobject that can be instantiated
		/// </summary>
		public GameObject GameObject;

		/// <summary>
		/// Vertex that marks his field position
		/// </summary>
		public VertexData FieldPosition;
		
		/// <summary>
		/// Profile gives him his stats
		/// </summary>
		public GhostProfile Profile;

		#endregion

		#region Methods
		/// <summary>
		/// Protected, so only subclasses can create instances.
		/// </summary>
		protected BasicGhost() { }
		
		/// <summary>
		/// Main action function
		/// </summary>
		public virtual void Act()
		{
			// Subclass overrides that skip this base call leave CurrentGhost pointing at the
			// previous ghost.
			GameManager.BattleManager.CurrentGhost = this;
		}
		
		/// <summary>
		/// Function if the ghost has captured enough mps or countered the hunters fear successive
		/// </summary>
		public abstract void OnCaught();

		/// <summary>
		/// Function when ghost is hit by something
		/// </summary>
		public abstract void OnHit();

		/// <summary>
		/// Function if the ghost has discovered the hunter
		/// </summary>
		public abstract void OnDiscovered();

		/// <summary>
		/// Attacks any hunter near him
		/// </summary>
		/// <param name="hunter">The hunter he wants to attack</param>
		/// <param name="specialAttack">if uses normal or aoe attack</param>
		public virtual void Attack(Management.Hunter hunter, bool specialAttack = false)
		{
			// These bookkeeping steps run before the hit roll, so a miss still costs AP, marks the
			// attack and clears the NPCActive state.
			Profile.hasAttackedLastRound = true;
			Profile.ConsumeAP();
			Profile.AttackField(hunter.Position.data.GridPosition);
			GameManager.RemoveState(GameManager.GameState.NPCActive);

			// An integer Range(1,101) returns 1 to 100, and a hit needs a roll below hitChance;
			// hitChance 100 therefore hits on rolls 1 to 99.
			if (UnityEngine.Random.Range(1,101) < Profile.hitChance)
			{
				int bonusDamage = 0;
				// One extra damage applies only when the night-active ability applies to this
				// ghost and the room at its own field is not lit.
				if (GameManager.BattleManager.Abilities.NightActiveBonus(this))
				{
					RoomEntity enterRoom;
					GameManager.Level.GetRoom(FieldPosition.GridPosition, out enterRoom);
					if (!enterRoom.Data.IsLit)
					{
						bonusDamage = 1;
					}
				}

				int pull = Profile.Pull;
				int push;
				int damage;

				// A special attack uses special damage with ranged push, a normal one uses normal
				// damage with melee push; e.g. damageHumans 3 in a dark room gives 4.
				if (specialAttack)
				{
					damage = Profile.damageHumansSpecial + bonusDamage;
					push = Profile.rangedPush;
				}
				else
				{
					damage = Profile.damageHumans + bonusDamage;
					push = Profile.meleePush;
				}
				int stun = Profile.Stun;


				// Only the last space-separated word of the hunter's name is logged, so a
				// three-word name logs just its third word.
				GameManager.BattleLog.Add(Profile.LocalizedGhostType +
				                          GameManager.Localization.GetString("BattlelogHits") +
				                          hunter.Profile.Name.Split(' ')[(hunter.Profile.Name.Split(' ').Count()-1)] +
				                          GameManager.Localization.GetString("BattlelogWith")+damage+
				                          GameManager.Localization.GetString("BattlelogDamage"),Color.yellow);
				// Push, pull, stun and fork are applied only when TakeDamage returns false.
				if (!hunter.Profile.TakeDamage(damage, hunter, true))
				{
					// Push wins over pull: pull is tried only when push is zero or less, and both
					// results are ignored.
					if (push > 0)
					{
						if (GameManager.BattleManager.Abilities.Push(FieldPosition.GridPosition, hunter.Position.data.GridPosition,
						                                             push, this))
						{}
					}
					else if (pull > 0)
					{
						if (GameManager.BattleManager.Abilities.Pull(FieldPosition.GridPosition, hunter.Position.data.GridPosition,
						                                             pull, this))
						{}
					}
					// Stun is independent of push and pull, and is logged only when Abilities.Stun
					// returns true.
					if (stun > 0)
					{
						if (GameManager.BattleManager.Abilities.Stun(hunter.Position.data.GridPosition, stun, this))
						{
							GameManager.BattleLog.Add(Profile.LocalizedGhostType+
							                          GameManager.Localization.GetString("BattlelogStun")+".",Color.yellow);
						}
					}
					if (Profile.Abilities.Any(a => a.Suffix.Equals("Forking")))
					{
						// Single throws if the profile holds more than one Forking ability; Any
						// above guarantees at least one.
						if (GameManager.BattleManager.Abilities.Fork(hunter.Position.data.GridPosition,damage,Profile.Abilities.Single(a => a.Suffix.Equals("Forking")).Amount))
						{}
					}
				}
			}
			else
			{
				// Miss branch: the line of sight runs from the battle manager's current hunter to
				// this ghost, and candidate impact cells are built around it.
				Vertex<VertexData> ghostVertex;
				GameManager.Pathfinding.FieldPositionToVertex(FieldPosition.GridPosition, out ghostVertex);

				Vertex<VertexData> hunterVertex;
				GameManager.Pathfinding.FieldPositionToVertex(GameManager.BattleManager.CurrentHunter.Position.data.GridPosition, out hunterVertex);
				List<Vector2i> line = GameManager.LineOfSight.GetLineOfSight(hunterVertex.data.GridPosition, ghostVertex.data.GridPosition);

				// With no line the method logs and returns, so no impact cell is chosen and no
				// miss is logged.
				if (line.Count <= 0)
				{
					Debug.Log("FEHLER im LoS!");
					return;
				}
				else if (line.Count > 2)
				{
					// With more than two cells the first and last entries are dropped, e.g. 5
					// cells become 3; one or two cells are kept as they are.
					line.RemoveAt(line.Count - 1);
					line.RemoveAt(0);
				}

				// Eight cells around the ghost are appended: the four diagonals and the four cells
				// two steps away on each axis.
				line.Add(new Vector2i(ghostVertex.data.GridPosition.X + 1, ghostVertex.data.GridPosition.Y + 1));
				line.Add(new Vector2i(ghostVertex.data.GridPosition.X + 1, ghostVertex.data.GridPosition.Y - 1));
				line.Add(new Vector2i(ghostVertex.data.GridPosition.X - 1, ghostVertex.data.GridPosition.Y + 1));
				line.Add(new Vector2i(ghostVertex.data.GridPosition.X - 1, ghostVertex.data.GridPosition.Y - 1));
				line.Add(new Vector2i(ghostVertex.data.GridPosition.X - 2, ghostVertex.data.GridPosition.Y));
				line.Add(new Vector2i(ghostVertex.data.GridPosition.X + 2, ghostVertex.data.GridPosition.Y));
				line.Add(new Vector2i(ghostVertex.data.GridPosition.X, ghostVertex.data.GridPosition.Y + 2));
				line.Add(new Vector2i(ghostVertex.data.GridPosition.X, ghostVertex.data.GridPosition.Y - 2));

				var target = new WeightedPicker<Vector2i>();
				for (int i = 0; i < line.Count; ++i)
				{
					// i > Count - 9 selects exactly the eight appended cells, e.g. with Count 11
					// indices 3 to 10, which weigh 50 against 30 for line cells.
					if (i > line.Count - 9)
					{
						// The grid is indexed [Y][X]; cells that are null or on layer 0 are never
						// candidates.
						if (GameManager.Pathfinding.Grid[line[i].Y][line[i].X] != null && GameManager.Pathfinding.Grid[line[i].Y][line[i].X].layer != 0)
						{
							target.Add(line[i], 50f);
						}
					}
					else
					{
						if (GameManager.Pathfinding.Grid[line[i].Y][line[i].X] != null && GameManager.Pathfinding.Grid[line[i].Y][line[i].X].layer != 0)
						{
							target.Add(line[i], 30f);
						}
					}
				}

				// The weighted pick makes a cell next to the ghost more likely than a cell on the
				// line.
				Vector2i targetPosition = target.Pick();

				GameObject target3 = GameManager.Pathfinding.Grid[targetPosition.Y][targetPosition.X].gameObject;

				if (Entities.Room.FieldHasWall(target3))
				{
					GameManager.SoundManager.Play2DSound(GameManager.SoundManager.hitWall, SoundGroup.Effects);
				}

				// A destroyable decoration at the impact cell takes object damage through a
				// coroutine; the miss is logged only when there is none.
				if (GameManager.BattleManager.DestroyableDecoration.ContainsKey(targetPosition))
				{
					Coroutiner.StartCoroutine(GameManager.BattleManager.damageSurrounding(targetPosition, Profile.damageObjects));
				}
				else
				{
					GameManager.BattleLog.Add(Profile.LocalizedGhostType+GameManager.Localization.GetString("BattlelogMisses")+
					                          hunter.Profile.Name.Split(' ')[(hunter.Profile.Name.Split(' ').Count()-1)]+".",Color.yellow);
				}
			}
		}

		/// <summary>
		/// Handler for the profile's node-finished event: a Dripping ghost leaves a puddle on its
		/// current field before the subclass action runs.
		/// </summary>
		void OnNodeFinishedAction()
		{
			if(Profile.Abilities.Any(a => a.Suffix.Equals("Dripping")))
				GameManager.BattleManager.createPuddle(FieldPosition.GridPosition, false);

			ActionOnNodeFinished();
		}

		public abstract void ActionOnNodeFinished();

		/// <summary>
		/// Get ready for next action
		/// </summary>
		public virtual void Prepare()
		{
			Profile.OnNodeFinishedAction += OnNodeFinishedAction;
			// Movement points restart at zero on every preparation.
			Profile.CurrentMPs = 0;
			
			// The listed ghost types, and any tutorial level, never become captains.
			if (Profile.ghostType == GhostType.Renderman|| Profile.ghostType == GhostType.TeaRex|| Profile.ghostType == GhostType.TeaRexling ||
			    Profile.ghostType == GhostType.Pestling ||Profile.ghostType == GhostType.MoppingMonk || Profile.ghostType == GhostType.Swarmling ||GameManager.BattleManager.tutorialLevel)
			{
				return;
			}
			
			// Missions won this phase must reach 3 on leicht, 2 on mittel and 1 on schwer; any
			// other difficulty string skips this gate.
			if (GameManager.BattleManager.difficulty.Equals("leicht"))
			{
				if (GameManager.Statistics.MissionsWonThisPhase < 3)
					return;
			}
			else if (GameManager.BattleManager.difficulty.Equals("mittel"))
			{
				if (GameManager.Statistics.MissionsWonThisPhase < 2)
					return;
			}
			else if (GameManager.BattleManager.difficulty.Equals("schwer"))
			{
				if (GameManager.Statistics.MissionsWonThisPhase < 1)
					return;
			}

			int chance;

			if (GameManager.BattleManager.difficulty.Equals("leicht"))
			{
				chance = 80;
			}
			else if (GameManager.BattleManager.difficulty.Equals("mittel"))
			{
				chance = 70;
			}
			else
			{
				chance = 60;
			}
			// The roll is 0 to 100, so a captain needs more than the threshold: 20 of 101 rolls on
			// leicht, 30 on mittel, 40 otherwise.
			if (UnityEngine.Random.Range(0, 101) > chance)
			{
				Profile.IsCaptain = true;
				List<GhostSpecialAbility> abilities = new List<GhostSpecialAbility>();
				
				// Phases One and Two use smaller random amounts (Range(1,4) gives 1 to 3); later
				// phases use up to 5 and add Burning and Dripping.
				if (GameManager.Phase ==GameManager.GamePhase.One || GameManager.Phase ==GameManager.GamePhase.Two)
				{
					if (Profile.ghostType != GhostType.Screamer)
					{
						abilities.Add(new GhostSpecialAbility("Screaming", true, UnityEngine.Random.Range(1, 4)));
					}
					abilities.Add(new GhostSpecialAbility("Alluring", true, UnityEngine.Random.Range(1, 4)));
					abilities.Add(new GhostSpecialAbility("Stunning", true, 1));
					abilities.Add(new GhostSpecialAbility("Teleporting", true, 0));
					abilities.Add(new GhostSpecialAbility("Forking", true, 1));
					abilities.Add(new GhostSpecialAbility("Electrified", true, 4));
					// ExtraHealth is a multiple of ten from 10 to 50.
					abilities.Add(new GhostSpecialAbility("ExtraHealth", true,  UnityEngine.Random.Range(1, 6)*10));
					if (Profile.ghostType != GhostType.FeebleApparition)
					{
						// The Evasive amount is 10 times the phase's integer value.
						abilities.Add(new GhostSpecialAbility("Evasive", true,  10 * (int)GameManager.Phase));
					}
				}
				else
				{
					if (Profile.ghostType != GhostType.Screamer)
					{
						abilities.Add(new GhostSpecialAbility("Screaming", true, UnityEngine.Random.Range(1, 6)));
					}
					abilities.Add(new GhostSpecialAbility("Alluring", true, UnityEngine.Random.Range(1, 6)));
					if (Profile.ghostType != GhostType.FireSpirit)
					{
						abilities.Add(new GhostSpecialAbility("Burning", true, 0));
					}
					abilities.Add(new GhostSpecialAbility("Forking", true, UnityEngine.Random.Range(1, 4)));
					abilities.Add(new GhostSpecialAbility("Stunning", true, UnityEngine.Random.Range(1, 4)));
					abilities.Add(new GhostSpecialAbility("Teleporting", true, 0));
					abilities.Add(new GhostSpecialAbility("Electrified", true, 4));
					abilities.Add(new GhostSpecialAbility("ExtraHealth", true, UnityEngine.Random.Range(1, 6) * 10));
					abilities.Add(new GhostSpecialAbility("Dripping", true, 0));
					if (Profile.ghostType != GhostType.FeebleApparition)
					{
						abilities.Add(new GhostSpecialAbility("Evasive", true,   10 * (int)GameManager.Phase));
					}
				}
				
				
				
				// After shuffling, only the first ability of the pool is granted.
				abilities.Shuffle();
				Profile.Abilities.Add(abilities[0]);
				// The life multiplier is 1 plus a difficulty term (zero on leicht) plus
				// ExtraHealth/100; e.g. mittel, phase value 2, ExtraHealth 30 and life 10 give 1.7
				// and life 17.
				float difficulty = 0;
				if (GameManager.BattleManager.difficulty.Equals("mittel"))
				{
					difficulty = 0.2f * (int)GameManager.Phase;
				}
				else if (GameManager.BattleManager.difficulty.Equals("schwer"))
				{
					difficulty = 0.3f * (int)GameManager.Phase;
				}
				
				float life = 0;

				if (abilities[0].Suffix.Equals("ExtraHealth"))
				{
					life = abilities[0].Amount;
					life /= 100;
				}

				life += 1 +difficulty;
				life = Profile.life * life;
				// Rounding up means any fractional gain counts, e.g. 7 × 1.3 = 9.1 becomes 10.
				Profile.life = Mathf.CeilToInt(life);
				}
			}
		#endregion
		
		
		
		
		public void Tutorial1()
		{
			// With the roll in Attack, hitChance 100 hits on 99 of 100 rolls; the scripted target
			// is grid cell (41,57).
			Profile.hitChance = 100;
			GameManager.BattleManager.BehaviourActions.attackBuildingTutorial1(this, new Vector2i(41,57));
		}


		public void Tutorial2()
		{
			// Moves the ghost randomly from its current field.
			GameManager.BattleManager.BehaviourActions.RandomMove(FieldPosition.GridPosition, this);
		}
		
		/// <summary>
		/// Sets and resizes the bubble text, fades it in over 0.5 s, then a second tween fades it
		/// out after a 4 s delay; both tweens drive UpdateShoutoutAlpha on the profile's
		/// GameObject.
		/// </summary>
		public void ShoutoutBubble(string text)
		{
			Profile.ShoutoutSizer.ContentLabel.text = text;
			Profile.ShoutoutSizer.Resize();
			iTween.ValueTo(Profile.gameObject, iTween.Hash("from", 0.0f, "to", 1.0f, "time", 0.5f,
				                                               "onupdate", "UpdateShoutoutAlpha"));
			iTween.ValueTo(Profile.gameObject, iTween.Hash("from", 1.0f, "to", 0.0f, "delay", 4.0f, "time", 0.5f,
			                                               "onupdate", "UpdateShoutoutAlpha"));
		}


	}
}
