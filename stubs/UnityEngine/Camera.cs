// Stands in for the Unity engine: UnityEngine.Camera, an orthographic camera looking along +z from its position.
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float orthographicSize = 5f;

		// The first enabled camera on an active object tagged MainCamera.
		public static Camera main
		{
			get
			{
				foreach (GameObject go in GameObject.FindGameObjectsWithTag("MainCamera"))
				{
					Camera c = go.GetComponent<Camera>();
					if (c != null && c.enabled)
						return c;
				}
				return null;
			}
		}

		float UnitsPerPixel
		{
			get { return 2f * orthographicSize / Screen.height; }
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			Vector3 p = transform.position;
			float u = UnitsPerPixel;
			return new Vector3(p.x + (position.x - Screen.width * 0.5f) * u, p.y + (position.y - Screen.height * 0.5f) * u, p.z + position.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 p = transform.position;
			float u = UnitsPerPixel;
			return new Vector3((position.x - p.x) / u + Screen.width * 0.5f, (position.y - p.y) / u + Screen.height * 0.5f, position.z - p.z);
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			return new Ray(ScreenToWorldPoint(new Vector3(position.x, position.y, 0f)), Vector3.forward);
		}
	}
}
