// Stand-in for Unity's Rect (engine not available here): an axis-aligned 2D rectangle.

namespace UnityEngine
{
	public struct Rect
	{
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }

		public float xMin { get { return x; } }
		public float yMin { get { return y; } }
		public float xMax { get { return x + width; } }
		public float yMax { get { return y + height; } }

		public static bool operator ==(Rect a, Rect b) { return a.x == b.x && a.y == b.y && a.width == b.width && a.height == b.height; }
		public static bool operator !=(Rect a, Rect b) { return !(a == b); }
		public override bool Equals(object o) { return o is Rect r && r == this; }
		/// <summary>
		/// HashCode.Combine makes these hashes change from run to run, unlike Unity's fixed
		/// formula.
		/// </summary>
		public override int GetHashCode() { return System.HashCode.Combine(x, y, width, height); }
	}
}
