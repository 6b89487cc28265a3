// Stands in for the Unity engine: the player loop, the scene registry and the host's controls.
//
// The host drives the game through this class:
//   EngineLoop.RunFrame()              one frame: pending Start, Update, coroutines, LateUpdate, end-of-frame
//                                      destruction and WaitForEndOfFrame coroutines, then Time advances by
//                                      FrameTime, this frame's input is cleared and a new display mode applied.
//   EngineLoop.FrameTime               seconds a frame lasts (Time.deltaTime).
//   EngineLoop.PressKey(KeyCode), PressMouseButton(int), MousePosition
//                                      input for the next frame (pressed for that one frame).
//   EngineLoop.RegisterResource(path, asset)   what Resources.Load(path) returns.
//   EngineLoop.MakePrefab(gameObject)  takes an object out of the scene as an asset: it and the objects
//                                      put under it are never found, awoken or updated; Instantiate
//                                      clones it into the scene. Make it a prefab before adding components.
//   EngineLoop.Language                Application.systemLanguage.
//   EngineLoop.DebugBuild              Debug.isDebugBuild: a player built with "Development Build".
//   EngineLoop.QuitRequested, RequestedLevel, CursorTexture   what the game asked of the player.
//   EngineLoop.Reset()                 destroys every object and clears all static state.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class EngineLoop
	{
		public static float FrameTime = 1f / 30f;
		public static SystemLanguage Language = SystemLanguage.English;
		public static bool DebugBuild;
		public static bool QuitRequested { get; internal set; }
		public static string RequestedLevel { get; internal set; }
		public static Texture2D CursorTexture { get; internal set; }

		internal static readonly Dictionary<string, List<GameObject>> byName = new Dictionary<string, List<GameObject>>();
		internal static readonly Dictionary<string, List<GameObject>> byTag = new Dictionary<string, List<GameObject>>();
		internal static readonly List<Collider> colliders = new List<Collider>();
		internal static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
		static readonly HashSet<List<GameObject>> dirtyLists = new HashSet<List<GameObject>>();
		static readonly List<MonoBehaviour> updaters = new List<MonoBehaviour>();
		static readonly List<MonoBehaviour> lateUpdaters = new List<MonoBehaviour>();
		static readonly List<MonoBehaviour> startQueue = new List<MonoBehaviour>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<KeyValuePair<Object, float>> pendingDestroys = new List<KeyValuePair<Object, float>>();
		static readonly Dictionary<Type, Dictionary<string, MethodInfo[]>> methods = new Dictionary<Type, Dictionary<string, MethodInfo[]>>();
		static bool anyDestroyed;

		#region Host controls

		/// <summary>
		/// A frame here runs only Start, Update, coroutines, LateUpdate, destruction and
		/// end-of-frame coroutines; unlike Unity's player loop, it never calls FixedUpdate or OnGUI
		/// and has no physics or rendering step.
		/// </summary>
		public static void RunFrame()
		{
			Time.frameCount++;
			RunStarts();
			foreach (MonoBehaviour script in updaters.ToArray())
			{
				if (script.m_Live && script.m_Started)
					Call(script, "Update");
			}
			ResumeCoroutines(false);
			foreach (MonoBehaviour script in lateUpdaters.ToArray())
			{
				if (script.m_Live && script.m_Started)
					Call(script, "LateUpdate");
			}
			ProcessDestroys();
			ResumeCoroutines(true);
			Time.Advance(FrameTime);
			Input.EndFrame();
			Screen.EndFrame();
		}

		public static void PressKey(KeyCode key)
		{
			Input.Press(key);
		}

		public static void PressMouseButton(int button)
		{
			Input.PressMouse(button);
		}

		public static Vector3 MousePosition
		{
			get { return Input.mousePosition; }
			set { Input.mousePosition = value; }
		}

		public static void RegisterResource(string path, Object asset)
		{
			resources[path] = asset;
		}

		public static void MakePrefab(GameObject gameObject)
		{
			bool was = gameObject.activeInHierarchy;
			gameObject.isAsset = true;
			ActiveChanged(gameObject.transform, was);
		}

		public static void Reset()
		{
			List<GameObject> roots = new List<GameObject>();
			foreach (List<GameObject> named in byName.Values)
			{
				foreach (GameObject go in named)
				{
					if (!go.m_Destroyed && go.transform.parentValue == null)
						roots.Add(go);
				}
			}
			foreach (GameObject go in roots)
				DestroyNow(go);
			byName.Clear();
			byTag.Clear();
			colliders.Clear();
			resources.Clear();
			dirtyLists.Clear();
			updaters.Clear();
			lateUpdaters.Clear();
			startQueue.Clear();
			coroutines.Clear();
			pendingDestroys.Clear();
			anyDestroyed = false;
			QuitRequested = false;
			RequestedLevel = null;
			CursorTexture = null;
			Language = SystemLanguage.English;
			DebugBuild = false;
			Time.Reset();
			Input.Reset();
			Screen.Reset();
			Random.seed = Environment.TickCount;
			GUIUtility.systemCopyBuffer = "";
		}

		#endregion

		#region Scene registry

		internal static void Index(Dictionary<string, List<GameObject>> index, string key, GameObject go)
		{
			if (key == null || (index == byTag && key == "Untagged"))
				return;
			List<GameObject> list;
			if (!index.TryGetValue(key, out list))
				index[key] = list = new List<GameObject>();
			list.Add(go);
		}

		internal static void Unindex(Dictionary<string, List<GameObject>> index, string key, GameObject go)
		{
			List<GameObject> list;
			if (key != null && index.TryGetValue(key, out list))
				list.Remove(go);
		}

		// Takes a new object and the objects under it into the scene.
		internal static void Register(Transform t)
		{
			GameObject go = t.gameObjectValue;
			go.registered = true;
			Index(byName, go.name, go);
			Index(byTag, go.tag, go);
			foreach (Component c in go.components)
			{
				if (c is Collider)
					colliders.Add((Collider)c);
			}
			foreach (Transform child in t.children)
				Register(child);
		}

		#endregion

		#region Life cycle

		internal static void ComponentAdded(Component c)
		{
			if (c is Collider)
				colliders.Add((Collider)c);
			MonoBehaviour script = c as MonoBehaviour;
			if (script != null && c.gameObjectValue.activeInHierarchy)
				Awaken(script);
		}

		// Awake once, then OnEnable if enabled.
		static void Awaken(MonoBehaviour script)
		{
			if (script.m_Awoken)
				return;
			script.m_Awoken = true;
			if (Callback(script.GetType(), "Update") != null)
				updaters.Add(script);
			if (Callback(script.GetType(), "LateUpdate") != null)
				lateUpdaters.Add(script);
			Call(script, "Awake");
			if (script.enabledValue && !script.m_Destroyed && script.gameObjectValue.activeInHierarchy)
				Enable(script);
		}

		internal static void Enable(MonoBehaviour script)
		{
			if (!script.m_Awoken)
			{
				Awaken(script);
				return;
			}
			if (script.m_Live || script.m_Destroyed)
				return;
			script.m_Live = true;
			Call(script, "OnEnable");
			if (!script.m_Started)
				startQueue.Add(script);
		}

		internal static void Disable(MonoBehaviour script)
		{
			if (!script.m_Live)
				return;
			script.m_Live = false;
			Call(script, "OnDisable");
		}

		// Called after an object's active state or parent changed: wakes or puts to sleep the scripts below it.
		internal static void ActiveChanged(Transform t, bool was)
		{
			if (t.gameObjectValue.activeInHierarchy == was)
				return;
			if (was)
				Deactivate(t, true);
			else
				Activated(t);
		}

		internal static void Activated(Transform t)
		{
			GameObject go = t.gameObjectValue;
			if (!go.activeInHierarchy)
				return;
			foreach (Component c in go.components.ToArray())
			{
				MonoBehaviour script = c as MonoBehaviour;
				if (script == null || !go.activeInHierarchy)
					continue;
				if (script.enabledValue)
					Enable(script);
				else
					Awaken(script);
			}
			foreach (Transform child in t.children.ToArray())
				Activated(child);
		}

		static void Deactivate(Transform t, bool root)
		{
			GameObject go = t.gameObjectValue;
			if (!root && !go.activeSelfValue)
				return;
			foreach (Component c in go.components.ToArray())
			{
				MonoBehaviour script = c as MonoBehaviour;
				if (script != null)
				{
					Disable(script);
					StopCoroutines(script);
				}
			}
			foreach (Transform child in t.children.ToArray())
				Deactivate(child, false);
		}

		static void RunStarts()
		{
			while (startQueue.Count > 0)
			{
				MonoBehaviour[] queue = startQueue.ToArray();
				startQueue.Clear();
				foreach (MonoBehaviour script in queue)
				{
					if (script.m_Started || !script.m_Live)
						continue;
					script.m_Started = true;
					IEnumerator routine = Call(script, "Start") as IEnumerator;
					if (routine != null)
						StartCoroutine(script, routine);
				}
			}
		}

		#endregion

		#region Destruction

		internal static void ScheduleDestroy(Object obj, float time)
		{
			pendingDestroys.Add(new KeyValuePair<Object, float>(obj, time));
		}

		static void ProcessDestroys()
		{
			if (pendingDestroys.Count > 0)
			{
				List<Object> due = new List<Object>();
				pendingDestroys.RemoveAll(pending =>
				{
					if (pending.Value > Time.time)
						return false;
					due.Add(pending.Key);
					return true;
				});
				foreach (Object obj in due)
					DestroyNow(obj);
			}
			if (!anyDestroyed)
				return;
			anyDestroyed = false;
			foreach (List<GameObject> list in dirtyLists)
				list.RemoveAll(go => go.m_Destroyed);
			dirtyLists.Clear();
			colliders.RemoveAll(c => c.m_Destroyed);
			updaters.RemoveAll(s => s.m_Destroyed);
			lateUpdaters.RemoveAll(s => s.m_Destroyed);
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj.m_Destroyed)
				return;
			anyDestroyed = true;
			GameObject go = obj as GameObject;
			Component component = obj as Component;
			if (go != null)
			{
				Transform transform = go.transform;
				Transform parent = transform.parentValue;
				BeforeDestroy(transform);
				MarkDestroyed(transform);
				if (parent != null)
					parent.children.Remove(transform);
			}
			else if (component is Transform)
				Debug.LogError("Can't destroy Transform component of '" + component.name + "'. If you want to destroy the game object, please call 'Destroy' on the game object instead.");
			else if (component != null)
			{
				MonoBehaviour script = component as MonoBehaviour;
				if (script != null)
					BeforeDestroy(script);
				component.m_Destroyed = true;
				if (component.gameObjectValue != null)
					component.gameObjectValue.components.Remove(component);
			}
			else
				obj.m_Destroyed = true;
		}

		static void BeforeDestroy(Transform t)
		{
			foreach (Component c in t.gameObjectValue.components.ToArray())
			{
				MonoBehaviour script = c as MonoBehaviour;
				if (script != null)
					BeforeDestroy(script);
			}
			foreach (Transform child in t.children.ToArray())
				BeforeDestroy(child);
		}

		static void BeforeDestroy(MonoBehaviour script)
		{
			Disable(script);
			StopCoroutines(script);
			if (script.m_Awoken)
			{
				script.m_Awoken = false;
				Call(script, "OnDestroy");
			}
		}

		static void MarkDestroyed(Transform t)
		{
			GameObject go = t.gameObjectValue;
			foreach (Component c in go.components)
				c.m_Destroyed = true;
			go.m_Destroyed = true;
			List<GameObject> list;
			if (byName.TryGetValue(go.name ?? "", out list))
				dirtyLists.Add(list);
			if (byTag.TryGetValue(go.tag ?? "", out list))
				dirtyLists.Add(list);
			foreach (Transform child in t.children)
				MarkDestroyed(child);
		}

		#endregion

		#region Coroutines

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			if (owner.gameObjectValue != null && !owner.gameObjectValue.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine(owner, routine);
			Step(c);
			if (!c.done)
				coroutines.Add(c);
			return c;
		}

		internal static void StopCoroutines(MonoBehaviour owner)
		{
			foreach (Coroutine c in coroutines)
			{
				if (c.owner == (object)owner)
					c.done = true;
			}
		}

		// Runs a coroutine on to its next yield; a yielded IEnumerator runs nested.
		static void Step(Coroutine c)
		{
			c.lastStep = Time.frameCount;
			while (c.stack.Count > 0)
			{
				IEnumerator top = c.stack.Peek();
				bool moved;
				try
				{
					moved = top.MoveNext();
				}
				catch (Exception e)
				{
					Debug.LogException(e);
					c.done = true;
					return;
				}
				if (!moved)
				{
					c.stack.Pop();
					continue;
				}
				object yielded = top.Current;
				IEnumerator nested = yielded as IEnumerator;
				if (nested != null)
				{
					c.stack.Push(nested);
					continue;
				}
				if (yielded is Coroutine && ((Coroutine)yielded).done)
					continue;
				c.wait = yielded;
				WaitForSeconds seconds = yielded as WaitForSeconds;
				if (seconds != null)
					c.resumeAt = Time.time + seconds.seconds;
				return;
			}
			c.done = true;
			foreach (Coroutine waiting in coroutines.ToArray())
			{
				if (waiting.wait == c && !waiting.done)
					Step(waiting);
			}
		}

		static void ResumeCoroutines(bool endOfFrame)
		{
			if (coroutines.Count == 0)
				return;
			foreach (Coroutine c in coroutines.ToArray())
			{
				if (c.done)
					continue;
				MonoBehaviour owner = c.owner;
				if (owner.m_Destroyed || (owner.gameObjectValue != null && !owner.gameObjectValue.activeInHierarchy))
				{
					c.done = true;
					continue;
				}
				if (Ready(c, endOfFrame))
					Step(c);
			}
			coroutines.RemoveAll(c => c.done);
		}

		static bool Ready(Coroutine c, bool endOfFrame)
		{
			object wait = c.wait;
			// End-of-frame coroutines resume right after pending destroys are processed; Unity
			// resumes them after the frame is rendered, and here nothing is rendered.
			if (wait is WaitForEndOfFrame)
				return endOfFrame;
			if (endOfFrame || c.lastStep == Time.frameCount)
				return false;
			if (wait is WaitForSeconds)
				return Time.time >= c.resumeAt;
			if (wait is Coroutine)
				return ((Coroutine)wait).done;
			if (wait is WWW)
				return ((WWW)wait).isDone;
			if (wait is AsyncOperation)
				return ((AsyncOperation)wait).isDone;
			return true;
		}

		#endregion

		#region Messages

		// Finds the method of that name (any visibility, base classes too) that takes the value, or none.
		internal static MethodInfo Find(Type type, string name, object value)
		{
			Dictionary<string, MethodInfo[]> byMethod;
			if (!methods.TryGetValue(type, out byMethod))
				methods[type] = byMethod = new Dictionary<string, MethodInfo[]>();
			MethodInfo[] candidates;
			if (!byMethod.TryGetValue(name, out candidates))
			{
				List<MethodInfo> found = new List<MethodInfo>();
				for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				{
					foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if (m.Name == name && m.GetParameters().Length <= 1 && !m.ContainsGenericParameters)
							found.Add(m);
					}
				}
				byMethod[name] = candidates = found.ToArray();
			}
			MethodInfo fallback = null;
			foreach (MethodInfo m in candidates)
			{
				ParameterInfo[] parameters = m.GetParameters();
				if (parameters.Length == 0)
				{
					if (value == null)
						return m;
					fallback = m;
				}
				else if (value != null ? parameters[0].ParameterType.IsInstanceOfType(value) : fallback == null && !parameters[0].ParameterType.IsValueType)
				{
					if (value != null)
						return m;
					fallback = m;
				}
			}
			return fallback;
		}

		// The parameterless method of that name, as the engine's own messages (Awake, Update...) need.
		static MethodInfo Callback(Type type, string name)
		{
			MethodInfo m = Find(type, name, null);
			return m == null || m.GetParameters().Length > 0 ? null : m;
		}

		internal static object Call(MonoBehaviour script, string name)
		{
			MethodInfo m = Callback(script.GetType(), name);
			return m == null ? null : Invoke(script, m, null);
		}

		static object Invoke(MonoBehaviour script, MethodInfo m, object value)
		{
			try
			{
				return m.Invoke(script, m.GetParameters().Length == 0 ? null : new object[] { value });
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
				return null;
			}
		}

		// SendMessage: calls the method on every script of an active object; an IEnumerator result runs as a coroutine.
		internal static bool Deliver(GameObject go, string name, object value)
		{
			if (!go.activeInHierarchy)
				return false;
			bool received = false;
			foreach (Component c in go.components.ToArray())
			{
				MonoBehaviour script = c as MonoBehaviour;
				if (script == null || script.m_Destroyed)
					continue;
				MethodInfo m = Find(script.GetType(), name, value);
				if (m == null)
					continue;
				received = true;
				IEnumerator routine = Invoke(script, m, value) as IEnumerator;
				if (routine != null)
					StartCoroutine(script, routine);
			}
			return received;
		}

		#endregion

		// Unity's serializer never leaves a serialized string, array, list or [Serializable] field null.
		internal static void FillSerializedDefaults(object target)
		{
			Object.FillDefaults(target, 0);
		}
	}
}
