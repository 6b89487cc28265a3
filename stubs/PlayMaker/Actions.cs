// Stands in for PlayMaker's action library, namespace HutongGames.PlayMaker.Actions: the game imports it but calls none of its actions, and the state machines that would run them are editor assets that are not here. This marker only keeps the namespace.
namespace HutongGames.PlayMaker.Actions
{
	internal static class ActionLibrary
	{
	}
}
