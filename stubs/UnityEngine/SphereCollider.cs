// Stand-in for Unity's SphereCollider (engine not available here): a sphere (center/radius) scaled by the largest axis, as world bounds.
namespace UnityEngine
{
	public class SphereCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f;

		public override Bounds bounds
		{
			get { float r = radius * MaxAbs(transform.lossyScale); return new Bounds(transform.TransformPoint(center), Vector3.one * (2f * r)); }
		}
	}
}
