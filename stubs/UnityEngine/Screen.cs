// Stand-in for Unity's Screen (engine not available here): a fixed portrait phone screen.
namespace UnityEngine
{
	public static class SleepTimeout { public const int NeverSleep = -1, SystemSetting = -2; }

	public static class Screen
	{
		public static int width { get { return 720; } }
		public static int height { get { return 1280; } }
		public static bool fullScreen = true;
		public static int sleepTimeout = SleepTimeout.SystemSetting;
	}
}
