// Stand-in for Unity's Collider (engine not available here): a shape kept as world-space bounds for queries and triggers.
namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true, isTrigger;

		internal Rigidbody attachedRigidbody
		{
			get { for (Transform t = transform; t != null; t = t.parent) { Rigidbody rb = t.GetComponent<Rigidbody>(); if (rb != null) return rb; } return null; }
		}
		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }

		internal bool live { get { return enabled && !m_destroyed && gameObject != null && gameObject.activeInHierarchy; } }
		internal static Vector3 Abs(Vector3 v) { return new Vector3(Mathf.Abs(v.x), Mathf.Abs(v.y), Mathf.Abs(v.z)); }
		internal static float MaxAbs(Vector3 v) { return Mathf.Max(Mathf.Abs(v.x), Mathf.Max(Mathf.Abs(v.y), Mathf.Abs(v.z))); }
	}
}
