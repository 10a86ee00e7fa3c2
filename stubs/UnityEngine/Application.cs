// Stand-in for Unity's Application (engine not available here): platform, save folder, reachability, OpenURL/Quit printed.
using System;
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform { IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }
	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
	public enum SystemLanguage { ChineseSimplified, ChineseTraditional, English, French, German, Indonesian, Japanese, Korean, Spanish, Thai }

	public static class Application
	{
		static string s_dataPath = Path.Combine(Path.GetTempPath(), "GameStandInData");
		// Settable here so the player's --data chooses the save folder.
		public static string persistentDataPath { get { return s_dataPath; } set { s_dataPath = value; PlayerPrefs.Clear(); } }
		/// <summary>
		/// A fixed value in this stub; Unity reports the platform the player actually runs on.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
		public static bool isPlaying { get { return true; } }
		public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
		public static NetworkReachability internetReachability
		{
			get { return EngineLoop.offline ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork; }
		}
		public static int targetFrameRate = -1;

		/// <summary>
		/// Only writes the address to the console; Unity's OpenURL opens it.
		/// </summary>
		public static void OpenURL(string url) { Console.WriteLine("[Application] OpenURL " + url); }
		public static void Quit() { EngineLoop.Quit(); }
	}
}
