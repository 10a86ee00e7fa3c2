// Stand-in for Unity's RaycastHit (engine not available here): what a physics query hit.
namespace UnityEngine
{
	public struct RaycastHit
	{
		public Vector3 point;
		public float distance;
		internal Collider m_collider;
		public Collider collider { get { return m_collider; } }
	}
}
