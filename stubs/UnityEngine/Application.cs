// Stands in for the Unity engine: UnityEngine.Application; what the game asks of the player is kept in EngineLoop.
namespace UnityEngine
{
	public static class Application
	{
		public static bool isPlaying { get { return true; } }
		public static bool isEditor { get { return false; } }
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
		public static SystemLanguage systemLanguage { get { return EngineLoop.Language; } }
		public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }
		public static bool runInBackground { get; set; }

		public static void Quit()
		{
			EngineLoop.QuitRequested = true;
		}

		public static AsyncOperation LoadLevelAsync(string levelName)
		{
			EngineLoop.RequestedLevel = levelName;
			return new AsyncOperation();
		}

		public static void OpenURL(string url)
		{
			Debug.Log("OpenURL " + url);
		}

		public static void CaptureScreenshot(string filename)
		{
		}
	}
}
