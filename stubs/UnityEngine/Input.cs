// Stands in for the Unity engine: UnityEngine.Input, this frame's keys and mouse as the host gave them.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> keysUp = new HashSet<KeyCode>();
		static readonly HashSet<int> buttonsDown = new HashSet<int>();

		public static Vector3 mousePosition { get; internal set; }

		public static bool anyKeyDown
		{
			get { return keysDown.Count > 0 || buttonsDown.Count > 0; }
		}

		public static bool GetKeyDown(KeyCode key)
		{
			return keysDown.Contains(key);
		}

		// A key is held only in the frame it is pressed.
		public static bool GetKey(KeyCode key)
		{
			return keysDown.Contains(key);
		}

		public static bool GetKeyUp(KeyCode key)
		{
			return keysUp.Contains(key);
		}

		public static bool GetMouseButtonDown(int button)
		{
			return buttonsDown.Contains(button);
		}

		internal static void Press(KeyCode key)
		{
			keysDown.Add(key);
		}

		internal static void PressMouse(int button)
		{
			buttonsDown.Add(button);
		}

		// What was pressed this frame is released in the next.
		internal static void EndFrame()
		{
			keysUp.Clear();
			keysUp.UnionWith(keysDown);
			keysDown.Clear();
			buttonsDown.Clear();
		}

		internal static void Reset()
		{
			keysDown.Clear();
			keysUp.Clear();
			buttonsDown.Clear();
			mousePosition = Vector3.zero;
		}
	}
}
