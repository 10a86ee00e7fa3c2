// Stand-in for Unity's AudioListener (engine not available here): the global volume.
namespace UnityEngine
{
	public class AudioListener : Behaviour
	{
		public static float volume = 1f;
	}
}
