// Stands in for the Unity engine: UnityEngine.Physics, rays against the box colliders of active objects.
namespace UnityEngine
{
	public static class Physics
	{
		public const int DefaultRaycastLayers = -5;

		public static bool Raycast(Ray ray, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			RaycastHit hit;
			return Raycast(ray, out hit, distance, layerMask);
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			return Raycast(new Ray(origin, direction), out hitInfo, distance, layerMask);
		}

		// The nearest enabled collider on an active object in the layer mask.
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			hitInfo = new RaycastHit();
			foreach (Collider c in EngineLoop.colliders)
			{
				if (c.m_Destroyed || !c.enabled || (layerMask & (1 << c.gameObjectValue.layer)) == 0 || !c.gameObjectValue.activeInHierarchy)
					continue;
				float t = c.Intersect(ray);
				if (t < 0f || t > distance || (hitInfo.hitCollider != null && t >= hitInfo.hitDistance))
					continue;
				hitInfo.hitCollider = c;
				hitInfo.hitDistance = t;
			}
			return hitInfo.hitCollider != null;
		}
	}
}
