// Stand-in for Unity's Random (engine not available here): a System.Random with a fixed seed, so runs repeat.
namespace UnityEngine
{
	public static class Random
	{
		static System.Random s_rnd = new System.Random(12345);

		public static void InitState(int seed) { s_rnd = new System.Random(seed); }
		public static float value { get { return (float)s_rnd.NextDouble(); } }
		// Max is exclusive; when max < min the result lies in (max, min], as in Unity.
		public static int Range(int min, int max) { return max > min ? s_rnd.Next(min, max) : max == min ? min : max + 1 + s_rnd.Next(min - max); }

		public static Vector3 insideUnitSphere
		{
			get
			{
				Vector3 v;
				do v = new Vector3(value * 2f - 1f, value * 2f - 1f, value * 2f - 1f); while (v.sqrMagnitude > 1f);
				return v;
			}
		}
	}
}
