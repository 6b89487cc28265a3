// Stands in for the Unity engine: UnityEngine.GameObject, a named, tagged, layered node with components.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelfValue = true;
		internal bool registered;
		internal bool isAsset;
		readonly Transform _transform;
		string _tag = "Untagged";

		public GameObject(string name) : this(name, false)
		{
			EngineLoop.Register(_transform);
		}

		// A GameObject outside the scene until EngineLoop.Register takes it in (used while cloning).
		internal GameObject(string name, bool dormant)
		{
			base.name = name;
			_transform = new Transform();
			_transform.gameObjectValue = this;
			components.Add(_transform);
		}

		public override string name
		{
			get { return base.name; }
			set
			{
				if (registered)
					EngineLoop.Unindex(EngineLoop.byName, base.name, this);
				base.name = value;
				if (registered)
					EngineLoop.Index(EngineLoop.byName, value, this);
			}
		}

		public string tag
		{
			get { return _tag; }
			// Any string is taken as a tag here; Unity throws when the tag is not defined in the
			// tag manager.
			set
			{
				if (registered)
					EngineLoop.Unindex(EngineLoop.byTag, _tag, this);
				_tag = value;
				if (registered)
					EngineLoop.Index(EngineLoop.byTag, value, this);
			}
		}

		/// <summary>
		/// Any number is kept here; Unity reports an error for a layer outside 0 to 31.
		/// </summary>
		public int layer { get; set; }

		public Transform transform
		{
			get
			{
				if (m_Destroyed)
					throw new MissingReferenceException("The object of type 'GameObject' has been destroyed but you are still trying to access it.");
				return _transform;
			}
		}

		public GameObject gameObject
		{
			get { return this; }
		}

		public bool activeSelf
		{
			get { return activeSelfValue; }
		}

		public bool activeInHierarchy
		{
			get
			{
				for (Transform t = _transform; ; t = t.parentValue)
				{
					GameObject go = t.gameObjectValue;
					if (!go.activeSelfValue || go.m_Destroyed || !go.registered)
						return false;
					if (t.parentValue == null)
						return !go.isAsset;
				}
			}
		}

		public void SetActive(bool value)
		{
			if (value == activeSelfValue)
				return;
			bool was = activeInHierarchy;
			activeSelfValue = value;
			EngineLoop.ActiveChanged(_transform, was);
		}

		public void SetActiveRecursively(bool state)
		{
			foreach (Transform child in _transform.children.ToArray())
				child.gameObjectValue.SetActiveRecursively(state);
			SetActive(state);
		}

		public Renderer renderer
		{
			get { return GetComponent<Renderer>(); }
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type componentType)
		{
			// Only the first type of each RequireComponent is added here; Unity also adds the
			// second and third types it names.
			foreach (RequireComponent require in componentType.GetCustomAttributes(typeof(RequireComponent), true))
			{
				if (typeof(Component).IsAssignableFrom(require.m_Type0) && GetComponent(require.m_Type0) == null)
					AddComponent(require.m_Type0);
			}
			Component c = (Component)CreateInstance(componentType);
			EngineLoop.FillSerializedDefaults(c);
			c.gameObjectValue = this;
			components.Add(c);
			EngineLoop.ComponentAdded(c);
			return c;
		}

		public T GetComponent<T>()
		{
			return (T)(object)GetComponent(typeof(T));
		}

		public Component GetComponent(Type type)
		{
			if (m_Destroyed)
				throw new MissingReferenceException("The object of type 'GameObject' has been destroyed but you are still trying to access it.");
			foreach (Component c in components)
			{
				if (!c.m_Destroyed && type.IsInstanceOfType(c))
					return c;
			}
			return null;
		}

		public T[] GetComponents<T>()
		{
			List<T> result = new List<T>();
			foreach (Component c in components)
			{
				if (!c.m_Destroyed && c is T)
					result.Add((T)(object)c);
			}
			return result.ToArray();
		}

		public T GetComponentInChildren<T>()
		{
			return (T)(object)GetComponentInChildren(typeof(T));
		}

		public Component GetComponentInChildren(Type type)
		{
			if (!activeInHierarchy)
				return null;
			Component c = GetComponent(type);
			if (c != null)
				return c;
			foreach (Transform child in _transform.children)
			{
				c = child.gameObjectValue.GetComponentInChildren(type);
				if (c != null)
					return c;
			}
			return null;
		}

		public T[] GetComponentsInChildren<T>()
		{
			return GetComponentsInChildren<T>(false);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<T> result = new List<T>();
			CollectInChildren(result, includeInactive);
			return result.ToArray();
		}

		void CollectInChildren<T>(List<T> result, bool includeInactive)
		{
			if (!includeInactive && !activeInHierarchy)
				return;
			result.AddRange(GetComponents<T>());
			foreach (Transform child in _transform.children)
				child.gameObjectValue.CollectInChildren(result, includeInactive);
		}

		public void SendMessage(string methodName, SendMessageOptions options)
		{
			SendMessage(methodName, null, options);
		}

		// Calls the method of that name (public or not) on every script of this object; a
		// parameterless method also takes a message that carries a value.
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			if (!EngineLoop.Deliver(this, methodName, value) && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		// Finds an active object by name, or by a path of names separated by '/' (a leading '/'
		// anchors the path at a root object).
		public static GameObject Find(string name)
		{
			string[] parts = name.Trim('/').Split('/');
			List<GameObject> candidates;
			if (!EngineLoop.byName.TryGetValue(parts[parts.Length - 1], out candidates))
				return null;
			foreach (GameObject go in candidates)
			{
				if (!go.activeInHierarchy)
					continue;
				Transform t = go._transform;
				int i = parts.Length - 2;
				for (; i >= 0; i--)
				{
					t = t.parentValue;
					if (t == null || t.gameObjectValue.name != parts[i])
						break;
				}
				if (i < 0 && (!name.StartsWith("/") || t.parentValue == null))
					return go;
			}
			return null;
		}

		/// <summary>
		/// An undefined tag gives null here, and an empty array in FindGameObjectsWithTag, unlike
		/// Unity, which throws.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag)
		{
			List<GameObject> tagged;
			if (EngineLoop.byTag.TryGetValue(tag, out tagged))
			{
				foreach (GameObject go in tagged)
				{
					if (go.activeInHierarchy)
						return go;
				}
			}
			return null;
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			List<GameObject> result = new List<GameObject>();
			List<GameObject> tagged;
			if (EngineLoop.byTag.TryGetValue(tag, out tagged))
			{
				foreach (GameObject go in tagged)
				{
					if (go.activeInHierarchy)
						result.Add(go);
				}
			}
			return result.ToArray();
		}
	}
}
