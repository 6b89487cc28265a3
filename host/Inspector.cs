// Fills the serialized fields of a scene component or panel holder as the scene file did in the editor's inspector:
// a GameObject field gets a child named after the field, a component field a child carrying that component,
// a [Serializable] panel holder a child (its Main object when it has one) with its own fields under it.
// Fields already set, arrays, lists, values and [HideInInspector] fields are left as they are.
using System;
using System.Linq;
using System.Reflection;
using Selnotor.Ghostcontrol.Management;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Ghostcontrol.Host
{
	/// <summary>
	/// Recursion is capped at depth 4 through both Add and holders, so component and holder types
	/// that refer to each other still end.
	/// </summary>
	public static class Inspector
	{
		static readonly Assembly Game = typeof(GameManager).Assembly;

		// Fills the fields of a component (or holder) with objects under the given GameObject.
		public static void Fill(object target, GameObject under, int depth = 0)
		{
			// The Main or MainPanel field is filled before the rest.
			foreach (FieldInfo field in Fields(target.GetType()).OrderBy(f => IsMain(f) ? 0 : 1))
				FillField(target, field, under, field.Name, depth);
		}

		static void FillField(object owner, FieldInfo field, GameObject under, string name, int depth)
		{
			Type type = field.FieldType;
			object value = field.GetValue(owner);
			// A destroyed Unity object compares equal to null, so its field gets filled again.
			if (value is Object && (Object)value != null)
				return;
			if (type == typeof(GameObject))
				field.SetValue(owner, Scene.Child(under, name));
			else if (typeof(Component).IsAssignableFrom(type) && !type.IsAbstract)
				field.SetValue(owner, Add(Scene.Child(under, name), type, depth));
			else if (type == typeof(Texture2D))
				field.SetValue(owner, new Texture2D { name = name });
			else if (type == typeof(AudioClip))
				field.SetValue(owner, Assets.Clip(name));
			else if (type == typeof(TextAsset))
				field.SetValue(owner, new TextAsset(""));
			else if (IsHolder(type) && depth < 4)
			{
				if (value == null)
					field.SetValue(owner, value = Activator.CreateInstance(type));
				FieldInfo main = Fields(type).FirstOrDefault(IsMain);
				// With a Main field, the holder's other fields go under the Main object (or the
				// component's object). Without one, they go under a child named after the holder
				// field.
				GameObject container = main != null ? null : Scene.Child(under, name);
				if (main != null)
				{
					FillField(value, main, under, name, depth + 1);
					object mainValue = main.GetValue(value);
					container = mainValue as GameObject ?? ((mainValue as Component) != null ? ((Component)mainValue).gameObject : Scene.Child(under, name));
				}
				foreach (FieldInfo f in Fields(type).Where(f => f != main))
					FillField(value, f, container, f.Name, depth + 1);
			}
		}

		// Adds a component as the editor did: an image button and a sprite animation draw on a sprite of their object,
		// an animator plays the clips of its library, a game script gets its fields filled.
		public static Component Add(GameObject go, Type type, int depth = 0)
		{
			// An existing component is reused, so adding the same type twice does not duplicate
			// it.
			Component c = go.GetComponent(type) ?? go.AddComponent(type);
			if (c is UIImageButton && ((UIImageButton)c).target == null)
				((UIImageButton)c).target = go.GetComponent<UISprite>() ?? go.AddComponent<UISprite>();
			if (c is UISpriteAnimation && go.GetComponent<UISprite>() == null)
				go.AddComponent<UISprite>();
			if (c is tk2dSpriteAnimator && ((tk2dSpriteAnimator)c).Library == null)
				((tk2dSpriteAnimator)c).Library = go.GetComponent<tk2dSpriteAnimation>() ?? go.AddComponent<tk2dSpriteAnimation>();
			// Only the game's own types get their fields filled. Engine and library components
			// keep their defaults.
			if (type.Assembly == Game && depth < 4)
				Fill(c, go, depth + 1);
			return c;
		}

		public static T Add<T>(GameObject go) where T : Component
		{
			return (T)Add(go, typeof(T));
		}

		static FieldInfo[] Fields(Type type)
		{
			// Keeps public, writable instance fields declared in the game's assembly, so fields
			// inherited from Unity types are left alone.
			return type.GetFields(BindingFlags.Instance | BindingFlags.Public)
				.Where(f => !f.IsInitOnly && !f.IsDefined(typeof(HideInInspector), false) && !f.IsDefined(typeof(NonSerializedAttribute), false))
				.Where(f => f.DeclaringType.Assembly == Game)
				.ToArray();
		}

		static bool IsMain(FieldInfo field)
		{
			return (field.Name == "Main" && field.FieldType == typeof(GameObject)) || (field.Name == "MainPanel" && typeof(Component).IsAssignableFrom(field.FieldType));
		}

		// A panel holder: a [Serializable] class of the game that holds scene objects.
		static bool IsHolder(Type type, int depth = 0)
		{
			// The depth limit of 3 stops the search on holder types that contain themselves.
			return type.Assembly == Game && type.IsClass && type.IsDefined(typeof(SerializableAttribute), false) && depth < 3
				&& Fields(type).Any(f => typeof(Object).IsAssignableFrom(f.FieldType) || IsHolder(f.FieldType, depth + 1));
		}
	}
}
