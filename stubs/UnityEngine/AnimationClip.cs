// Stand-in for Unity's AnimationClip (engine not available here): a named blank clip.
namespace UnityEngine
{
	public class AnimationClip : Object { }
}
