// Stands in for the Unity engine: UnityEngine.Component, the base of everything attached to a GameObject.
namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject gameObjectValue;

		public GameObject gameObject
		{
			get
			{
				if (m_Destroyed)
					throw new MissingReferenceException("The object of type '" + GetType().Name + "' has been destroyed but you are still trying to access it.");
				return gameObjectValue;
			}
		}

		public Transform transform
		{
			get { return gameObject == null ? null : gameObjectValue.transform; }
		}

		public override string name
		{
			// A component attached to no object keeps its own name here; in Unity, every component
			// belongs to a GameObject.
			get { return gameObjectValue == null ? base.name : gameObjectValue.name; }
			set
			{
				if (gameObjectValue == null)
					base.name = value;
				else
					gameObjectValue.name = value;
			}
		}

		public string tag
		{
			get { return gameObject.tag; }
			set { gameObject.tag = value; }
		}

		public Renderer renderer
		{
			get { return GetComponent<Renderer>(); }
		}

		public AudioSource audio
		{
			get { return GetComponent<AudioSource>(); }
		}

		public Collider collider
		{
			get { return GetComponent<Collider>(); }
		}

		public T GetComponent<T>()
		{
			return gameObject.GetComponent<T>();
		}

		public T GetComponentInChildren<T>()
		{
			return gameObject.GetComponentInChildren<T>();
		}

		public T[] GetComponentsInChildren<T>()
		{
			return gameObject.GetComponentsInChildren<T>(false);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			return gameObject.GetComponentsInChildren<T>(includeInactive);
		}

		public void SendMessage(string methodName, SendMessageOptions options)
		{
			gameObject.SendMessage(methodName, options);
		}
	}
}
