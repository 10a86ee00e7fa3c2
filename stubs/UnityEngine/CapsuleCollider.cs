// Stand-in for Unity's CapsuleCollider (engine not available here): a capsule (center/radius/height/direction) as world bounds.
namespace UnityEngine
{
	public class CapsuleCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f;
		public float height = 2f;
		public int direction = 1;

		public override Bounds bounds
		{
			get
			{
				Transform t = transform;
				Vector3 s = Abs(t.lossyScale), axis = Vector3.zero;
				axis[direction] = 1f;
				float r = radius * Mathf.Max(s[(direction + 1) % 3], s[(direction + 2) % 3]);
				float half = Mathf.Max(0f, height * 0.5f * s[direction] - r);
				Vector3 c = t.TransformPoint(center), d = t.TransformDirection(axis) * half;
				return new Bounds(c, (Abs(d) + Vector3.one * r) * 2f);
			}
		}
	}
}
