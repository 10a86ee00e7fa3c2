// Stand-in for Unity's AudioClip (engine not available here): blank sound art with a short fixed length.
namespace UnityEngine
{
	public class AudioClip : Object
	{
		internal float length = Animator.BlankLength;
	}
}
