// Stand-in for Unity's Font (engine not available here): blank font art.
namespace UnityEngine
{
	public class Font : Object { }
}
