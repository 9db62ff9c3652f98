// Stand-in for Unity's physics: BoxCollider/MeshCollider world bounds, trigger messages from bounds overlaps, RaycastAll and OverlapSphere.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider : Component
	{
		internal static readonly List<Collider> s_All = new List<Collider>();
		[SerializeField] bool m_Enabled = true;
		[SerializeField] bool m_IsTrigger;

		public Collider() { s_All.Add(this); }
		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
		public bool isTrigger { get { return m_IsTrigger; } set { m_IsTrigger = value; } }

		// The world axis-aligned box of the local box (centre, size) through the transform.
		public Bounds bounds
		{
			get
			{
				Vector3 c, size;
				if (!LocalBox(out c, out size)) return new Bounds(transform.position, Vector3.zero);
				Quaternion r = transform.rotation;
				Vector3 s = transform.lossyScale;
				Vector3 a = r * new Vector3(s.x * size.x * 0.5f, 0f, 0f), b = r * new Vector3(0f, s.y * size.y * 0.5f, 0f), e = r * new Vector3(0f, 0f, s.z * size.z * 0.5f);
				Vector3 ext = new Vector3(Math.Abs(a.x) + Math.Abs(b.x) + Math.Abs(e.x), Math.Abs(a.y) + Math.Abs(b.y) + Math.Abs(e.y), Math.Abs(a.z) + Math.Abs(b.z) + Math.Abs(e.z));
				return new Bounds(transform.TransformPoint(c), ext * 2f);
			}
		}

		internal virtual bool LocalBox(out Vector3 center, out Vector3 size) { center = size = Vector3.zero; return false; }
		internal bool Active { get { return m_Enabled && !m_Destroyed && gameObject.Live && LocalBox(out _, out _); } }

		// Distance along a unit ray to the collider's surface; a ray starting inside does not hit it, as in Unity.
		internal virtual bool Raycast(Vector3 o, Vector3 d, float max, Bounds box, out float dist)
		{
			dist = 0f;
			Vector3 mn = box.min, mx = box.max;
			bool inside = o.x >= mn.x && o.x <= mx.x && o.y >= mn.y && o.y <= mx.y && o.z >= mn.z && o.z <= mx.z;
			return !inside && HitsBox(o, d, max, box, out dist);
		}

		internal static bool HitsBox(Vector3 o, Vector3 d, float max, Bounds box, out float dist)
		{
			Vector3 mn = box.min, mx = box.max;
			float t0 = 0f, t1 = max;
			dist = 0f;
			if (!Slab(o.x, d.x, mn.x, mx.x, ref t0, ref t1) || !Slab(o.y, d.y, mn.y, mx.y, ref t0, ref t1) || !Slab(o.z, d.z, mn.z, mx.z, ref t0, ref t1)) return false;
			dist = t0;
			return true;
		}

		static bool Slab(float o, float d, float mn, float mx, ref float t0, ref float t1)
		{
			if (Math.Abs(d) < 1e-9f) return o >= mn && o <= mx;
			float a = (mn - o) / d, b = (mx - o) / d;
			t0 = Math.Max(t0, Math.Min(a, b));
			t1 = Math.Min(t1, Math.Max(a, b));
			return t0 <= t1;
		}
	}

	public class BoxCollider : Collider
	{
		[SerializeField] Vector3 m_Center = Vector3.zero;
		[SerializeField] Vector3 m_Size = Vector3.one;
		public Vector3 center { get { return m_Center; } set { m_Center = value; } }
		public Vector3 size { get { return m_Size; } set { m_Size = value; } }
		internal override bool LocalBox(out Vector3 c, out Vector3 s) { c = m_Center; s = m_Size; return true; }
	}

	public class MeshCollider : Collider
	{
		[SerializeField] Mesh m_Mesh;
		public Mesh sharedMesh { get { return m_Mesh; } set { m_Mesh = value; } }

		internal override void OnAdded()
		{
			MeshFilter f = GetComponent<MeshFilter>();
			if (f != null) m_Mesh = f.sharedMesh;
		}

		internal override bool LocalBox(out Vector3 c, out Vector3 s)
		{
			c = s = Vector3.zero;
			if (m_Mesh == null) return false;
			Bounds b = m_Mesh.bounds;
			c = b.center;
			s = b.size;
			return true;
		}

		// Triangles hit by the segment, tested in the mesh's own space (a flat mesh is not hit by a ray in its plane).
		internal override bool Raycast(Vector3 o, Vector3 d, float max, Bounds box, out float dist)
		{
			dist = 0f;
			if (m_Mesh == null || !HitsBox(o, d, max, box, out dist)) return false;
			dist = float.MaxValue;
			Vector3 p0 = transform.InverseTransformPoint(o), dir = transform.InverseTransformPoint(o + d * max) - p0;
			Vector3[] v = m_Mesh.vertices;
			int[] tri = m_Mesh.triangles;
			for (int i = 0; i + 2 < tri.Length; i += 3)
			{
				Vector3 e1 = v[tri[i + 1]] - v[tri[i]], e2 = v[tri[i + 2]] - v[tri[i]];
				Vector3 p = Vector3.Cross(dir, e2);
				// Triangles are hit from both sides here, while Unity's mesh raycasts skip back
				// faces unless queries are set to hit them.
				float det = Vector3.Dot(e1, p);
				if (Math.Abs(det) < 1e-12f) continue;
				Vector3 s = p0 - v[tri[i]];
				float u = Vector3.Dot(s, p) / det;
				if (u < 0f || u > 1f) continue;
				Vector3 q = Vector3.Cross(s, e1);
				float w = Vector3.Dot(dir, q) / det, t = Vector3.Dot(e2, q) / det;
				if (w >= 0f && u + w <= 1f && t > 0f && t <= 1f) dist = Math.Min(dist, t * max);
			}
			return dist <= max;
		}
	}

	public struct RaycastHit
	{
		public Collider collider { get; internal set; }
		public Vector3 point { get; internal set; }
		public float distance { get; internal set; }
		public Transform transform { get { return collider.transform; } }
	}

	public static class Physics
	{
		static Dictionary<long, (Collider, Collider)> s_Pairs = new Dictionary<long, (Collider, Collider)>();
		// Queries see the colliders as of the last physics step, as Unity does without auto-sync.
		static List<(Collider c, Bounds b)> s_Active = new List<(Collider, Bounds)>();

		static bool Overlap(Bounds a, Bounds b)
		{
			Vector3 a0 = a.min, a1 = a.max, b0 = b.min, b1 = b.max;
			return a0.x <= b1.x && a1.x >= b0.x && a0.y <= b1.y && a1.y >= b0.y && a0.z <= b1.z && a1.z >= b0.z;
		}

		/// <summary>
		/// Only OnTriggerEnter and OnTriggerExit are looked for; this stub never sends
		/// OnTriggerStay, which Unity sends every physics step while a pair overlaps.
		/// </summary>
		static bool Listens(GameObject go)
		{
			foreach (Component c in go.m_Components)
				if (c is MonoBehaviour b && (Engine.HasMessage(b, "OnTriggerEnter") || Engine.HasMessage(b, "OnTriggerExit"))) return true;
			return false;
		}

		// Trigger pairs: only objects with a trigger message are checked against the others.
		internal static void Step()
		{
			Collider.s_All.RemoveAll(c => c.m_Destroyed);
			var all = s_Active = new List<(Collider c, Bounds b)>();
			foreach (Collider c in Collider.s_All) if (c.Active) all.Add((c, c.bounds));
			var now = new Dictionary<long, (Collider, Collider)>();
			foreach (var w in all)
			{
				// Any overlap of world bounds counts here, with no isTrigger or Rigidbody check;
				// Unity needs a trigger and a Rigidbody in the pair and tests the true shapes.
				if (!Listens(w.c.gameObject)) continue;
				foreach (var o in all)
					if (o.c.gameObject != w.c.gameObject && Overlap(w.b, o.b))
					{
						Collider a = w.c, b = o.c;
						if (a.GetInstanceID() > b.GetInstanceID()) { a = o.c; b = w.c; }
						now[(long)a.GetInstanceID() << 32 | (uint)b.GetInstanceID()] = (a, b);
					}
			}
			var old = s_Pairs;
			s_Pairs = now;
			foreach (var p in now) if (!old.ContainsKey(p.Key)) Trigger(p.Value, "OnTriggerEnter");
			foreach (var p in old) if (!now.ContainsKey(p.Key) && p.Value.Item1.Active && p.Value.Item2.Active) Trigger(p.Value, "OnTriggerExit");
		}

		static void Trigger((Collider a, Collider b) p, string message)
		{
			Send(p.a, p.b, message);
			Send(p.b, p.a, message);
		}

		static void Send(Collider self, Collider other, string message)
		{
			if (!self.gameObject.Live || !other) return;
			foreach (Component c in self.gameObject.m_Components.ToArray())
				if (c is MonoBehaviour b && b.m_Awoken && !b.m_Destroyed) Engine.Send(b, message, other);
		}

		internal static void Reset() { s_Pairs.Clear(); s_Active.Clear(); }

		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity)
		{
			var hits = new List<RaycastHit>();
			Vector3 d = direction.normalized;
			if (float.IsInfinity(maxDistance)) maxDistance = 1e6f;
			// Every collider is tested here whatever its layer; Unity's default raycast mask skips
			// the Ignore Raycast layer.
			foreach (var e in s_Active)
				if (e.c.Raycast(origin, d, maxDistance, e.b, out float dist) && e.c.Active)
					hits.Add(new RaycastHit { collider = e.c, distance = dist, point = origin + d * dist });
			hits.Sort((x, y) => x.distance.CompareTo(y.distance));
			return hits.ToArray();
		}

		public static Collider[] OverlapSphere(Vector3 position, float radius)
		{
			var found = new List<Collider>();
			foreach (var e in s_Active)
			{
				Vector3 mn = e.b.min, mx = e.b.max;
				float dx = Math.Max(mn.x - position.x, Math.Max(0f, position.x - mx.x));
				float dy = Math.Max(mn.y - position.y, Math.Max(0f, position.y - mx.y));
				float dz = Math.Max(mn.z - position.z, Math.Max(0f, position.z - mx.z));
				// The sphere is tested against the collider's world bounds, not its shape, so a
				// rotated box can be found where Unity would not find it.
				if (dx * dx + dy * dy + dz * dz <= radius * radius && e.c.Active) found.Add(e.c);
			}
			return found.ToArray();
		}
	}
}
