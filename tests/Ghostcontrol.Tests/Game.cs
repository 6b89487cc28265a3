using System.IO;
using Ghostcontrol.Host;
using Xunit;

// The game's statics and the engine stand-in are one per process: the tests run one after the other.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Ghostcontrol.Tests
{
	// A fresh game started as the player starts it (the host's scene, a new savegame database), driven by the player's commands.
	public class Game
	{
		/// <summary>
		/// Everything written to the console lands here; Run returns only what was added since it
		/// began.
		/// </summary>
		readonly StringWriter output = new StringWriter();
		readonly Commands commands;

		// The savegame database file; a new Game on the same file is the next start of the game.
		public readonly string Savegame;

		public Game(int seed = 1, string savegame = null, bool developmentBuild = false)
		{
			// Unless a file is given, each game gets its own file in the temp folder, named from a
			// new GUID.
			Savegame = savegame ?? Path.Combine(Path.GetTempPath(), "ghostcontrol-test-" + System.Guid.NewGuid().ToString("N") + ".db");
			// what the game logs goes where the commands print, as the host prints it
			System.Console.SetOut(output);
			new Scene(Savegame) { Seed = seed, DevelopmentBuild = developmentBuild }.Load();
			commands = new Commands(output);
		}

		// Runs the commands and returns what they printed and what the game logged meanwhile.
		public string Run(params string[] lines)
		{
			// Taken before the commands run, so earlier output is left out of the result.
			int start = output.GetStringBuilder().Length;
			foreach (string line in lines)
				commands.Run(line);
			return output.ToString().Substring(start);
		}

		// A new game in London with the first portrait as leader, on the city map (in a development build if asked).
		public static Game NewGame(int seed = 1, bool developmentBuild = false)
		{
			var game = new Game(seed, null, developmentBuild);
			// Splash screen, city, leader portrait, start; the five frames let the city map come
			// up.
			game.Run("click GUI/SplashScreen", "click GUI/CitySelection/London", "click GUI/HunterSelection/portrait1",
				"click GUI/HunterSelection/Start", "frames 5");
			return game;
		}
	}
}
