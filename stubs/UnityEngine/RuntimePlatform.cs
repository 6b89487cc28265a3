// Stands in for the Unity engine: UnityEngine.RuntimePlatform.
namespace UnityEngine
{
	public enum RuntimePlatform
	{
		OSXPlayer = 1,
		LinuxPlayer = 13
	}
}
