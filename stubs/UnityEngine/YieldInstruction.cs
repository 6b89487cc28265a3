// Stands in for the Unity engine: UnityEngine.YieldInstruction, the base of what a coroutine waits for.
namespace UnityEngine
{
	public class YieldInstruction
	{
	}
}
