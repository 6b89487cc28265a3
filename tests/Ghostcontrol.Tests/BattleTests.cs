using System.Collections.Generic;
using System.Linq;
using Garvetra.Pathfinding.Core;
using Garvetra.Helper;
using Ghostcontrol.Host;
using Selnotor.Ghostcontrol.GameMechanics;
using Selnotor.Ghostcontrol.Inventory;
using Selnotor.Ghostcontrol.Management;
using UnityEngine;
using Hunter = Selnotor.Ghostcontrol.Management.Hunter;
using Xunit;

namespace Ghostcontrol.Tests
{
	// The hunters' turn in a regular mission, as the player plays it with the mouse and the keys.
	public class BattleTests
	{
		static BattleManager Manager
		{
			get { return GameManager.BattleManager; }
		}

		static Hunter Current
		{
			get { return Manager.CurrentHunter; }
		}

		static Vector2i At(Hunter hunter)
		{
			return hunter.Position.data.GridPosition;
		}

		// A mission with the leader armed (beamer and trap in hand) and a hired hunter with a shock rod and a ghost counter
		// beside her; the sensor's tip closed.
		static Game TeamOfTwo(int seed = 1)
		{
			Game game = Battle.Mission(seed, Battle.Hire, Battle.Arm);
			Battle.CloseTips(game);
			return game;
		}

		[Fact]
		public void SelectsAHunterByClickPortraitAndTab()
		{
			var game = TeamOfTwo();
			Transform selector = GameManager.GuiReference.Team.TeamSelector.transform;
			Assert.Equal(0, GameManager.Selection.HunterIndex);
			Assert.Equal(Manager.Hunters[1].Profile.Name, GameManager.GuiReference.Team.Hunter2.Name.text);

			game.Click(At(Manager.Hunters[1]).X, At(Manager.Hunters[1]).Y);
			Assert.Equal(1, GameManager.Selection.HunterIndex);
			Assert.Equal(GameManager.GuiReference.Team.Hunter2.MainPanel.transform.localPosition + new Vector3(4, 7, 0), selector.localPosition);

			game.Run("click GUI/Team/Hunter1/Portrait");
			Assert.Equal(0, GameManager.Selection.HunterIndex);
			Assert.Equal(GameManager.GuiReference.Team.Hunter1.MainPanel.transform.localPosition + new Vector3(4, 7, 0), selector.localPosition);

			game.Run("key Tab");
			Assert.Equal(1, GameManager.Selection.HunterIndex);
		}

		[Fact]
		public void ChoosesTheActionByKeysRightClickAndTheHuntingBar()
		{
			var game = TeamOfTwo();
			HuntingBar bar = GameManager.GuiReference.BattleGui.HuntingBar;
			game.Run("key Alpha2");
			Assert.Equal(BattleManager.BattleAction.PlaceTrap, Manager.CurrentAction);
			Assert.Equal("GUI-Huntingbar-PlaceTrap-Active", bar.ButtonSetTrap.normalSprite);
			game.Run("key Alpha4");
			Assert.Equal(BattleManager.BattleAction.UseDoor, Manager.CurrentAction);
			Assert.Equal("GUI Huntingbar Place Trap", bar.ButtonSetTrap.normalSprite);
			game.Run("key Alpha1");
			Assert.Equal(BattleManager.BattleAction.Move, Manager.CurrentAction);

			// the right mouse button steps on to the next action the hunter can take
			game.Run("mouse 1");
			Assert.Equal(BattleManager.BattleAction.PlaceTrap, Manager.CurrentAction);
			game.Run("click GUI/BattleGui/HuntingBar/ButtonDoor");
			Assert.Equal(BattleManager.BattleAction.UseDoor, Manager.CurrentAction);
			Assert.Equal("GUI-Huntingbar-Door-Active", bar.ButtonDoor.normalSprite);
		}

		// The hunter walks to a field within his action point's steps, along the way the level's graph finds
		[Fact]
		public void MovesAHunterWithinHisActionPoints()
		{
			var game = TeamOfTwo();
			Vector2i start = At(Current);
			int steps = Current.Profile.WalkingDistance;
			List<Vertex<VertexData>> reach = Reach(start, steps);
			// the move action highlights the fields in reach
			game.Run("key Alpha1");
			// The breadth-first list starts with the hunter's own field, which is not highlighted.
			// X*100+Y sorts by X and then Y only while Y stays within 0..99, e.g. (3,7) gives 307.
			Assert.Equal(reach.Skip(1).Select(v => v.data.GridPosition).OrderBy(p => p.X * 100 + p.Y),
				GameManager.Pathfinding.HighlightedFields.Keys.OrderBy(p => p.X * 100 + p.Y));

			// a field one step too far is refused
			Vector2i far = Reach(start, steps + 1).Skip(reach.Count).First().data.GridPosition;
			game.Click(far.X, far.Y);
			Assert.Contains("Too far away", Texts(game));
			Assert.Equal(start, At(Current));
			// A refused move costs nothing: the hunter keeps both action points.
			Assert.Equal(2, Current.Profile.CurrentAPs);

			// The last field of the breadth-first order is one of the farthest in reach.
			Vector2i target = reach.Last().data.GridPosition;
			game.Click(target.X, target.Y);
			Assert.Equal(target, At(Current));
			Assert.Equal(1, Current.Profile.CurrentAPs);
		}

		// A hunter sent to a field straight ahead past a blocked one walks around it; to a field cut off he finds
		// no way and stays
		[Fact]
		public void AHunterWalksAroundABlockedFieldAndFindsNoWayToOneCutOff()
		{
			var game = TeamOfTwo();
			// goal lies beyond middle in the same direction, e.g. start (10,10) and middle (11,10)
			// give goal (12,10).
			Vector2i start = At(Current), middle = Reach(start, 1).Last().data.GridPosition, goal = middle + (middle - start);
			GameManager.Pathfinding.MarkFieldAsBlocked(middle);
			game.Run("key Alpha1", "point " + Battle.Field(goal.X, goal.Y), "mouse 0");
			var walked = new List<Vector2i>();
			// Polling every frame (at most 600) records each field stepped on, not only where the
			// walk ends.
			for (int i = 0; i < 600 && GameManager.ContainsState(GameManager.GameState.Waiting); i++)
			{
				game.Run("frames 1");
				walked.Add(At(Current));
			}
			Assert.Equal(goal, At(Current));
			Assert.DoesNotContain(middle, walked);

			// Blocking start blocks the target field itself, so no route to it exists.
			GameManager.Pathfinding.MarkFieldAsBlocked(start);
			game.Click(start.X, start.Y);
			Assert.Contains("No way there", Texts(game));
			Assert.Equal(goal, At(Current));
		}

		// The way along the level's graph from one field to another (both included), past walls and decoration.
		static Path<Vertex<VertexData>> Route(Vector2i from, Vector2i to)
		{
			var graph = GameManager.Pathfinding.Graph;
			return graph.AStar(graph.FindFirst(from.X + "," + from.Y), graph.FindFirst(to.X + "," + to.Y), 10,
				PathFindingFilter.EdgeFilterBlockWallsAndDecoration, null, GameManager.Pathfinding.ManhattanHeuristic);
		}

		static int Steps(Vector2i from, Vector2i to)
		{
			// Route lists both ends, so a neighbour gives 1. These are steps along the graph,
			// unlike the grid distance in BattleTurnTests.
			return Route(from, to).Count - 1;
		}

		// Return ends the turn; the ghosts act until the hunters' turn is back (tips on the way closed).
		static void EndTurn(Game game)
		{
			game.Run("key Return");
			// The tutorial flag keeps the loop going as well, capped at 100 rounds of ten frames.
			for (int i = 0; i < 100 && (GameManager.ContainsState(GameManager.GameState.NPCTurn) || Manager.tutorialLevel); i++)
			{
				game.Run("frames 10");
				Battle.CloseTips(game);
			}
		}

		// The hunter (the other one, should he panic) walks towards the ghost, turn after turn, until he sees it within the
		// steps given.
		static void Approach(Game game, int hunter, BasicGhost ghost, int steps)
		{
			for (int i = 0; i < 12; i++)
			{
				// 1 - hunter swaps 0 and 1, so this assumes a team of two.
				if (Manager.Hunters[hunter].Profile.isPanicking || Manager.Hunters[hunter].Profile.isDead)
					hunter = 1 - hunter;
				if (GameManager.Selection.HunterIndex != hunter)
					game.Run("click GUI/Team/Hunter" + (hunter + 1) + "/Portrait");
				Vector2i target = ghost.FieldPosition.GridPosition;
				// A hunter without action points ends the turn; this uses up one of the twelve
				// tries.
				if (!Current.Profile.CanConsumeAP())
				{
					EndTurn(game);
					continue;
				}
				if (ghost.Profile.IsSighted && Steps(At(Current), target) <= steps)
					return;
				// the mouse off the ghost, the move action shows the fields in reach
				game.Run("point " + Battle.Field(At(Current).X, At(Current).Y), "key Alpha1");
				// This picks the highlighted field nearest the ghost along the graph; ties go to
				// the first in the dictionary's order, and First throws if nothing is highlighted.
				Vector2i next = GameManager.Pathfinding.HighlightedFields.Keys.OrderBy(f => Steps(f, target)).First();
				game.Click(next.X, next.Y);
			}
		}

		// The hunter shoots at the ghost with the chance fixed so that the roll (1 to 100) comes out one above the hit chance
		// or at it: the chance of the hunter's aim, the weapon's precision and the range precision table at that distance,
		// less the ghost's evasion.
		static void Shoot(Game game, BasicGhost ghost, bool hit)
		{
			Vector2i target = ghost.FieldPosition.GridPosition;
			Weapon weapon = Current.hunter.getMainWeapon();
			int distance;
			List<Vector2i> line;
			GameManager.LineOfSight.HasLineOfSight(At(Current), target, out distance, out line, PathFindingFilter.EdgeFilterBlockWallsAndDoors, true);
			// Integer division truncates. For example, aim 60, precision 50 and modifier 40 give
			// 150/3 = 50, and an evasion of 10 leaves 40.
			int chance = (Current.Profile.CurrentAim + weapon.Precision + GameManager.RangePrecision.GetHitChanceModifier(weapon.Range, distance - 1)) / 3 - ghost.Profile.Evade;
			// This tries seeds 1, 2, … until the first roll equals the wanted value. A wanted
			// value outside 1..100 never comes, and the loop stops at 100000.
			int seed = 0;
			do
				UnityEngine.Random.seed = ++seed;
			while (UnityEngine.Random.Range(1, 101) != (hit ? chance : chance + 1) && seed < 100000);
			// Reseeding with the found seed makes the shot's roll repeat that value, as long as
			// the shot draws the first number after the click.
			UnityEngine.Random.seed = seed;
			game.Click(target.X, target.Y);
		}

		// A shot hits or misses by the range precision table; a hit takes the weapon's damage off the ghost, the
		// shock rod's also stuns it
		[Fact]
		public void AttacksAGhostThatAHitDamagesAndStuns()
		{
			var game = TeamOfTwo(8);
			BasicGhost ghost = Manager.Ghosts[0];
			Approach(game, 1, ghost, 1);
			// The battle log names the hunter by the last word of his name.
			string name = Current.Profile.Name.Split(' ').Last();
			int life = ghost.Profile.life, damage = Current.hunter.getMainWeapon().DamageGhosts;
			Shoot(game, ghost, false);
			Assert.Contains(name + " misses Poltergeist.", GameManager.GuiReference.Battlelog.Text.text);
			Assert.Contains("Miss", Texts(game));
			Assert.Equal(life, ghost.Profile.life);

			Approach(game, 1, ghost, 1);
			Shoot(game, ghost, true);
			Assert.Contains(name + " hits Poltergeist, dealing " + damage + " damage.", GameManager.GuiReference.Battlelog.Text.text);
			Assert.Equal(life - damage, ghost.Profile.life);
			Assert.Equal(1, ghost.Profile.Stunned);
			Assert.Contains("Stunned!", Texts(game));
		}

		[Fact]
		public void PlacesATrapBesideTheHunterAndPicksItUp()
		{
			var game = TeamOfTwo();
			// the second hunter has no trap in hand
			game.Run("click GUI/Team/Hunter2/Portrait", "key Alpha2");
			Assert.Contains("No trap equipped", Texts(game));
			Assert.Equal(BattleManager.BattleAction.Move, Manager.CurrentAction);

			game.Run("click GUI/Team/Hunter1/Portrait");
			Vector2i field = Reach(At(Current), 1).Last().data.GridPosition;
			game.Run("key Alpha2");
			game.Click(field.X, field.Y);
			Assert.Equal(field, Manager.Traps.Single().Position);
			Assert.Equal("Pocket Trap", Manager.Traps[0].TrapItem.Name);
			// The trap was the leader's second item (Arm dragged it into Grid/2_Slot), so slot 2
			// is now empty.
			Assert.False(Current.Profile.Inventory.Contents.ContainsKey(2));
			Assert.Equal(1, Current.Profile.CurrentAPs);

			// the first trap's tip, then the trap back into the hunter's inventory
			Battle.CloseTips(game);
			game.Run("key Alpha3");
			game.Click(field.X, field.Y);
			Assert.Empty(Manager.Traps);
			Assert.Contains(Current.Profile.Inventory.Contents.Values, item => item.Name == "Pocket Trap");
		}

		// The trap under a ghost tries to catch it when it is hit and when its turn begins, the likelier the weaker
		// the ghost; the trap fails (in this game twice), then holds the ghost and its ectoplasm
		[Fact]
		public void ATrapCatchesAWeakenedGhost()
		{
			var game = TeamOfTwo(3);
			BasicGhost ghost = Manager.Ghosts[0];
			int life = ghost.Profile.life;
			bool failed = false;
			// The loop ends once the ghost is gone from the battle (caught) or after twelve
			// rounds.
			for (int i = 0; i < 12 && Manager.Ghosts.Contains(ghost); i++)
			{
				Approach(game, 0, ghost, 1);
				Vector2i at = ghost.FieldPosition.GridPosition;
				// A trap lying elsewhere is picked up first, so that it can be placed again under
				// the ghost.
				if (Manager.Traps.Count > 0 && !Manager.Traps[0].Position.Equals(at))
				{
					game.Run("key Alpha3");
					game.Click(Manager.Traps[0].Position.X, Manager.Traps[0].Position.Y);
				}
				else
				{
					// Alpha1 with a click on the ghost's field shoots it, as in PlayTutorial.
					game.Run("key " + (Manager.Traps.Count == 0 ? "Alpha2" : "Alpha1"));
					game.Click(at.X, at.Y);
				}
				// A failure may show in any round, so it is collected across them all.
				failed |= Texts(game).Contains("The trap failed!");
				Battle.CloseTips(game);
			}
			Assert.DoesNotContain(ghost, Manager.Ghosts);
			Assert.Empty(Manager.Traps);
			Trap trap = Manager.Hunters[0].Profile.Inventory.Contents.Values.OfType<Trap>().Single();
			Assert.Equal(1, trap.CurrentAmountGhostsInside);
			Assert.Equal(ghost.Profile.EctoPointsValue, trap.collectedEctopoints);
			Assert.True(failed);
			Assert.True(ghost.Profile.life < life);
			Assert.Contains("Poltergeist has been caught!", GameManager.GuiReference.Battlelog.Text.text);
		}

		[Fact]
		public void TheGhostCounterCountsTheGhostsInTheBuilding()
		{
			var game = TeamOfTwo();
			game.Run("click GUI/Team/Hunter2/Portrait");
			Assert.Equal(2, Current.Profile.CurrentAPs);
			float intelligence = Current.Profile.IntelligenceEP;
			game.Run("click GUI/BattleGui/HuntingBar/ButtonSensor");
			Assert.Equal(1, Current.Profile.CurrentAPs);
			// the first scan of the mission teaches intelligence
			Assert.True(Current.Profile.IntelligenceEP > intelligence);
			Assert.Contains("Ghosts in the building: " + Manager.Ghosts.Count + ".", GameManager.GuiReference.Battlelog.Text.text);
			Assert.Equal(Manager.Ghosts.Count + " ghosts in here!", Current.hunter.ShoutoutSizer.ContentLabel.text);
			Assert.True(GameManager.Statistics.AchievementSensor);
		}

		// The scrolling texts shown over the interface.
		static string Texts(Game game)
		{
			return game.Run("show GUI/Camera");
		}

		// The fields a hunter reaches in the given steps, through the level's graph as the game walks it.
		static List<Vertex<VertexData>> Reach(Vector2i from, int steps)
		{
			return GameManager.Pathfinding.Graph.BreadthFirstSearch(GameManager.Pathfinding.Graph.FindFirst(from.X + "," + from.Y), steps,
				PathFindingFilter.EdgeFilterBlockWallsAndDecoration, PathFindingFilter.VertexFilterBlockAllButIgnoreNotSighted);
		}
	}
}
