// Stands in for the Unity engine: UnityEngine.Transform, the position in a hierarchy of GameObjects (no rotation).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Transform parentValue;
		internal readonly List<Transform> children = new List<Transform>();
		internal Vector3 localPositionValue;
		internal Vector3 localScaleValue = Vector3.one;

		internal Transform()
		{
		}

		public Vector3 localPosition
		{
			get { return localPositionValue; }
			set { localPositionValue = value; }
		}

		public Vector3 localScale
		{
			get { return localScaleValue; }
			set { localScaleValue = value; }
		}

		public Vector3 lossyScale
		{
			get { return parentValue == null ? localScaleValue : Vector3.Scale(parentValue.lossyScale, localScaleValue); }
		}

		public Vector3 position
		{
			get { return parentValue == null ? localPositionValue : parentValue.TransformPoint(localPositionValue); }
			set { localPositionValue = parentValue == null ? value : parentValue.InverseTransformPoint(value); }
		}

		public Vector3 TransformPoint(Vector3 position)
		{
			return this.position + Vector3.Scale(lossyScale, position);
		}

		public Vector3 InverseTransformPoint(Vector3 position)
		{
			Vector3 s = lossyScale;
			Vector3 d = position - this.position;
			return new Vector3(s.x == 0 ? 0 : d.x / s.x, s.y == 0 ? 0 : d.y / s.y, s.z == 0 ? 0 : d.z / s.z);
		}

		public Transform parent
		{
			get { return parentValue; }
			set { SetParent(value, true); }
		}

		// Moves this transform under another one; with worldPositionStays it keeps its place and size in the world.
		public void SetParent(Transform parent, bool worldPositionStays)
		{
			if (parent == parentValue)
				return;
			GameObject go = gameObjectValue;
			bool was = go.activeInHierarchy;
			Vector3 worldPosition = position;
			Vector3 worldScale = lossyScale;
			if (parentValue != null)
				parentValue.children.Remove(this);
			parentValue = parent;
			if (parent != null)
				parent.children.Add(this);
			if (worldPositionStays)
			{
				position = worldPosition;
				Vector3 s = parent == null ? Vector3.one : parent.lossyScale;
				localScaleValue = new Vector3(s.x == 0 ? 0 : worldScale.x / s.x, s.y == 0 ? 0 : worldScale.y / s.y, s.z == 0 ? 0 : worldScale.z / s.z);
			}
			EngineLoop.ActiveChanged(this, was);
		}

		public int childCount
		{
			get { return children.Count; }
		}

		/// <summary>
		/// An index out of range throws ArgumentOutOfRangeException from the list here, where Unity
		/// throws a UnityException.
		/// </summary>
		public Transform GetChild(int index)
		{
			return children[index];
		}

		// Finds a child by name or by a path of names separated by '/', inactive ones too.
		public Transform Find(string name)
		{
			return Find(name.Split('/'), 0);
		}

		Transform Find(string[] parts, int index)
		{
			foreach (Transform child in children)
			{
				if (child.gameObjectValue.name != parts[index])
					continue;
				if (index == parts.Length - 1)
					return child;
				Transform found = child.Find(parts, index + 1);
				if (found != null)
					return found;
			}
			return null;
		}

		public Transform FindChild(string name)
		{
			return Find(name);
		}

		/// <summary>
		/// Walks a copy of the children taken at the call, so reparenting during a foreach still
		/// visits every original child; Unity's enumerator reads the live children by index and can
		/// skip some.
		/// </summary>
		public IEnumerator GetEnumerator()
		{
			return children.ToArray().GetEnumerator();
		}
	}
}
