// Stand-in for Unity's QualitySettings (engine not available here): the chosen settings, kept.
namespace UnityEngine
{
	public enum BlendWeights { OneBone = 1, TwoBones = 2, FourBones = 4 }

	public static class QualitySettings
	{
		static int s_level;
		public static BlendWeights blendWeights = BlendWeights.TwoBones;
		public static int antiAliasing;

		public static void SetQualityLevel(int index, bool applyExpensiveChanges = true) { s_level = index; }
	}
}
