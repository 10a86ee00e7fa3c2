// Stand-in for Unity's BoxCollider (engine not available here): a box (center/size) scaled and rotated by its transform, as world bounds.
namespace UnityEngine
{
	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;

		public override Bounds bounds
		{
			get
			{
				Transform t = transform;
				Vector3 h = size * 0.5f;
				Vector3 e = Abs(t.TransformVector(new Vector3(h.x, 0, 0))) + Abs(t.TransformVector(new Vector3(0, h.y, 0))) + Abs(t.TransformVector(new Vector3(0, 0, h.z)));
				return new Bounds(t.TransformPoint(center), e * 2f);
			}
		}
	}
}
