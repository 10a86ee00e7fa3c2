// Stand-in for Unity's Time (engine not available here): advanced by EngineLoop in fixed 1/60 s frames.
namespace UnityEngine
{
	public static class Time
	{
		internal const float fixedDeltaTime = 0.02f;
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float smoothDeltaTime { get { return deltaTime; } }
		public static float unscaledTime { get; internal set; }
		public static float unscaledDeltaTime { get; internal set; }
		public static float realtimeSinceStartup { get; internal set; }
		public static int frameCount { get; internal set; }
		public static float timeScale = 1f;
	}
}
