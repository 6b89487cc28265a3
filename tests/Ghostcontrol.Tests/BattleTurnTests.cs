/*
 * Drives a running game through scripted input strings ("point", "key", "click", "frames") and
 * then checks the global state that GameManager exposes: the battle manager's hunters and ghosts,
 * the level's rooms and doors, GUI labels and finances. Each test starts a mission from a seed,
 * either directly, through the tutorial, or after fast-forwarding the city clock, and then issues
 * commands. Frame waits after a command let the ghosts' turn or a GUI transition finish before any
 * assertion runs. The helpers hold no state of their own; they read from GameManager each time, so
 * every check sees what the latest command left.
 */
using System.Linq;
using Garvetra.Helper;
using Garvetra.Pathfinding.Core;
using Ghostcontrol.Host;
using Selnotor.Ghostcontrol.Entities;
using Selnotor.Ghostcontrol.GameMechanics;
using Selnotor.Ghostcontrol.Management;
using UnityEngine;
using Hunter = Selnotor.Ghostcontrol.Management.Hunter;
using Xunit;

namespace Ghostcontrol.Tests
{
	// Doors and lights, guard and escape, the ghosts' turn, the fields under the mouse, the mission's end and the
	// battle tutorials, as the player plays them.
	public class BattleTurnTests
	{
		static BattleManager Manager
		{
			// Read again on each access, so it always refers to the mission the test started last.
			get { return GameManager.BattleManager; }
		}

		static Hunter Leader
		{
			get { return Manager.Hunters[0]; }
		}

		static Vector2i At(Hunter hunter)
		{
			// Grid coordinates come from the data of the pathfinding vertex the hunter stands on.
			return hunter.Position.data.GridPosition;
		}

		[Fact]
		public void OpensADoorAndSwitchesTheLightOfItsRoom()
		{
			var game = NightMission(1);
			// Picks the door field nearest the leader, measured in Steps; OrderBy is stable, so
			// doors at equal distance keep the order of the rooms.
			Vector2i door = GameManager.Level.GetRooms().SelectMany(room => room.GetRoomDoors().Keys).OrderBy(field => Steps(field, At(Leader))).First();
			// The states before the action are recorded so each assertion checks for a toggle in
			// either direction, not for a fixed state.
			bool open = DoorAt(door).Open, lit = RoomOf(door).Data.IsLit;

			// Alpha4 picks the door action while the cursor is over the door; the click then moves
			// the leader onto the door field and flips the door.
			game.Run("point " + Battle.Field(door.X, door.Y), "key Alpha4");
			game.Click(door.X, door.Y);
			Assert.Equal(door, At(Leader));
			Assert.Equal(!open, DoorAt(door).Open);

			// Alpha5 is the light action; clicking the same field toggles the light of the room
			// that holds the door field.
			game.Run("key Alpha5");
			game.Click(door.X, door.Y);
			Assert.Equal(!lit, RoomOf(door).Data.IsLit);
		}

		[Fact]
		public void RefusesADoorOutOfReachTheLightByDayGuardInPhaseOneAndEscapeOffTheEntrance()
		{
			var game = Battle.Mission(2);
			// Takes the first door whose Steps distance exceeds the leader's walking distance;
			// with a walking distance of 4, a door 5 steps away qualifies. First throws if the
			// seed's level has no such door.
			Vector2i far = GameManager.Level.GetRooms().SelectMany(room => room.GetRoomDoors().Keys).First(field => Steps(field, At(Leader)) > Leader.Profile.WalkingDistance);
			bool open = DoorAt(far).Open;
			game.Run("point " + Battle.Field(far.X, far.Y), "key Alpha4");
			// The refusal may show in the click's output or on the camera GUI, so both are joined
			// before the search.
			Assert.Contains(Tip("SCTTooFarAway"), game.Click(far.X, far.Y) + game.Run("show GUI/Camera"));
			Assert.Equal(open, DoorAt(far).Open);

			// The light key by day leaves the action at UseDoor, and Space sets no guard in this
			// phase, so both action points remain.
			game.Run("key Alpha5", "key Space");
			Assert.Equal(BattleManager.BattleAction.UseDoor, Manager.CurrentAction);
			Assert.Equal(2, Leader.Profile.CurrentAPs);
			Assert.False(Leader.Profile.guard);
			Assert.Contains("ButtonEscape is disabled", game.Run("click GUI/BattleGui/HuntingBar/ButtonEscape"));
			Assert.False(Leader.Profile.isDead);
		}

		[Fact]
		public void EscapesFromTheEntranceAndLosesTheMission()
		{
			var game = Battle.Mission(2);
			Vector2i entrance = Manager.entranceField;
			game.Run("key Alpha1");
			// The loop allows up to three move clicks because one click may bring the leader only
			// part of the way; it stops once she stands on the entrance.
			for (int i = 0; i < 3 && !At(Leader).Equals(entrance); i++)
				game.Click(entrance.X, entrance.Y);

			// The 100 frames give the completion window time to open after the escape.
			game.Run("click GUI/BattleGui/HuntingBar/ButtonEscape", "frames 100");
			Assert.True(GameManager.GuiReference.CompletionWindow.Main.activeSelf);
			Assert.False(GameManager.GuiReference.CompletionWindow.LevelWon);
			// a team that fled pays a tenth of the furniture's worth
			Assert.Equal(-Manager.LevelValue / 10, GameManager.GuiReference.CompletionWindow.CashEarnedValue);
		}

		[Fact]
		public void EndsTheTurnTheGhostsActAndTheHuntersTurnComesBack()
		{
			var game = Battle.Mission(2);
			// Positions are captured in list order and compared below with positions ordered by
			// ghost ID.
			Vector2i[] before = Manager.Ghosts.Select(ghost => ghost.FieldPosition.GridPosition).ToArray();
			// The 300 frames cover the whole ghosts' turn until the hunters' turn begins again.
			game.Run("click GUI/BattleGui/HuntingBar/ButtonEndOfTurn", "frames 300");

			Assert.All(Manager.Ghosts, ghost => Assert.Equal(0, ghost.Profile.CurrentAPs));
			Assert.NotEqual(before, Manager.Ghosts.OrderBy(ghost => ghost.ID).Select(ghost => ghost.FieldPosition.GridPosition).ToArray());
			Assert.False(GameManager.ContainsState(GameManager.GameState.NPCTurn));
			Assert.Equal(2, Leader.Profile.CurrentAPs);
			// Full sanity and two action points show the hunters' turn came back with no damage
			// taken.
			Assert.Equal(Leader.Profile.Sanity.Max, Leader.Profile.CurrentSanity);
			Assert.True(GameManager.GuiReference.BattleGui.HuntingBar.ButtonEndOfTurn.isEnabled);
		}

		[Fact]
		public void TheGhostsTurnMovesAShotGhostTowardsItsHunter()
		{
			var game = Battle.Mission(10, Battle.Arm);
			// First throws if no ghost is sighted at the start of seed 10.
			BasicGhost ghost = Manager.Ghosts.First(g => g.Profile.IsSighted);
			Vector2i at = ghost.FieldPosition.GridPosition;
			game.Run("point " + Battle.Field(at.X, at.Y), "key Alpha1");
			game.Click(at.X, at.Y);
			Assert.True(ghost.Profile.wasHit);

			// Return ends the turn; the shot ghost must then stand fewer Steps from the leader
			// than before.
			game.Run("key Return", "frames 300");
			Assert.True(Steps(ghost.FieldPosition.GridPosition, At(Leader)) < Steps(at, At(Leader)));
			Assert.True(ghost.Profile.hasAttackedLastRound);
		}

		[Fact]
		public void AShotGhostWithNoWayToItsHunterDoesNotReachHer()
		{
			var game = Battle.Mission(10, Battle.Arm);
			BasicGhost ghost = Manager.Ghosts.First(g => g.Profile.IsSighted);
			Vector2i at = ghost.FieldPosition.GridPosition;
			game.Run("point " + Battle.Field(at.X, at.Y), "key Alpha1");
			game.Click(at.X, at.Y);
			// every field around her taken, as other ghosts would take them
			foreach (var field in GameManager.Pathfinding.Graph.GetNeighbourVertices(Leader.Position))
				field.data.BlockedByEntity.Add(99);

			game.Run("key Return", "frames 300");
			// it gives up the attack: no target taken for the next round
			Assert.False(ghost.Profile.hasAttackedLastRound);
			// Full sanity and both action points confirm that no attack landed on the leader.
			Assert.Equal(Leader.Profile.Sanity.Max, Leader.Profile.CurrentSanity);
			Assert.Equal(2, Leader.Profile.CurrentAPs);
		}

		// A captain's lightning leaves the ghost along a diagonal as far as it sees and shocks the hunter standing in its way
		[Fact]
		public void AnElectrifiedGhostShocksTheHunterInTheWayOfItsBolt()
		{
			var game = Battle.Mission(10, Battle.Arm);
			BasicGhost ghost = Manager.Ghosts.First(g => g.Profile.IsSighted);
			Vector2i at = ghost.FieldPosition.GridPosition;
			// the leader walks to a field that the bolt in its direction reaches and the one the other way does not (he
			// stops short where he sights another ghost)
			Vector2i field = at;
			// Up to two moves are allowed because the leader can stop short on the first one.
			for (int i = 0; i < 2 && !field.Equals(At(Leader)); i++)
			{
				game.Run("point " + Battle.Field(At(Leader).X, At(Leader).Y), "key Alpha1");
				// For each diagonal, back is the bolt's reach in the opposite direction, and k
				// must lie beyond it. If back is 2, only k = 3, 4 or 5 qualify. The chosen field
				// must also be highlighted as reachable and seen from the ghost.
				field = (from step in new[] { new Vector2i(1, 1), new Vector2i(-1, -1), new Vector2i(1, -1), new Vector2i(-1, 1) }
					let back = BoltReach(at, new Vector2i(-step.X, -step.Y))
					from k in Enumerable.Range(1, 5)
					where back < k
					select at + new Vector2i(step.X * k, step.Y * k)).First(f => GameManager.Pathfinding.HighlightedFields.ContainsKey(f) && Sees(at, f));
				game.Click(field.X, field.Y);
			}
			Assert.Equal(field, At(Leader));

			// The ability is added only after the leader has been placed, so only the coming
			// ghosts' turn uses it.
			ghost.Profile.Abilities.Add(new GhostSpecialAbility("Electrified", true, 4));
			game.Run("key Return", "frames 300");
			Assert.Contains(Tip("BattlelogDMGLightning"), GameManager.GuiReference.Battlelog.Text.text);
		}

		[Fact]
		public void HoveringShowsTooltipsAndFadesTheWallsAndHShowsTheKeys()
		{
			var game = Battle.Mission(10, Battle.Arm);
			Vector2i ghost = Manager.Ghosts.First(g => g.Profile.IsSighted).FieldPosition.GridPosition;
			// Pointing at the leader for 40 frames lets the tooltip and the marker appear and at
			// least one wall fade.
			game.Run("point " + Battle.Field(At(Leader).X, At(Leader).Y), "frames 40");
			Assert.Contains(Leader.Profile.Name, Text("GUI/Tooltip/Text"));
			Assert.True(GameManager.GuiReference.BattleGui.Marker.activeSelf);
			// Walls are identified by a sprite name that contains "Wall".
			tk2dSprite[] walls = GameManager.Level.GetComponentsInChildren<tk2dSprite>().Where(sprite => sprite.name.Contains("Wall")).ToArray();
			Assert.Contains(walls, wall => wall.color.a < 1);
			game.Run("point " + Battle.Field(ghost.X, ghost.Y), "frames 2");
			Assert.Contains(Tip("Poltergeist"), Text("GUI/Tooltip/Text"));

			// The toggle sets every wall to an alpha of 0.2 and swaps the button's sprite.
			game.Run("click GUI/WallToggleButton");
			Assert.All(walls, wall => Assert.Equal(0.2f, wall.color.a));
			Assert.Equal("Walls-Show-alt-2", GameManager.GuiReference.WallToggleButton.spriteName);

			game.Run("key H");
			Assert.Equal(Tip("Keybindingsheader"), Text("GUI/Tutorial/HeaderLabel"));
		}

		[Fact]
		public void AWonMissionPaysAndTheTeamDrivesBackToTheCity()
		{
			var game = Battle.Tutorial(1);
			int balance = GameManager.Finances.Balance;
			Battle.PlayTutorial(game);
			Assert.True(GameManager.GuiReference.CompletionWindow.LevelWon);
			// A win pays a fifth of the level value: 1000 gives 200, against the tenth charged for
			// an escape.
			int pay = Manager.LevelValue * 2 / 10;
			Assert.True(pay > 0);
			Assert.Contains("£" + pay, Text("GUI/CompletionWindow/CashEarned"));
			Assert.Equal(balance + pay, GameManager.Finances.Balance);

			// Closing the window leaves the battle and returns the team's marker to the London
			// city scene.
			game.Run("click GUI/CompletionWindow/Close", "frames 5");
			Assert.Equal(SceneManager.Scene.CityLondon, GameManager.SceneManager.CurrentScene);
			Assert.False(GameManager.ContainsState(GameManager.GameState.Battle));
			Assert.True(GameManager.MarkerManager.GetMarker().Team.activeSelf);
			Assert.Equal(1, GameManager.Statistics.MissionsCompleted);
		}

		[Fact]
		public void TheCarIsTowedWhenEveryHunterIsLost()
		{
			// At night, seed 9 ends with every hunter lost once the turns run out.
			var game = NightMission(9);
			int balance = GameManager.Finances.Balance;
			EndTurns(game);
			Assert.False(GameManager.GuiReference.CompletionWindow.LevelWon);
			// The earned value is read as shown and may be negative; the final balance must also
			// have the tow costs taken off.
			int damage = GameManager.GuiReference.CompletionWindow.CashEarnedValue;

			game.Run("click GUI/CompletionWindow/Close", "frames 5");
			Assert.Empty(GameManager.CarSeats.Contents);
			Assert.Equal(SceneManager.Scene.HQ, GameManager.SceneManager.CurrentScene);
			Assert.StartsWith(Tip("TowedEmptyCar"), Text("GUI/MainGui/PhoneCall/Text"));
			Assert.Equal(balance + damage - GameManager.Settings.GetInteger("TowCosts"), GameManager.Finances.Balance);
		}

		[Fact]
		public void TheBattleTutorialLeadsStepByStep()
		{
			var game = Battle.Tutorial(1);
			Assert.Equal(Tip("Tutorial1Header"), Text("GUI/Tutorial/HeaderLabel"));
			game.Run("key Alpha1", "frames 2");
			Assert.Equal(Tip("Tutorial2Header"), Text("GUI/Tutorial/HeaderLabel"));
			// These are fixed grid fields of the first tutorial level: a field to move to, the
			// door at 36,52, then a field in the room behind it.
			game.Click(34, 50);
			Assert.Equal(Tip("Tutorial3Header"), Text("GUI/Tutorial/HeaderLabel"));
			game.Click(36, 52);
			game.Run("frames 5");
			Assert.True(DoorAt(new Vector2i(36, 52)).Open);
			Assert.Equal(Tip("Tutorial5Header"), Text("GUI/Tutorial/HeaderLabel"));
			game.Click(37, 53);
			game.Run("frames 5");
			Assert.True(RoomOf(new Vector2i(37, 53)).Data.IsLit);
			Assert.Equal(Tip("Tutorial7Header"), Text("GUI/Tutorial/HeaderLabel"));
			game.Run("key Return", "frames 300");
			Assert.Equal(Tip("Tutorial10Header"), Text("GUI/Tutorial/HeaderLabel"));
			game.Run("click GUI/Tutorial/closeButton", "frames 5");
			Assert.Equal(Tip("Tutorial11Header"), Text("GUI/Tutorial/HeaderLabel"));
			// Clicks the first ghost up to ten times, until its life is no longer 2.
			for (int i = 0; i < 10 && Manager.Ghosts[0].Profile.life == 2; i++)
				game.Click(Battle.Ghost(0).X, Battle.Ghost(0).Y);
			game.Run("frames 90");
			Assert.Equal(Tip("Tutorial12Header"), Text("GUI/Tutorial/HeaderLabel"));
			game.Run("key Alpha2", "frames 2");
			game.Click(Battle.Ghost(0).X, Battle.Ghost(0).Y);
			Assert.Equal(Tip("Tutorial13Header"), Text("GUI/Tutorial/HeaderLabel"));
			game.Run("frames 5", "click GUI/Tutorial/closeButton", "frames 60");
			Assert.True(GameManager.GuiReference.CompletionWindow.Main.activeSelf);
		}

		[Fact]
		public void TheFirstHitShowsTheSanityTipsThenTheHuntersTurnComesBack()
		{
			var game = NightMission(9);
			// Ends up to ten turns, until the leader's sanity first drops below its maximum, which
			// brings up the sanity tips.
			for (int i = 0; i < 10 && Leader.Profile.CurrentSanity == Leader.Profile.Sanity.Max; i++)
				game.Run("key Return", "frames 300");
			Assert.Equal(Tip("TutorialSanity1Header"), Text("GUI/Tutorial/HeaderLabel"));
			game.Run("click GUI/Tutorial/closeButton", "frames 5");
			Assert.Equal(Tip("TutorialSanity2Header"), Text("GUI/Tutorial/HeaderLabel"));
			game.Run("click GUI/Tutorial/closeButton", "frames 5");
			Assert.False(GameManager.GuiReference.Tutorial.Main.activeSelf);
			// Closing both tips records the panic tutorial as seen in the statistics.
			Assert.True(GameManager.Statistics.TutorialPanic);
			Assert.Equal(2, Leader.Profile.CurrentAPs);
		}

		// Steps between two fields of the grid (a step changes X and Y by one each).
		static int Steps(Vector2i a, Vector2i b)
		{
			// Chebyshev distance: from (2,3) to (5,1) it is max(3, 2) = 3.
			return System.Math.Max(System.Math.Abs(a.X - b.X), System.Math.Abs(a.Y - b.Y));
		}

		// How far the ghost's bolt reaches in a direction: the farthest field up to five steps that it sees
		static int BoltReach(Vector2i from, Vector2i step)
		{
			// Gives the largest k from 1 to 5 whose field is seen, even if nearer fields are
			// hidden; DefaultIfEmpty makes it 0 when none is seen.
			return Enumerable.Range(1, 5).Where(k => Sees(from, from + new Vector2i(step.X * k, step.Y * k))).DefaultIfEmpty(0).Max();
		}

		static bool Sees(Vector2i from, Vector2i to)
		{
			Vertex<VertexData> vertex;
			// A field with no vertex is off the grid and counts as unseen; otherwise line of sight
			// is tested with walls and doors blocking.
			GameManager.Pathfinding.FieldPositionToVertex(to, out vertex);
			return vertex != null && GameManager.LineOfSight.HasLineOfSight(from, to, new FilterEdges<EdgeData, VertexData>(PathFindingFilter.EdgeFilterBlockWallsAndDoors), true);
		}

		static string Text(string path)
		{
			// Finds the GUI object by its hierarchy path and returns its label's text.
			return Commands.Find(path).GetComponent<UILabel>().text;
		}

		static string Tip(string key)
		{
			// Compares against the localized string, so the tests do not depend on the current
			// language.
			return GameManager.Localization.GetString(key);
		}

		// A mission after the city's clock has run into the night.
		static Game NightMission(int seed)
		{
			// Fast-forwards the city clock for 600 frames before the mission is set up.
			return Battle.Mission(seed, game => game.Run("click GUI/MainGui/TimeFrame/ButtonFF", "frames 600"));
		}

		// Ends turns (closing the tips that wait for a click) until the mission is over.
		static void EndTurns(Game game)
		{
			// Capped at 30 turns. Tips are closed first because they wait for a click and hold the
			// game.
			for (int i = 0; i < 30 && !GameManager.GuiReference.CompletionWindow.Main.activeSelf; i++)
			{
				Battle.CloseTips(game);
				game.Run("key Return", "frames 300");
			}
		}

		static Door DoorAt(Vector2i field)
		{
			// The grid is indexed row first, by Y, then by X; Unity's GetComponent yields null
			// when the field's object has no Door.
			return GameManager.Pathfinding.Grid[field.Y][field.X].GetComponent<Door>();
		}

		static RoomEntity RoomOf(Vector2i field)
		{
			RoomEntity room;
			// The out value is returned whatever GetRoom reports.
			GameManager.Level.GetRoom(field, out room);
			return room;
		}
	}
}
