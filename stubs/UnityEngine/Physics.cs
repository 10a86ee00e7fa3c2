// Stand-in for Unity's Physics (engine not available here): ray and shape sweeps against collider bounds on a layer mask, and trigger events.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Physics
	{
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask) { return First(origin, direction, Vector3.zero, maxDistance, layerMask, out hitInfo); }

		/// <summary>
		/// Spheres, boxes and capsules all sweep as axis-aligned boxes against each collider's
		/// axis-aligned bounds, and a ray also hits those bounds. Unity tests the true shapes
		/// instead, so this reports hits near corners that Unity would miss.
		/// </summary>
		public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask) { return First(origin, direction, Vector3.one * radius, maxDistance, layerMask, out hitInfo); }
		public static RaycastHit[] SphereCastAll(Vector3 origin, float radius, Vector3 direction, float maxDistance, int layerMask) { return Sweep(origin, direction, Vector3.one * radius, maxDistance, layerMask, true).ToArray(); }

		public static bool BoxCast(Vector3 center, Vector3 halfExtents, Vector3 direction, out RaycastHit hitInfo, Quaternion orientation, float maxDistance, int layerMask) { return First(center, direction, BoxHalf(halfExtents, orientation), maxDistance, layerMask, out hitInfo); }
		public static RaycastHit[] BoxCastAll(Vector3 center, Vector3 halfExtents, Vector3 direction, Quaternion orientation, float maxDistance, int layerMask) { return Sweep(center, direction, BoxHalf(halfExtents, orientation), maxDistance, layerMask, true).ToArray(); }

		public static bool CapsuleCast(Vector3 point1, Vector3 point2, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask) { return First((point1 + point2) * 0.5f, direction, Collider.Abs(point2 - point1) * 0.5f + Vector3.one * radius, maxDistance, layerMask, out hitInfo); }
		public static RaycastHit[] CapsuleCastAll(Vector3 point1, Vector3 point2, float radius, Vector3 direction, float maxDistance, int layerMask) { return Sweep((point1 + point2) * 0.5f, direction, Collider.Abs(point2 - point1) * 0.5f + Vector3.one * radius, maxDistance, layerMask, true).ToArray(); }

		static Vector3 BoxHalf(Vector3 h, Quaternion q) { return Collider.Abs(q * new Vector3(h.x, 0, 0)) + Collider.Abs(q * new Vector3(0, h.y, 0)) + Collider.Abs(q * new Vector3(0, 0, h.z)); }

		internal static List<Collider> Live()
		{
			List<Collider> l = new List<Collider>();
			foreach (Collider c in Object.FindObjectsOfType<Collider>()) if (c.live) l.Add(c);
			return l;
		}

		static bool First(Vector3 origin, Vector3 dir, Vector3 half, float maxDistance, int mask, out RaycastHit hit)
		{
			List<RaycastHit> l = Sweep(origin, dir, half, maxDistance, mask, false);
			hit = l.Count > 0 ? l[0] : new RaycastHit();
			return l.Count > 0;
		}

		// Moves a box of half size `half` from origin along dir; each collider's bounds grown by half are hit by the center ray.
		// A shape already overlapping at the start is skipped, except by the *All forms, which report it at distance 0 (as Unity does).
		static List<RaycastHit> Sweep(Vector3 origin, Vector3 dir, Vector3 half, float maxDistance, int mask, bool all)
		{
			List<RaycastHit> hits = new List<RaycastHit>();
			if (dir.sqrMagnitude < 1e-12f) return hits;
			dir = dir.normalized;
			foreach (Collider c in Live())
			{
				if ((mask & (1 << c.gameObject.layer)) == 0) continue;
				Bounds b = c.bounds;
				Vector3 min = b.min - half, max = b.max + half;
				float tIn = float.NegativeInfinity, tOut = float.PositiveInfinity;
				bool miss = false;
				for (int i = 0; i < 3 && !miss; i++)
				{
					if (Mathf.Abs(dir[i]) < 1e-9f) { miss = origin[i] < min[i] || origin[i] > max[i]; continue; }
					float t1 = (min[i] - origin[i]) / dir[i], t2 = (max[i] - origin[i]) / dir[i];
					if (t1 > t2) { float s = t1; t1 = t2; t2 = s; }
					if (t1 > tIn) tIn = t1;
					if (t2 < tOut) tOut = t2;
					miss = tIn > tOut;
				}
				if (miss || tOut < 0f) continue;
				RaycastHit h = new RaycastHit { m_collider = c };
				if (tIn <= 0f) { if (!all) continue; }
				else
				{
					if (tIn > maxDistance) continue;
					h.distance = tIn;
					h.point = b.ClosestPoint(origin + dir * tIn);
				}
				hits.Add(h);
			}
			// Results come back nearest first. Unity leaves the order of the *All results
			// unspecified, so code written against Unity cannot rely on this order.
			hits.Sort((a, b) => a.distance.CompareTo(b.distance));
			return hits;
		}

		static Dictionary<long, Collider[]> s_touching = new Dictionary<long, Collider[]>();

		// Called by EngineLoop once per fixed frame: OnTriggerEnter/Stay/Exit for overlapping pairs where one side is a
		// trigger and one side has a Rigidbody, sent to both colliders' objects (and their bodies' objects).
		internal static void ProcessTriggers()
		{
			List<Collider> all = Live();
			int n = all.Count;
			Rigidbody[] rb = new Rigidbody[n];
			Bounds?[] b = new Bounds?[n];
			for (int i = 0; i < n; i++) rb[i] = all[i].attachedRigidbody;
			Dictionary<long, Collider[]> now = new Dictionary<long, Collider[]>();
			List<KeyValuePair<string, Collider[]>> send = new List<KeyValuePair<string, Collider[]>>();
			for (int i = 0; i < n; i++)
				for (int j = 0; rb[i] != null && j < n; j++)
				{
					Collider p = all[i], q = all[j];
					// No layer collision matrix is checked here. In Unity, pairs on layers set not
					// to collide send no trigger messages.
					if (rb[i] == rb[j] || (rb[j] != null && j < i) || !(p.isTrigger || q.isTrigger) || p.gameObject == q.gameObject) continue;
					if (!Overlap((b[i] ?? (b[i] = p.bounds)).Value, (b[j] ?? (b[j] = q.bounds)).Value)) continue;
					long key = Key(p, q);
					now[key] = new[] { p, q };
					send.Add(new KeyValuePair<string, Collider[]>(s_touching.ContainsKey(key) ? "OnTriggerStay" : "OnTriggerEnter", now[key]));
				}
			foreach (KeyValuePair<long, Collider[]> e in s_touching)
				if (!now.ContainsKey(e.Key) && e.Value[0].live && e.Value[1].live) send.Add(new KeyValuePair<string, Collider[]>("OnTriggerExit", e.Value));
			s_touching = now;
			foreach (KeyValuePair<string, Collider[]> s in send)
			{
				if (s.Key != "OnTriggerExit" && !(s.Value[0].live && s.Value[1].live)) continue;
				Send(s.Key, s.Value[0], s.Value[1]);
				Send(s.Key, s.Value[1], s.Value[0]);
			}
		}

		/// <summary>
		/// Boxes that only touch at a face count as overlapping, because bounds are compared rather
		/// than collider shapes.
		/// </summary>
		static bool Overlap(Bounds a, Bounds b)
		{
			Vector3 a0 = a.min, a1 = a.max, b0 = b.min, b1 = b.max;
			return a0.x <= b1.x && a1.x >= b0.x && a0.y <= b1.y && a1.y >= b0.y && a0.z <= b1.z && a1.z >= b0.z;
		}

		static long Key(Collider p, Collider q)
		{
			long a = p.GetInstanceID(), b = q.GetInstanceID();
			return a < b ? (a << 32) | (uint)b : (b << 32) | (uint)a;
		}

		static void Send(string msg, Collider self, Collider other)
		{
			if (self == null || other == null) return;
			GameObject go = self.gameObject;
			go.SendMessage(msg, other, SendMessageOptions.DontRequireReceiver);
			Rigidbody r = self.attachedRigidbody;
			if (r != null && r.gameObject != go && r.gameObject != null) r.gameObject.SendMessage(msg, other, SendMessageOptions.DontRequireReceiver);
		}
	}
}
