// Stand-in for Unity's NavMeshAgent (engine not available here): on the flat world it walks its transform straight toward
// the destination at speed each frame, driven by the loop's Update (so it is a MonoBehaviour here).
namespace UnityEngine
{
	public class NavMeshAgent : MonoBehaviour
	{
		public float speed = 3.5f, angularSpeed = 120f, radius = 0.5f, baseOffset;
		public bool autoRepath = true, autoTraverseOffMeshLink = true;
		public bool isOnOffMeshLink { get { return false; } }
		public OffMeshLinkData currentOffMeshLinkData { get { return new OffMeshLinkData(); } }
		public bool pathPending { get { return false; } }
		public bool hasPath { get; private set; }
		public Vector3 velocity { get; private set; }
		Vector3 m_dest;

		public bool SetDestination(Vector3 target)
		{
			if (!isActiveAndEnabled) return false;
			m_dest = target;
			hasPath = true;
			return true;
		}
		public bool SetPath(NavMeshPath path)
		{
			if (path.status == NavMeshPathStatus.PathInvalid || path.corners.Length == 0) return false;
			return SetDestination(path.corners[path.corners.Length - 1]);
		}
		public void ResetPath() { hasPath = false; velocity = Vector3.zero; }
		public void CompleteOffMeshLink() { }
		// Nothing bounds the flat world, so a straight move never hits an edge.
		public bool Raycast(Vector3 targetPosition, out NavMeshHit hit)
		{
			hit = new NavMeshHit { position = targetPosition, mask = 1 };
			return false;
		}

		void Update()
		{
			if (!hasPath) return;
			Vector3 pos = transform.position, to = m_dest - pos;
			float dist = to.magnitude;
			if (dist <= speed * Time.deltaTime) { transform.position = m_dest; ResetPath(); return; }
			velocity = to / dist * speed;
			transform.position = pos + velocity * Time.deltaTime;
		}

		void OnDisable() { ResetPath(); }
	}
}
