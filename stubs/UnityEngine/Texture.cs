// Stand-in for Unity's Texture and Texture2D (engine not available here): blank art.
namespace UnityEngine
{
	public class Texture : Object { }
	public class Texture2D : Texture { }
}
