// Stand-in for UnityEngine.Time (Unity engine API): frame times, advanced only by EngineHost.Step so runs repeat exactly.
namespace UnityEngine
{
	public sealed class Time
	{
		internal static int s_FrameCount;
		internal static double s_Time;
		internal static double s_Realtime;
		private static float s_DeltaTime;
		private static float s_UnscaledDeltaTime;
		private static float s_TimeScale = 1f;

		// Step length times timeScale.
		public static float deltaTime { get { return s_DeltaTime; } }
		public static float unscaledDeltaTime { get { return s_UnscaledDeltaTime; } }
		// Sum of the scaled steps.
		public static float time { get { return (float)s_Time; } }
		// Sum of the steps, whatever the time scale.
		public static float realtimeSinceStartup { get { return (float)s_Realtime; } }
		public static float timeScale { get { return s_TimeScale; } set { s_TimeScale = value; } }

		internal static void Advance(float seconds)
		{
			s_FrameCount++;
			s_UnscaledDeltaTime = seconds;
			s_DeltaTime = seconds * s_TimeScale;
			s_Time += s_DeltaTime;
			s_Realtime += seconds;
		}

		internal static void Reset()
		{
			s_FrameCount = 0;
			s_Time = 0;
			s_Realtime = 0;
			s_DeltaTime = 0f;
			s_UnscaledDeltaTime = 0f;
			s_TimeScale = 1f;
		}
	}
}
