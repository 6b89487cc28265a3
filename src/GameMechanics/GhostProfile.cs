using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using SimpleSQL;
using Selnotor.Ghostcontrol.Management;
using Selnotor.Ghostcontrol.Entities;
using Garvetra.Core;
using Garvetra.Helper;
using Garvetra.Pathfinding.Core;

namespace Selnotor.Ghostcontrol.GameMechanics
{
	/// <summary>
	/// Stats, action points and movement of a ghost; sits on every ghost prefab, the ghost's counterpart of the hunter's profile
	/// </summary>
	public class GhostProfile : MonoBehaviour
	{
		#region Properties

		/// <summary>
		/// Ghost that this profile belongs to
		/// </summary>
		public BasicGhost ghost;

		/// <summary>
		/// Set by Load from the same id that selected the database row.
		/// </summary>
		public GhostType ghostType;

		/// <summary>
		/// Ectoplasm the ghost has left: shots lower it, a trap holds him if it is low enough
		/// </summary>
		public int life;
		public int _movementPoints;
		public int _attackReach;
		public int hitChance;
		public int damageHumans;
		public int damageHumansSpecial;
		public int damageObjects;
		public int EctoPointsValue;

		/// <summary>
		/// Game phase in which this kind of ghost shows up first
		/// </summary>
		public int appearanceLevel;
		public bool nightVision;

		/// <summary>
		/// Load replaces both this list and Combination with empty lists.
		/// </summary>
		public List<GhostSpecialAbility> Abilities = new List<GhostSpecialAbility>();

		/// <summary>
		/// Indices of the hunters that hit him with a combination weapon this round
		/// </summary>
		public List<int> Combination = new List<int>();

		/// <summary>
		/// RefreshAP sets this to 2, and ResetRound lowers it to 1 or 0 while he is stunned.
		/// ConsumeAP has no lower bound.
		/// </summary>
		public int CurrentAPs;
		public int CurrentMPs;

		public bool firstAction = true;
		public bool TrapCheck;
		public bool hasAttacked;
		public bool hasAttackedLastRound;
		public bool Attacking;
		public bool wasHit;
		public int wasHitByHunterIndex;
		public bool WasShot;
		public bool trapTriggered;
		public Vector2i trapPosition;
		public bool isFleeing;
		public bool blockFleeing;
		public bool forcedMovement;
		public bool dieNextRound;
		public int Stunned;

		public bool IsSighted;
		public bool Discovered;
		public bool isInvisible;
		public bool IsCaptain;

		public bool summoned;
		public BasicGhost summoner;

		/// <summary>
		/// Hunter he is after (-1: none) and where he has seen him last
		/// </summary>
		public int targetHunterIndex = -1;
		public Vector2i targetPosition;

		/// <summary>
		/// What he does when he arrives at the end of his path
		/// </summary>
		public Hunter.BattleAction currentAction = Hunter.BattleAction.Nothing;

		public Path<Vertex<VertexData>> Path;
		public float MovementSpeed = 0.5f;
		public Direction Facing = Direction.Right;
		public string CurrentAnimation = "Idle";

		public AutoSizeShoutoutBubble ShoutoutSizer;

		/// <summary>
		/// Raised on every field he reaches while walking
		/// </summary>
		public event NotifyEvent OnNodeFinishedAction;

		private int _currentNodeIndex;

		public string LocalizedGhostType
		{
			get { return GameManager.Localization.GetString(ghostType.ToString()); }
		}

		/// <summary>
		/// Sums the amounts of all abilities with either suffix; with no such ability it is 0.
		/// </summary>
		public int Evade
		{
			get { return AbilityAmount("Evade") + AbilityAmount("Evasive"); }
		}

		public int Pull
		{
			get { return AbilityAmount("Alluring"); }
		}

		public int Stun
		{
			get { return AbilityAmount("Stunning"); }
		}

		public int meleePush
		{
			get { return AbilityAmount("PushMelee") + AbilityAmount("Push"); }
		}

		public int rangedPush
		{
			get { return AbilityAmount("PushRanged"); }
		}

		/// <summary>
		/// Number of directions he discharges into at the start of his turn
		/// </summary>
		public int Electrified
		{
			get { return AbilityAmount("Electrified"); }
		}

		public bool nightActive
		{
			// Only the presence of the suffix counts; the amount is ignored.
			get { return Abilities.Any(a => a.Suffix.Equals("NightActive")); }
		}

		#endregion

		#region Methods

		/// <summary>
		/// Loads the stats of a kind of ghost from the game database
		/// </summary>
		/// <param name="ghostId">GhostID in the Ghosts table, the value of his GhostType</param>
		public void Load(int ghostId)
		{
			// Only the first row is read; the id must have a row in the table.
			SimpleDataRow row = GameManager.GameDb.QueryGeneric("SELECT * FROM Ghosts WHERE GhostID = ?", ghostId).rows[0];

			ghostType = (GhostType)ghostId;
			life = row.Get<int>("Life");
			_movementPoints = row.Get<int>("MovementPoints");
			_attackReach = row.Get<int>("AttackReach");
			hitChance = row.Get<int>("HitChance");
			damageHumans = row.Get<int>("DamageHumans");
			damageHumansSpecial = row.Get<int>("DamageHumansSpecial");
			damageObjects = row.Get<int>("DamageObjects");
			EctoPointsValue = row.Get<int>("EctoPoints");
			appearanceLevel = row.Get<int>("AppearanceLevel");
			// Stored as an integer; only 1 counts as night vision.
			nightVision = row.Get<int>("NightVision") == 1;

			// Anything added to Abilities before Load is lost, so ghost types add their abilities
			// after calling it.
			Abilities = new List<GhostSpecialAbility>();
			Combination = new List<int>();
		}

		private int AbilityAmount(string suffix)
		{
			// Abilities with the same suffix add up; for example, two "Evade" entries of 1 give 2.
			return Abilities.Where(a => a.Suffix.Equals(suffix)).Sum(a => a.Amount);
		}

		public void RefreshAP()
		{
			// Always 2 per round, independent of the loaded stats.
			CurrentAPs = 2;
		}

		public bool CanConsumeAP()
		{
			return CurrentAPs > 0;
		}

		public void ConsumeAP()
		{
			// Can go below 0; the ghosts' Act methods check for that.
			CurrentAPs--;
		}

		public void RefreshMP()
		{
			CurrentMPs = _movementPoints;
		}

		public bool CanConsumeMP()
		{
			return CurrentMPs > 0;
		}

		public void ConsumeMP()
		{
			CurrentMPs--;
		}

		/// <summary>
		/// Prepares him for the next ghost turn; a stun costs him one action point per point
		/// </summary>
		public void ResetRound()
		{
			// Each round a stun takes up to two points. For example, with Stunned 3 he gets 0 AP
			// and keeps 1 stun point, then the next round he gets 1 AP and ends with 0.
			if (Stunned >= 2)
			{
				Stunned -= 2;
				CurrentAPs = 0;
			}
			else if (Stunned == 1)
			{
				Stunned = 0;
				CurrentAPs = 1;
			}
			else
			{
				RefreshAP();
			}

			// Movement points start at 0, so his first walk of a round costs an action point in
			// MoveToField.
			CurrentMPs = 0;
			firstAction = true;
			TrapCheck = false;
			hasAttacked = false;
			Attacking = false;
			isFleeing = false;
			blockFleeing = false;
			forcedMovement = false;
			// wasHit, trapTriggered and hasAttackedLastRound are not reset here; they carry into
			// the next round.
			Combination.Clear();
		}

		/// <summary>
		/// Takes ectoplasm from him
		/// </summary>
		/// <returns>true if he was summoned and is destroyed by it</returns>
		public bool takeDamage(int damage)
		{
			// Life stops at 0, but the floating text shows the full damage.
			life = Mathf.Max(0, life - damage);
			GameManager.ScrollingCombatText.HUDTextTransformed("-" + damage, gameObject.transform.position, Color.red, "ghost");
			ghost.OnHit();

			// Only summoned ghosts report destruction; others stay at 0 life.
			return summoned && life <= 0;
		}

		/// <summary>
		/// Lets every trap try to catch him where he stands
		/// </summary>
		/// <returns>true if a trap caught or stunned him</returns>
		public bool checkTraps(bool ghostHasMoved = false)
		{
			// Tries the traps from the last to the first and stops at the first that succeeds.
			for (int i = GameManager.BattleManager.Traps.Count - 1; i >= 0; i--)
			{
				if (GameManager.BattleManager.Traps[i].TryTrapCurrentGhost(ghost, ghostHasMoved))
					return true;
			}
			return false;
		}

		/// <summary>
		/// Finds the nearest living hunter within range that he can see
		/// </summary>
		/// <param name="range">distance as the line of sight counts it, both fields included</param>
		/// <param name="hunter">the hunter found, or null</param>
		/// <param name="ignoreDoors">closed doors don't block his sight</param>
		/// <param name="ignoreDarkness">he sees in dark rooms as if they were lit</param>
		public bool checkIfHunterNearbyAndInSight(int range, out Management.Hunter hunter, bool ignoreDoors = false, bool ignoreDarkness = false)
		{
			hunter = null;
			int nearest = int.MaxValue;
			var edgeFilter = ignoreDoors
				? new FilterEdges<EdgeData, VertexData>(PathFindingFilter.EdgeFilterBlockWalls)
				: new FilterEdges<EdgeData, VertexData>(PathFindingFilter.EdgeFilterBlockWallsAndDoors);

			// Dead hunters are skipped. His own night vision or ignoreDarkness lets him see in
			// dark rooms.
			foreach (Management.Hunter current in GameManager.BattleManager.Hunters.Where(h => !h.Profile.isDead))
			{
				int distance;
				List<Vector2i> fields;
				if (GameManager.LineOfSight.HasLineOfSight(ghost.FieldPosition.GridPosition, current.Position.data.GridPosition,
				                                           out distance, out fields, edgeFilter, nightVision || ignoreDarkness)
				    && distance <= range && distance < nearest)
				{
					nearest = distance;
					hunter = current;
				}
			}
			return hunter != null;
		}

		/// <summary>
		/// Finds his way to the target and starts walking; a walk costs an action point when he has no movement points left
		/// </summary>
		/// <param name="maxCost">the longest way, in steps, he takes</param>
		/// <returns>false if there is no way</returns>
		public bool MoveToField(Vector2i start, Vector2i target, int maxCost, FilterEdges<EdgeData, VertexData> edgeFilter,
		                        FilterVertex<VertexData> vertexFilter)
		{
			// Graph vertices are found by the name "X,Y".
			Vertex<VertexData> v1 = GameManager.Pathfinding.Graph.FindFirst(string.Concat(start.X, ",", start.Y));
			Vertex<VertexData> v2 = GameManager.Pathfinding.Graph.FindFirst(string.Concat(target.X, ",", target.Y));
			if (v1 == null || v2 == null)
				return false;

			try
			{
				Path = GameManager.Pathfinding.Graph.AStar(v1, v2, 10, edgeFilter, vertexFilter,
				                                           GameManager.Pathfinding.ManhattanHeuristic);
			}
			catch (PathNotFoundException)
			{
				return false;
			}

			// The path includes his own field, so Count - 1 is the number of steps. For example, 4
			// vertices make 3 steps.
			if (Path.Count - 1 > maxCost)
				return false;

			// he stops in front of whoever stands at the end of the way
			while (Path.Count > 1 && FieldTaken(Path[Path.Count - 1]))
				Path.RemoveAt(Path.Count - 1);
			// He needs his own field plus a free first step. Trimming occupied fields can leave
			// only the start.
			if (Path.Count < 2 || FieldTaken(Path[1]))
				return false;

			// Forced moves cost nothing. Otherwise, once his movement points are used up, one
			// action point refills all of them.
			if (!forcedMovement && CurrentMPs <= 0)
			{
				ConsumeAP();
				RefreshMP();
			}

			RunYourPath();
			return true;
		}

		/// <summary>
		/// Walks along his path, field by field, as far as his movement points reach
		/// </summary>
		public void RunYourPath()
		{
			// Index 0 is the field he stands on.
			_currentNodeIndex = 0;
			CurrentAnimation = "Walk";
			WalkToNextNode();
		}

		/// <summary>
		/// Removes fields from the end of his path
		/// </summary>
		/// <returns>false if the path is too short for it</returns>
		public bool CutPathAtTheEnd(int amount = 1)
		{
			// At least one vertex always remains; an amount equal to Count is refused.
			if (Path == null || Path.Count <= amount)
				return false;

			Path.RemoveRange(Path.Count - amount, amount);
			return true;
		}

		private bool FieldTaken(Vertex<VertexData> field)
		{
			// His own ID does not block a field; any hunter on it does.
			return field.data.BlockedByEntity.Any(id => id != ghost.ID) || field.data.BlockedByHunter.Any();
		}

		private void WalkToNextNode()
		{
			int next = _currentNodeIndex + 1;
			if (next >= Path.Count)
			{
				OnPathFinished(true);
				return;
			}
			// He stops early when he is out of movement points (forced moves excepted) or when the
			// next field became occupied after the path was found.
			if ((!forcedMovement && CurrentMPs <= 0) || FieldTaken(Path[next]))
			{
				OnPathFinished(false);
				return;
			}

			AutoFacing(Path[_currentNodeIndex].data.GridPosition, Path[next].data.GridPosition, true);
			// iTween calls OnNodeFinished by its name when the tween ends, so renaming that method
			// breaks walking.
			iTween.MoveTo(gameObject,
			              iTween.Hash("position", GameManager.Pathfinding.FieldToPosition(Path[next].data.GridPosition, ghostType == GhostType.TeaRex),
			                          "time", MovementSpeed, "oncomplete", "OnNodeFinished", "easetype", iTween.EaseType.linear));
		}

		private void OnNodeFinished()
		{
			_currentNodeIndex++;
			if (!forcedMovement)
				ConsumeMP();

			// Field blocking is updated only on arrival; during the tween he still blocks the
			// field he left.
			ghost.FieldPosition.BlockedByEntity.RemoveWhere(id => id == ghost.ID);
			ghost.FieldPosition = Path[_currentNodeIndex].data;
			ghost.FieldPosition.BlockedByEntity.Add(ghost.ID);

			if (OnNodeFinishedAction != null)
				OnNodeFinishedAction();

			UpdateSighting();

			// When a trap catches him the walk ends here, without OnPathFinished.
			if (TrapCheck && checkTraps(true))
				return;

			WalkToNextNode();
		}

		/// <summary>
		/// Shows him when a hunter sees him on his new field, hides him when none does any more
		/// </summary>
		private void UpdateSighting()
		{
			var edgeFilter = new FilterEdges<EdgeData, VertexData>(PathFindingFilter.EdgeFilterBlockWallsAndDoors);
			// Takes the first living hunter that sees him, using that hunter's night vision.
			Management.Hunter seer = GameManager.BattleManager.Hunters.FirstOrDefault(h => !h.Profile.isDead &&
				GameManager.LineOfSight.HasLineOfSight(h.Position.data.GridPosition, ghost.FieldPosition.GridPosition, edgeFilter, h.Profile.NightVision));

			if (seer != null)
			{
				// Sightings is called only when he goes from unseen to seen.
				if (!IsSighted)
					seer.hunter.Sightings(seer.Position.data.GridPosition);
			}
			else if (IsSighted)
			{
				IsSighted = false;
				gameObject.renderer.enabled = false;
			}
		}

		/// <summary>
		/// Ends his walk (or teleport) and carries out what he walked there for
		/// </summary>
		/// <param name="movementComplete">false if he stopped before the end of his path</param>
		public void OnPathFinished(bool movementComplete = true)
		{
			CurrentAnimation = "Idle";
			PlayDirectedAnimation();

			if (ghostType == GhostType.TeaRex)
				GameManager.BattleManager.addTrexlings();

			if (currentAction == Hunter.BattleAction.UseLight)
			{
				currentAction = Hunter.BattleAction.Nothing;
				RoomEntity room;
				if (GameManager.Level.GetRoom(ghost.FieldPosition.GridPosition, out room))
				{
					// Toggles the light, so a lit room goes dark and a dark room is lit.
					room.Data.IsLit = !room.Data.IsLit;
					// The argument is true when the room is now dark.
					GameManager.BattleManager.PlayLightSound(!room.Data.IsLit);
				}
			}

			if (Abilities.Any(a => a.Suffix.Equals("Burn") || a.Suffix.Equals("Burning")))
				GameManager.BattleManager.BehaviourActions.Burn(ghost.FieldPosition.GridPosition);

			// A finished flight clears the reasons he fled for.
			if (isFleeing)
			{
				isFleeing = false;
				trapTriggered = false;
				wasHit = false;
			}

			// A forced move ends the Waiting state, not NPCActive.
			if (forcedMovement)
			{
				forcedMovement = false;
				GameManager.RemoveState(GameManager.GameState.Waiting);
			}
			else if (Attacking)
			{
				Attacking = false;
				Management.Hunter hunter;
				// The range is his attack reach + 2. If he attacks, NPCActive is left set, because
				// the attack continues his action.
				if (CanConsumeAP() && checkIfHunterNearbyAndInSight(_attackReach + 2, out hunter))
				{
					ghost.Attack(hunter);
					return;
				}
			}

			GameManager.RemoveState(GameManager.GameState.NPCActive);
		}

		/// <summary>
		/// Turns him towards a field
		/// </summary>
		public void AutoFacing(Vector2i currentPosition, Vector2i currentField, bool playAnimation = true)
		{
			// Ties go to the earlier branch; a target on his own field makes him face Top.
			if ((currentField.X >= currentPosition.X) && (currentField.Y >= currentPosition.Y))
			{
				Facing = Direction.Top;
			}
			else if ((currentField.X <= currentPosition.X) && (currentField.Y >= currentPosition.Y))
			{
				Facing = Direction.Left;
			}
			else if ((currentField.X >= currentPosition.X) && (currentField.Y <= currentPosition.Y))
			{
				Facing = Direction.Right;
			}
			else
			{
				Facing = Direction.Bottom;
			}

			if (playAnimation)
				PlayDirectedAnimation();
		}

		/// <summary>
		/// Turns to the field he attacks and plays his attack
		/// </summary>
		public void AttackField(Vector2i target)
		{
			AutoFacing(ghost.FieldPosition.GridPosition, target, false);
			CurrentAnimation = "Attack";
			PlayDirectedAnimation();
			// Idle is queued to follow the attack animation.
			CurrentAnimation = "Idle";
			PlayDirectedAnimation(true);
		}

		/// <summary>
		/// Plays the current animation in the direction he faces
		/// </summary>
		/// <param name="queued">play it when the running animation has ended</param>
		public void PlayDirectedAnimation(bool queued = false)
		{
			string animationName = CurrentAnimation;
			switch (Facing)
			{
				case Direction.Top:
					animationName += "_N";
					break;
				case Direction.Left:
					animationName += "_W";
					break;
				case Direction.Right:
					animationName += "_E";
					break;
				case Direction.Bottom:
					animationName += "_S";
					break;
			}

			if (!queued)
			{
				PlayAnimation(animationName);
				return;
			}

			tk2dSpriteAnimator animator = GetComponent<tk2dSpriteAnimator>();
			// Replaces any other AnimationCompleted handler. The handler removes itself, so it
			// runs only once.
			animator.AnimationCompleted = delegate(tk2dSpriteAnimator spriteAnimator, tk2dSpriteAnimationClip clip)
			{
				spriteAnimator.AnimationCompleted = null;
				spriteAnimator.Play(animationName);
			};
		}

		public void PlayAnimation(string animationName)
		{
			GetComponent<tk2dSpriteAnimator>().Play(animationName);
		}

		private void UpdateShoutoutAlpha(float value)
		{
			ShoutoutSizer.MainPanel.alpha = value;
		}

		#endregion
	}
}
