// Stands in for the Unity engine: UnityEngine.Collider, here always a box (center and size in local space).
namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;

		public Bounds bounds
		{
			get
			{
				Transform t = transform;
				Vector3 s = Vector3.Scale(t.lossyScale, size);
				return new Bounds(t.TransformPoint(center), new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z)));
			}
		}

		// Distance along the ray to the box, or -1 when it misses.
		internal float Intersect(Ray ray)
		{
			Bounds b = bounds;
			Vector3 lo = b.min, hi = b.max, o = ray.origin, d = ray.direction;
			float near = float.NegativeInfinity, far = float.PositiveInfinity;
			if (!Slab(o.x, d.x, lo.x, hi.x, ref near, ref far) || !Slab(o.y, d.y, lo.y, hi.y, ref near, ref far) || !Slab(o.z, d.z, lo.z, hi.z, ref near, ref far))
				return -1f;
			if (far < 0f)
				return -1f;
			return near < 0f ? 0f : near;
		}

		static bool Slab(float origin, float direction, float lo, float hi, ref float near, ref float far)
		{
			if (direction == 0f)
				return origin >= lo && origin <= hi;
			float t1 = (lo - origin) / direction, t2 = (hi - origin) / direction;
			if (t1 > t2)
			{
				float swap = t1;
				t1 = t2;
				t2 = swap;
			}
			if (t1 > near)
				near = t1;
			if (t2 < far)
				far = t2;
			return near <= far;
		}
	}
}
