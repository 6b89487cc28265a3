// Starts the game as the Unity player does and feeds it the player's input.
//   Ghostcontrol [--savegame <file>] [--seed <number>] [--development-build] [<commands file>]
// The savegame database stays between runs (by default Savegames.db beside the program); the commands come from
// the file, or from standard input (see Commands for the commands). A seed makes the game's chances the same each run.
// --development-build starts the game as a player built with Unity's "Development Build" option (Debug.isDebugBuild).
using System;
using System.IO;

namespace Ghostcontrol.Host
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			string savegame = Path.Combine(AppContext.BaseDirectory, "Savegames.db");
			string commands = null;
			int? seed = null;
			bool developmentBuild = false;
			for (int i = 0; i < args.Length; i++)
			{
				if (args[i] == "--savegame" && i + 1 < args.Length)
					savegame = args[++i];
				else if (args[i] == "--seed" && i + 1 < args.Length)
					seed = int.Parse(args[++i]);
				else if (args[i] == "--development-build")
					developmentBuild = true;
				else
					commands = args[i];
			}
			new Scene(savegame) { Seed = seed, DevelopmentBuild = developmentBuild }.Load();
			using (TextReader input = commands != null ? File.OpenText(commands) : Console.In)
				new Commands(Console.Out).RunAll(input);
			return 0;
		}
	}
}
