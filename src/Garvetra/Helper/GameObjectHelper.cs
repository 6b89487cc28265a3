using System.Collections.Generic;
using UnityEngine;

namespace Garvetra.Helper
{
	public static class GameObjectHelper
	{
		public enum ChildListMode
		{
			/// <summary>The direct children only.</summary>
			SingleLayer
		}

		public enum DestroyMode
		{
			/// <summary>Object.Destroy, at the end of the frame.</summary>
			Normal
		}

		/// <summary>
		/// Destroys every child of <paramref name="parent"/>. The children are detached first, so they no longer
		/// count as children while they wait for their destruction.
		/// </summary>
		public static void DestroyAllChildren(this GameObject parent, DestroyMode mode = DestroyMode.Normal)
		{
			foreach (GameObject child in GetAllChildren(parent, ChildListMode.SingleLayer))
			{
				child.transform.parent = null;
				Object.Destroy(child);
			}
		}

		/// <summary>
		/// Lists the children of <paramref name="parent"/> in transform order.
		/// </summary>
		public static List<GameObject> GetAllChildren(GameObject parent, ChildListMode mode)
		{
			var children = new List<GameObject>();
			foreach (Transform child in parent.transform)
			{
				children.Add(child.gameObject);
			}
			return children;
		}

		/// <summary>
		/// Returns the first component of type <typeparamref name="T"/> on <paramref name="gameObject"/> or on one of its parents, or null.
		/// </summary>
		public static T GetComponentInParents<T>(GameObject gameObject) where T : Component
		{
			for (Transform t = gameObject.transform; t != null; t = t.parent)
			{
				T component = t.GetComponent<T>();
				if (component != null)
					return component;
			}
			return null;
		}

		/// <summary>
		/// Returns the direct child of <paramref name="parent"/> with that name, or null.
		/// </summary>
		public static GameObject GetChildByName(this GameObject parent, string name)
		{
			foreach (Transform child in parent.transform)
			{
				if (child.name == name)
					return child.gameObject;
			}
			return null;
		}
	}
}
