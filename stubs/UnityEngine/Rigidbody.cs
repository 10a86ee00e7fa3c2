// Stand-in for Unity's Rigidbody (engine not available here): marks a body for trigger events; no simulation (the game's bodies are kinematic).
namespace UnityEngine
{
	public class Rigidbody : Component
	{
		public bool useGravity = true;
		public bool isKinematic;
	}
}
