// Stand-in for the Unity engine (plain, only what the game's scripts call): Time, advanced by
// Host.Frame.
namespace UnityEngine
{
	/// <summary>
	/// Unlike Unity, realtimeSinceStartup here only adds up the steps passed to Advance and never
	/// reads the wall clock.
	/// </summary>
	public static class Time
	{
		internal static double s_time;
		internal static double s_realtime;
		internal static float s_deltaTime;
		internal static float s_unscaledDeltaTime;
		internal static float s_timeScale = 1f;
		internal static int s_frameCount;

		/// <summary>Scaled seconds since the start.</summary>
		public static float time { get { return (float)s_time; } }
		public static float deltaTime { get { return s_deltaTime; } }
		public static float unscaledDeltaTime { get { return s_unscaledDeltaTime; } }
		public static float realtimeSinceStartup { get { return (float)s_realtime; } }
		public static int frameCount { get { return s_frameCount; } }

		public static float timeScale
		{
			get { return s_timeScale; }
			set { s_timeScale = value; }
		}

		internal static void Reset()
		{
			s_time = 0;
			s_realtime = 0;
			s_deltaTime = 0f;
			s_unscaledDeltaTime = 0f;
			s_timeScale = 1f;
			s_frameCount = 0;
		}

		internal static void Advance(float dt)
		{
			s_frameCount++;
			s_realtime += dt;
			s_unscaledDeltaTime = dt;
			s_deltaTime = dt * s_timeScale;
			s_time += s_deltaTime;
		}
	}
}
