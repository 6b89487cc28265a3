// Stands in for the Unity engine: UnityEngine.Object, the base of everything the engine owns.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public class Object
	{
		string _name;
		internal bool m_Destroyed;

		public virtual string name
		{
			get { return _name; }
			set { _name = value; }
		}

		// A destroyed object compares equal to null, as in Unity.
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = (object)a == null || a.m_Destroyed;
			bool bNull = (object)b == null || b.m_Destroyed;
			if (aNull || bNull)
				return aNull && bNull;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public static implicit operator bool(Object o)
		{
			return o != null;
		}

		public override bool Equals(object other)
		{
			if (other == null)
				return m_Destroyed;
			Object o = other as Object;
			return (object)o != null && this == o;
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		public override string ToString()
		{
			return name + " (" + GetType().FullName + ")";
		}

		public static void Destroy(Object obj)
		{
			Destroy(obj, 0f);
		}

		public static void Destroy(Object obj, float t)
		{
			if ((object)obj != null)
				EngineLoop.ScheduleDestroy(obj, Time.time + t);
		}

		public static void DestroyImmediate(Object obj)
		{
			if ((object)obj != null)
				EngineLoop.DestroyNow(obj);
		}

		/// <summary>
		/// The rotation argument is ignored in this stub, and the clone is only moved to position,
		/// unlike Unity, which also sets the clone's rotation to rotation.
		/// </summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			Object clone = Clone(original);
			GameObject go = clone as GameObject ?? (clone as Component)?.gameObject;
			if (go != null)
			{
				go.transform.position = position;
				EngineLoop.Activated(go.transform);
			}
			return clone;
		}

		// Clones a GameObject (or a component's GameObject) with its children and the serialized
		// fields of its components; references into the cloned hierarchy point into the clone.
		// The clone stays dormant until the caller activates it (Awake/OnEnable).
		static Object Clone(Object original)
		{
			Component originalComponent = original as Component;
			GameObject source = originalComponent != null ? originalComponent.gameObject : original as GameObject;
			if (source == null)
			{
				// An object that is neither a GameObject nor a component is copied shallowly in
				// this stub, with every field copied and reference fields such as lists shared
				// with the original, unlike Unity, which builds the copy from the object's
				// serialized data.
				Object copy = (Object)original.MemberwiseClone();
				copy.name = original.name + "(Clone)";
				return copy;
			}
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject root = CloneTree(source.transform, null, map);
			root.name = source.name + "(Clone)";
			foreach (KeyValuePair<Object, Object> pair in map)
			{
				Component from = pair.Key as Component;
				if (from != null && !(from is Transform))
					CopyFields(from, (Component)pair.Value, map);
			}
			EngineLoop.Register(root.transform);
			return originalComponent != null ? map[originalComponent] : root;
		}

		static GameObject CloneTree(Transform source, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject from = source.gameObject;
			GameObject to = new GameObject(from.name, true);
			to.tag = from.tag;
			to.layer = from.layer;
			to.activeSelfValue = from.activeSelf;
			Transform t = to.transform;
			// Only position, scale, tag, layer and active state are carried over, and no rotation
			// is copied for the root or any child in this stub, unlike Unity, whose clone keeps
			// the rotations of the copied hierarchy.
			t.localPositionValue = parent == null ? source.position : source.localPosition;
			t.localScaleValue = parent == null ? source.lossyScale : source.localScale;
			if (parent != null)
			{
				t.parentValue = parent;
				parent.children.Add(t);
			}
			map[from] = to;
			map[source] = t;
			foreach (Component c in from.components)
			{
				if (c is Transform || c.m_Destroyed)
					continue;
				Component copy = (Component)CreateInstance(c.GetType());
				Behaviour b = c as Behaviour;
				if (b != null)
					((Behaviour)copy).enabledValue = b.enabledValue;
				copy.gameObjectValue = to;
				to.components.Add(copy);
				map[c] = copy;
			}
			foreach (Transform child in source.children)
				CloneTree(child, t, map);
			return to;
		}

		static readonly Dictionary<Type, FieldInfo[]> serializedFields = new Dictionary<Type, FieldInfo[]>();

		static void CopyFields(object from, object to, Dictionary<Object, Object> map)
		{
			foreach (FieldInfo f in SerializedFields(from.GetType()))
				f.SetValue(to, CopyValue(f.GetValue(from), map, 0));
		}

		// The fields Unity serializes: public or [SerializeField], not [NonSerialized], of a serializable type.
		static FieldInfo[] SerializedFields(Type type)
		{
			FieldInfo[] result;
			if (serializedFields.TryGetValue(type, out result))
				return result;
			List<FieldInfo> list = new List<FieldInfo>();
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || !IsSerializable(f.FieldType))
						continue;
					if (f.IsPublic || f.IsDefined(typeof(SerializeField), false))
						list.Add(f);
				}
			}
			result = list.ToArray();
			serializedFields[type] = result;
			return result;
		}

		static bool IsSerializable(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
				return true;
			if (t.IsArray)
				return t.GetArrayRank() == 1 && IsSerializable(t.GetElementType());
			if (t.IsGenericType)
				return t.GetGenericTypeDefinition() == typeof(List<>) && IsSerializable(t.GetGenericArguments()[0]);
			if (t.IsValueType && t.Namespace == "UnityEngine")
				return true;
			return !t.IsAbstract && !t.IsInterface && !typeof(Delegate).IsAssignableFrom(t) && t.IsDefined(typeof(SerializableAttribute), false) && !(t.Namespace ?? "").StartsWith("System");
		}

		static object CopyValue(object value, Dictionary<Object, Object> map, int depth)
		{
			if (value == null)
				return null;
			Object o = value as Object;
			if ((object)o != null)
			{
				Object mapped;
				return map.TryGetValue(o, out mapped) ? mapped : o;
			}
			Type t = value.GetType();
			if (t.IsPrimitive || t.IsEnum || value is string || depth > 7)
				return value;
			Array array = value as Array;
			if (array != null)
			{
				Array copy = Array.CreateInstance(t.GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++)
					copy.SetValue(CopyValue(array.GetValue(i), map, depth + 1), i);
				return copy;
			}
			IList list = value as IList;
			if (list != null)
			{
				IList copy = (IList)Activator.CreateInstance(t);
				foreach (object item in list)
					copy.Add(CopyValue(item, map, depth + 1));
				return copy;
			}
			if (t.IsValueType && t.Namespace == "UnityEngine")
				return value;
			object instance = t.IsValueType ? Activator.CreateInstance(t) : CreateInstance(t);
			foreach (FieldInfo f in SerializedFields(t))
				f.SetValue(instance, CopyValue(f.GetValue(value), map, depth + 1));
			return instance;
		}

		// As Unity, a script without a parameterless constructor is still created.
		internal static object CreateInstance(Type t)
		{
			return HasDefaultConstructor(t) ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
		}

		static bool HasDefaultConstructor(Type t)
		{
			return t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null;
		}

		// What Unity's serializer does to a new component: no serialized string, array, list or
		// [Serializable] object is left null.
		internal static void FillDefaults(object target, int depth)
		{
			foreach (FieldInfo f in SerializedFields(target.GetType()))
			{
				Type t = f.FieldType;
				object value = f.GetValue(target);
				if (value == null)
				{
					if (t == typeof(string))
						value = "";
					else if (t.IsArray)
						value = Array.CreateInstance(t.GetElementType(), 0);
					else if (typeof(Object).IsAssignableFrom(t) || (t.IsClass && !HasDefaultConstructor(t)))
						continue;
					else
						value = Activator.CreateInstance(t, true);
					f.SetValue(target, value);
				}
				if (depth < 7 && t.IsClass && !t.IsArray && !(value is string) && !(value is Object) && !(value is IList))
					FillDefaults(value, depth + 1);
			}
		}
	}
}
