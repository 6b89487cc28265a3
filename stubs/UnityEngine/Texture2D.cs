// Stands in for the Unity engine: UnityEngine.Texture2D (no pixels).
namespace UnityEngine
{
	public sealed class Texture2D : Object
	{
	}
}
