// Stands in for the Unity engine: UnityEngine.Screen, a fixed window size.
namespace UnityEngine
{
	public static class Screen
	{
		public static int width { get; private set; }
		public static int height { get; private set; }
		public static bool fullScreen { get; set; }
		public static bool showCursor { get; set; }

		static Screen()
		{
			Reset();
		}

		public static void SetResolution(int width, int height, bool fullscreen)
		{
			Screen.width = width;
			Screen.height = height;
			fullScreen = fullscreen;
		}

		internal static void Reset()
		{
			SetResolution(1280, 800, false);
			showCursor = true;
		}
	}
}
