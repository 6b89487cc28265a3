// Starts the game as the Unity player does and feeds it the player's input.
//   Ghostcontrol [--savegame <file>] [--seed <number>] [<commands file>]
// The savegame database stays between runs (by default Savegames.db beside the program); the commands come from
// the file, or from standard input (see Commands for the commands). A seed makes the game's chances the same each run.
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
			for (int i = 0; i < args.Length; i++)
			{
				if (args[i] == "--savegame" && i + 1 < args.Length)
					savegame = args[++i];
				else if (args[i] == "--seed" && i + 1 < args.Length)
					seed = int.Parse(args[++i]);
				else
					commands = args[i];
			}
			new Scene(savegame) { Seed = seed }.Load();
			using (TextReader input = commands != null ? File.OpenText(commands) : Console.In)
				new Commands(Console.Out).RunAll(input);
			return 0;
		}
	}
}
