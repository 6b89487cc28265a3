// Stands in for the Unity engine: UnityEngine.Time, advanced by EngineLoop a fixed step a frame.
namespace UnityEngine
{
	public static class Time
	{
		public static float time { get; private set; }
		public static float realtimeSinceStartup { get; private set; }
		public static int frameCount { get; internal set; }

		public static float deltaTime
		{
			get { return EngineLoop.FrameTime; }
		}

		internal static void Advance(float step)
		{
			time += step;
			realtimeSinceStartup += step;
		}

		internal static void Reset()
		{
			time = 0f;
			realtimeSinceStartup = 0f;
			frameCount = 0;
		}
	}
}
