// Stand-in for Unity's Transform (engine not available here): hierarchy and real TRS math.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal List<Transform> m_children = new List<Transform>();
		Transform m_parent;
		Vector3 m_pos, m_scale = Vector3.one;
		Quaternion m_rot = Quaternion.identity;
		public bool hasChanged = true;

		void Changed() { hasChanged = true; foreach (Transform c in m_children) c.Changed(); }

		public Vector3 localPosition { get { return m_pos; } set { m_pos = value; Changed(); } }
		public Quaternion localRotation { get { return m_rot; } set { m_rot = value; Changed(); } }
		public Vector3 localScale { get { return m_scale; } set { m_scale = value; Changed(); } }

		public Vector3 position
		{
			get { return m_parent == null ? m_pos : m_parent.TransformPoint(m_pos); }
			set { localPosition = m_parent == null ? value : m_parent.InverseTransformPoint(value); }
		}
		public Quaternion rotation
		{
			get { return m_parent == null ? m_rot : m_parent.rotation * m_rot; }
			set { localRotation = m_parent == null ? value : Quaternion.Inverse(m_parent.rotation) * value; }
		}
		/// <summary>
		/// The Euler angles here can only be read, unlike Unity, where setting
		/// transform.eulerAngles also sets the rotation.
		/// </summary>
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } }
		public Vector3 lossyScale { get { return m_parent == null ? m_scale : Vector3.Scale(m_parent.lossyScale, m_scale); } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 up { get { return rotation * Vector3.up; } }

		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 r = m_pos + m_rot * Vector3.Scale(m_scale, p);
			return m_parent == null ? r : m_parent.TransformPoint(r);
		}
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			if (m_parent != null) p = m_parent.InverseTransformPoint(p);
			return Div(Quaternion.Inverse(m_rot) * (p - m_pos), m_scale);
		}
		public Vector3 TransformDirection(Vector3 d) { return rotation * d; }
		public Vector3 TransformVector(Vector3 v) { return rotation * Vector3.Scale(lossyScale, v); }
		static Vector3 Div(Vector3 v, Vector3 s) { return new Vector3(s.x == 0 ? 0 : v.x / s.x, s.y == 0 ? 0 : v.y / s.y, s.z == 0 ? 0 : v.z / s.z); }

		public void Translate(Vector3 v) { position += TransformDirection(v); }
		public void Rotate(Vector3 euler) { localRotation = m_rot * Quaternion.Euler(euler); }
		public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z)); }

		public Transform parent { get { return m_parent; } set { SetParent(value, true); } }
		/// <summary>
		/// SetParent is internal here, unlike Unity, where it is public. Outside code can only
		/// reparent through the parent setter, which keeps the world position, rotation and scale.
		/// </summary>
		internal void SetParent(Transform p, bool worldPositionStays)
		{
			if (p == m_parent) return;
			bool was = gameObject.activeInHierarchy;
			Vector3 wp = position, ws = lossyScale;
			Quaternion wr = rotation;
			if (m_parent != null) m_parent.m_children.Remove(this);
			m_parent = p;
			if (p != null) p.m_children.Add(this);
			if (worldPositionStays)
			{
				position = wp;
				rotation = wr;
				localScale = p == null ? ws : Div(ws, p.lossyScale);
			}
			Changed();
			if (was != gameObject.activeInHierarchy) EngineLoop.ActiveChanged(gameObject, !was);
		}
		internal void Detach() { if (m_parent != null) m_parent.m_children.Remove(this); m_parent = null; }

		public Transform root { get { return m_parent == null ? this : m_parent.root; } }
		public int childCount { get { return m_children.Count; } }
		/// <summary>
		/// An index out of range throws the list's ArgumentOutOfRangeException here, unlike Unity,
		/// which throws a UnityException saying the transform child is out of bounds.
		/// </summary>
		public Transform GetChild(int index) { return m_children[index]; }
		public Transform Find(string path)
		{
			Transform t = this;
			foreach (string part in path.Split('/'))
			{
				Transform next = null;
				foreach (Transform c in t.m_children) if (c.name == part) { next = c; break; }
				if (next == null) return null;
				t = next;
			}
			return t;
		}
		public Transform FindChild(string path) { return Find(path); }
		/// <summary>
		/// The loop walks a copy of the children taken when it starts, so children added or removed
		/// during the loop are still visited as they were. Unity's enumerator instead reads the
		/// live child list by index.
		/// </summary>
		public IEnumerator GetEnumerator() { return m_children.ToArray().GetEnumerator(); }
	}
}
