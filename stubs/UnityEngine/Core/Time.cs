// Stand-in for Unity's UnityEngine.Time (engine not rebuilt): simulated clocks that EngineLoop.Frame advances.
namespace UnityEngine
{
	public static class Time
	{
		internal static double s_time, s_unscaled, s_realtime, s_levelLoad, s_fixedTime;

		public static float time { get { return (float)s_time; } }
		public static float deltaTime { get; internal set; }
		public static float unscaledTime { get { return (float)s_unscaled; } }
		public static float unscaledDeltaTime { get; internal set; }
		public static float realtimeSinceStartup { get { return (float)s_realtime; } }
		public static float timeSinceLevelLoad { get { return (float)(s_time - s_levelLoad); } }
		public static float fixedTime { get { return (float)s_fixedTime; } }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float smoothDeltaTime { get { return deltaTime; } }
		public static float timeScale { get; set; } = 1f;
		public static int frameCount { get; internal set; }

		internal static void Advance()
		{
			int fps = Application.targetFrameRate;
			float dt = fps > 0 ? 1f / fps : 1f / 30f;
			unscaledDeltaTime = dt;
			deltaTime = dt * timeScale;
			s_unscaled += dt;
			// Real time advances by the simulated step, not by the wall clock as in Unity, and
			// fixedTime simply follows time.
			s_realtime += dt;
			s_time += deltaTime;
			s_fixedTime = s_time;
			frameCount++;
		}

		internal static void Reset()
		{
			s_time = s_unscaled = s_realtime = s_levelLoad = s_fixedTime = 0;
			deltaTime = unscaledDeltaTime = 0f;
			timeScale = 1f;
			fixedDeltaTime = 0.02f;
			frameCount = 0;
		}
	}
}
