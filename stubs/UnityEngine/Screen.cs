// Stands in for the Unity engine: UnityEngine.Screen, a fixed window size; as in Unity, a new display mode takes effect at the end of the frame.
namespace UnityEngine
{
	public static class Screen
	{
		static bool mFullScreen, nextFullScreen;

		public static int width { get; private set; }
		public static int height { get; private set; }
		public static bool fullScreen
		{
			get { return mFullScreen; }
			set { nextFullScreen = value; }
		}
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

		internal static void EndFrame()
		{
			mFullScreen = nextFullScreen;
		}

		internal static void Reset()
		{
			SetResolution(1280, 800, false);
			EndFrame();
			showCursor = true;
		}
	}
}
