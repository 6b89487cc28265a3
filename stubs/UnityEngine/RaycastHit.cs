// Stands in for the Unity engine: UnityEngine.RaycastHit, what Physics.Raycast hit.
namespace UnityEngine
{
	public struct RaycastHit
	{
		internal Collider hitCollider;
		internal float hitDistance;

		public Collider collider
		{
			get { return hitCollider; }
		}
	}
}
