// Stands in for the Unity engine: UnityEngine.Application; what the game asks of the player is kept in EngineLoop.
using System.Net.NetworkInformation;

namespace UnityEngine
{
	public static class Application
	{
		public static bool isPlaying { get { return true; } }
		public static bool isEditor { get { return false; } }
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
		public static SystemLanguage systemLanguage { get { return EngineLoop.Language; } }

		// Reachable when a network interface other than loopback is up.
		public static NetworkReachability internetReachability
		{
			get
			{
				foreach (NetworkInterface n in NetworkInterface.GetAllNetworkInterfaces())
				{
					if (n.OperationalStatus == OperationalStatus.Up && n.NetworkInterfaceType != NetworkInterfaceType.Loopback)
						return NetworkReachability.ReachableViaLocalAreaNetwork;
				}
				return NetworkReachability.NotReachable;
			}
		}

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
