// Stand-in for Unity's NavMesh and its path/hit types (engine not available here): the whole world is one flat walkable
// area, so every point samples to itself and every path is the straight line.
namespace UnityEngine
{
	public enum NavMeshPathStatus { PathComplete, PathPartial, PathInvalid }
	public enum OffMeshLinkType { LinkTypeManual, LinkTypeDropDown, LinkTypeJumpAcross }

	public struct NavMeshHit
	{
		public Vector3 position;
		public int mask;
	}

	public struct OffMeshLinkData
	{
		public Vector3 endPos;
		public OffMeshLinkType linkType;
	}

	public class NavMeshPath
	{
		internal Vector3[] corners = new Vector3[0];
		public NavMeshPathStatus status = NavMeshPathStatus.PathInvalid;
	}

	public static class NavMesh
	{
		public const int AllAreas = -1;

		public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
		{
			hit = new NavMeshHit { position = sourcePosition, mask = 1 };
			return true;
		}
		public static bool CalculatePath(Vector3 sourcePosition, Vector3 targetPosition, int areaMask, NavMeshPath path)
		{
			path.corners = new[] { sourcePosition, targetPosition };
			path.status = NavMeshPathStatus.PathComplete;
			return true;
		}
	}
}
