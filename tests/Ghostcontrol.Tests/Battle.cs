using System;
using System.Linq;
using Garvetra.Helper;
using Ghostcontrol.Host;
using Selnotor.Ghostcontrol.Management;
using UnityEngine;

namespace Ghostcontrol.Tests
{
	// A battle reached as the player reaches it from a new game in London: time runs on fast until a call rings, the call
	// is taken and the mission accepted, the ghost marker on the map clicked, and the car drives there.
	public static class Battle
	{
		// The first mission: the battle tutorial (level 37).
		public static Game Tutorial(int seed = 1)
		{
			Game game = Game.NewGame(seed);
			Drive(game);
			return game;
		}

		// A regular mission: the tutorial played to its end and its completion window closed, what the player does on the
		// city map (e.g. Hire, Arm), then the next call.
		public static Game Mission(int seed = 1, params Action<Game>[] onTheMap)
		{
			Game game = Tutorial(seed);
			PlayTutorial(game);
			game.Run("click GUI/CompletionWindow/Close", "frames 5");
			foreach (Action<Game> step in onTheMap)
				step(game);
			Drive(game);
			return game;
		}

		/// <summary>
		/// Window is the hunter inventory that Arm opens by right-clicking a seated hunter's icon;
		/// Arm drags items into its grid and then closes it.
		/// </summary>
		public const string Store = "GUI/Stores/EquipmentStore/", Window = "GUI/HunterInventories/HunterInventoryParent/HunterInventory(Clone)/";

		// In the HQ (its tutorial clicked through) a day passes, a hunter is hired at the desk and seated in the car.
		public static void Hire(Game game)
		{
			const string equip = "GUI/HQ/EquipmentManagement/";
			game.Run("click London/Streets/HQ1");
			Until(game, () => GameManager.SceneManager.CurrentScene == SceneManager.Scene.HQ);
			for (int i = 0; i < 4; i++)
				game.Run("click GUI/Tutorial/closeButton", "frames 2");
			game.Run("click GUI/MainGui/TimeFrame/ButtonFF", "frames 2000", "click GUI/MainGui/TimeFrame/ButtonPause", "click Level/HQGarage*/HQ/Desk",
				"click GUI/HQ/TeamManagement/Market/1_Slot/Button", "click GUI/HQ/TeamManagement/Market/1_Slot/Button", "click GUI/HQ/TeamManagement/Close",
				"click Level/HQGarage*/HQ/Car", "click GUI/Tutorial/closeButton", "drag " + equip + "Roster/01_Slot/Icon " + equip + "Seats/02_Slot/Background",
				"click " + equip + "Close", "click Level/HQGarage*/HQ/Gate");
		}

		// At the equipment store the leader takes the car's beamer and a trap in hand; a second hunter buys a shock rod and
		// a ghost counter into his hands.
		public static void Arm(Game game)
		{
			game.Run("click London/Streets/EquipStore");
			Until(game, () => GameManager.GuiReference.Stores.EquipmentStore.Main.activeSelf);
			game.Run("click " + Store + "CarSeats/01_Slot/Icon right",
				"drag " + Store + "CarInv/1_Slot/Icon " + Window + "Grid/1_Slot/Background", "drag " + Store + "CarInv/2_Slot/Icon " + Window + "Grid/2_Slot/Background",
				"click " + Window + "Close");
			// The second hunter is armed only when one sits in the car, so a Mission that runs Arm
			// without Hire arms the leader alone.
			if (GameManager.CarSeats.Contents.Count > 1)
				game.Run("click " + Store + "CarSeats/02_Slot/Icon right", "drag " + Store + "EquipStore/" + OnSale("Shock Rod") + "/Icon " + Window + "Grid/1_Slot/Background",
					"drag " + Store + "EquipStore/" + OnSale("Ghost Counter") + "/Icon " + Window + "Grid/2_Slot/Background", "click " + Window + "Close");
			game.Run("click " + Store + "Close");
		}

		static string OnSale(string item)
		{
			// Single throws unless exactly one slot of the store offers the item; the slot's key
			// gives the path's prefix, e.g. key 4 gives "4_Slot".
			return GameManager.GuiReference.Stores.EquipmentStore.Inventory.Contents.Single(slot => slot.Value.Name == item).Key + "_Slot";
		}

		// Closes the tips the battle shows (each waits for its close button).
		public static void CloseTips(Game game)
		{
			// There are at most five clicks, and the loop stops once the close button is hidden,
			// so a call with no tip shown does nothing.
			for (int i = 0; i < 5 && GameManager.GuiReference.Tutorial.closeButton.gameObject.activeInHierarchy; i++)
				game.Run("click GUI/Tutorial/closeButton", "frames 2");
		}

		static void Drive(Game game)
		{
			game.Run("click GUI/MainGui/TimeFrame/ButtonFF");
			Until(game, () => Commands.Find("GUI/MainGui/Smartphone/CallPage").activeInHierarchy);
			game.Run("click GUI/MainGui/Smartphone/CallPage/Accept", "click GUI/MainGui/PhoneCall/Answer1", "frames 5");
			// First throws when neither a current ghost's marker nor the tutorial ghost's marker
			// is active.
			GameObject marker = GameManager.GhostManager.GetCurrent().Append(GameManager.MarkerManager.GetMarker().TutorialGhost).First(m => m.activeInHierarchy);
			game.Run("click " + PathOf(marker), "click GUI/MainGui/TimeFrame/ButtonFF");
			Until(game, () => GameManager.ContainsState(GameManager.GameState.Battle));
			game.Run("frames 2");
		}

		// Lets frames pass until the game shows what is awaited (the car's drive, a call).
		static void Until(Game game, Func<bool> shown)
		{
			// This waits at most 500 rounds of ten frames (5000 frames) and then returns silently,
			// so the caller's next click or assertion is what fails.
			for (int i = 0; i < 500 && !shown(); i++)
				game.Run("frames 10");
		}

		// The tutorial's steps as its texts ask for them: the move action, walk, walk to the door and open it, walk on and
		// switch the light, end the turn and close the ghost's message, hit the ghost, throw a trap at it, close the last tip.
		public static void PlayTutorial(Game game)
		{
			game.Run("key Alpha1", "frames 2");
			// These grid positions belong to the tutorial level and hold only for the battle that
			// Tutorial reaches.
			game.Click(34, 50);
			game.Click(36, 52);
			game.Click(36, 52);
			game.Click(37, 53);
			game.Click(37, 53);
			game.Run("key Return", "frames 300", "click GUI/Tutorial/closeButton", "frames 5");
			// The tutorial ghost starts with life 2, and a shot may miss, so the click repeats (at
			// most ten times) until a hit lowers it.
			for (int i = 0; i < 10 && GameManager.BattleManager.Ghosts[0].Profile.life == 2; i++)
				game.Click(Ghost(0).X, Ghost(0).Y);
			game.Run("frames 90", "key Alpha2", "frames 2");
			game.Click(Ghost(0).X, Ghost(0).Y);
			game.Run("frames 5", "click GUI/Tutorial/closeButton", "frames 60");
		}

		// Where a ghost of the battle stands.
		public static Vector2i Ghost(int index)
		{
			return GameManager.BattleManager.Ghosts[index].FieldPosition.GridPosition;
		}

		// The path of the field at a position of the level's grid, as `point` takes it.
		public static string Field(int x, int y)
		{
			// The grid is indexed row first: Grid[y][x].
			return PathOf(GameManager.Pathfinding.Grid[y][x]);
		}

		static string PathOf(GameObject go)
		{
			string path = go.name;
			// The path is built from the object up to the root, the form Commands.Find takes.
			for (Transform t = go.transform.parent; t != null; t = t.parent)
				path = t.name + "/" + path;
			return path;
		}

		// The mouse over that field and its left button pressed, then frames pass until the battle no longer waits (a
		// hunter's walk, a shot).
		public static string Click(this Game game, int x, int y)
		{
			// The host's output is returned so that tests can search it for the texts a click
			// shows.
			string output = game.Run("point " + Field(x, y), "mouse 0");
			// This waits at most 60 rounds of ten frames (600 frames) and returns even if the
			// battle still waits.
			for (int i = 0; i < 60 && GameManager.ContainsState(GameManager.GameState.Waiting); i++)
				output += game.Run("frames 10");
			return output;
		}
	}
}
