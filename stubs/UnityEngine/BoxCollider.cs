// Stands in for the Unity engine: UnityEngine.BoxCollider (the stand-in's Collider is already a box).
namespace UnityEngine
{
	public class BoxCollider : Collider
	{
	}
}
