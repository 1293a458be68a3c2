// Stand-in for UnityEngine's Collider and its shapes (the Unity engine is not available here): each shape
// gives its world-space axis-aligned bounds, which is what the stand-in's physics tests; a mesh is a height field,
// which a shape meets by its footprint (a box turned with it).
using System.Collections.Generic;

namespace UnityEngine {
	public class Collider : Component {
		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }

		/// <summary>The Rigidbody on this object or its nearest parent.</summary>
		public Rigidbody attachedRigidbody {
			get {
				for (Transform t = transform; t != null; t = t.parent) {
					Rigidbody r = t.GetComponent<Rigidbody>();
					if (r != null) return r;
				}
				return null;
			}
		}

		public Bounds bounds => GetBounds(out Bounds b) ? b : new Bounds(transform.position, Vector3.zero);

		/// <summary>False when the shape has nothing to collide with (a MeshCollider without a mesh).</summary>
		internal virtual bool GetBounds(out Bounds b) {
			b = new Bounds(transform.position, Vector3.zero);
			return true;
		}

		/// <summary>The shape seen from above, as a rectangle: its centre and two half-axes in the ground plane.</summary>
		internal virtual void Footprint(out Vector3 center, out Vector3 u, out Vector3 v) {
			Bounds b = bounds;
			center = b.center;
			u = new Vector3(b.extents.x, 0f, 0f);
			v = new Vector3(0f, 0f, b.extents.z);
		}

		// A box in local space, as the world bounds of its 8 transformed corners.
		protected bool Box(Vector3 center, Vector3 size, out Bounds b) {
			Vector3 e = size * 0.5f;
			b = new Bounds(transform.TransformPoint(center - e), Vector3.zero);
			for (int i = 1; i < 8; i++)
				b.Encapsulate(transform.TransformPoint(center + new Vector3((i & 1) != 0 ? e.x : -e.x, (i & 2) != 0 ? e.y : -e.y, (i & 4) != 0 ? e.z : -e.z)));
			return true;
		}

		// A sphere scaled by the largest axis of the object's scale, as Unity does.
		protected bool Sphere(Vector3 center, float radius, out Bounds b) {
			Vector3 s = transform.lossyScale;
			float r = radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
			b = new Bounds(transform.TransformPoint(center), Vector3.one * (2f * r));
			return true;
		}
	}

	public class BoxCollider : Collider {
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;
		internal override bool GetBounds(out Bounds b) => Box(center, size, out b);

		// Turned with the box, so a turned box does not reach as far as its bounds do.
		internal override void Footprint(out Vector3 c, out Vector3 u, out Vector3 v) {
			c = transform.TransformPoint(center);
			u = transform.TransformPoint(center + new Vector3(size.x * 0.5f, 0f, 0f)) - c;
			v = transform.TransformPoint(center + new Vector3(0f, 0f, size.z * 0.5f)) - c;
			u.y = v.y = 0f;
		}
	}

	public class SphereCollider : Collider {
		public Vector3 center { get; set; }
		public float radius { get; set; } = 0.5f;
		internal override bool GetBounds(out Bounds b) => Sphere(center, radius, out b);
	}

	/// <summary>The game's meshes are terrain surfaces, so a mesh collider is a height field: everything under
	/// the surface is solid, in a column one unit wide under each vertex.</summary>
	public class MeshCollider : Collider {
		public Mesh sharedMesh { get; set; }
		Mesh cachedMesh;
		int cachedVersion;
		Vector3 cachedPosition;
		Dictionary<(int, int), float> tops = new Dictionary<(int, int), float>();

		internal override bool GetBounds(out Bounds b) {
			if (sharedMesh == null) { b = default; return false; }
			Bounds m = sharedMesh.bounds;
			return Box(m.center, m.size, out b);
		}

		// The highest surface point of each whole-unit column, in world space; rebuilt when the mesh changes.
		Dictionary<(int, int), float> Tops() {
			if (cachedMesh != sharedMesh || cachedVersion != sharedMesh.version || cachedPosition != transform.position) {
				cachedMesh = sharedMesh;
				cachedVersion = sharedMesh.version;
				cachedPosition = transform.position;
				tops = new Dictionary<(int, int), float>();
				foreach (Vector3 local in sharedMesh.vertexData) {
					Vector3 v = transform.TransformPoint(local);
					var key = (Mathf.RoundToInt(v.x), Mathf.RoundToInt(v.z));
					tops[key] = tops.TryGetValue(key, out float y) ? Mathf.Max(y, v.y) : v.y;
				}
			}
			return tops;
		}

		// How far the collider's footprint reaches into the solid columns sideways, with the contact point and the
		// normal pushing it out. The overlaps are taken out deepest first, as a solver does contact by contact: a
		// box leaves a corner across both walls and slides along a wall past the seams of its columns.
		internal float HeightOverlap(Collider a, Bounds box, Bounds b, out Vector3 point, out Vector3 normal) {
			point = box.center;
			normal = Vector3.up;
			if (box.min.y >= b.max.y || box.max.x < b.min.x - 0.6f || box.min.x > b.max.x + 0.6f
				|| box.max.z < b.min.z - 0.6f || box.min.z > b.max.z + 0.6f) return float.NegativeInfinity;
			var columns = Tops();
			a.Footprint(out Vector3 c, out Vector3 u, out Vector3 v);
			float depth = Deepest(columns, box.min.y, c, u, v, out point, out normal);
			Vector3 push = Vector3.zero, n = normal;
			for (int i = 0; i < 8 && depth > 1e-4f; i++) {
				push += n * depth;
				depth = Deepest(columns, box.min.y, c + push, u, v, out _, out n);
			}
			if (push.sqrMagnitude == 0f) return depth;
			normal = push.normalized;
			return push.magnitude;
		}

		// The solid column the rectangle (centre c, half-axes u and v) overlaps most, by the least overlap over the
		// axes that can part them, or the least gap to one when none overlaps.
		static float Deepest(Dictionary<(int, int), float> columns, float bottom, Vector3 c, Vector3 u, Vector3 v, out Vector3 point, out Vector3 normal) {
			float depth = float.NegativeInfinity;
			point = c;
			normal = Vector3.up;
			float rx = Mathf.Abs(u.x) + Mathf.Abs(v.x), rz = Mathf.Abs(u.z) + Mathf.Abs(v.z);
			Vector3[] axes = { Vector3.right, Vector3.forward, u.normalized, v.normalized };
			for (int x = Mathf.RoundToInt(c.x - rx) - 1; x <= Mathf.RoundToInt(c.x + rx) + 1; x++)
				for (int z = Mathf.RoundToInt(c.z - rz) - 1; z <= Mathf.RoundToInt(c.z + rz) + 1; z++) {
					if (!columns.TryGetValue((x, z), out float top) || top <= bottom) continue;
					Vector3 d = new Vector3(c.x - x, 0f, c.z - z), across = Vector3.up;
					float least = float.PositiveInfinity;
					foreach (Vector3 n in axes) {
						if (n.sqrMagnitude < 0.5f) continue;
						float along = Vector3.Dot(d, n);
						float o = Mathf.Abs(Vector3.Dot(u, n)) + Mathf.Abs(Vector3.Dot(v, n)) + 0.5f * (Mathf.Abs(n.x) + Mathf.Abs(n.z)) - Mathf.Abs(along);
						if (o < least) { least = o; across = along >= 0f ? n : -n; }
					}
					if (least <= depth) continue;
					depth = least;
					normal = across;
					point = new Vector3(Mathf.Clamp(c.x, x - 0.5f, x + 0.5f), c.y, Mathf.Clamp(c.z, z - 0.5f, z + 0.5f));
				}
			return depth;
		}

		// The first point of the ray under the surface, sampled every 0.1 unit.
		internal bool HeightRaycast(Ray ray, float distance, out float hit) {
			hit = 0f;
			if (!GetBounds(out Bounds b)) return false;
			b.SetMinMax(b.min - new Vector3(0.5f, 1000f, 0.5f), b.max + new Vector3(0.5f, 0f, 0.5f));
			if (!b.IntersectRay(ray, out float t)) return false;
			var columns = Tops();
			for (float end = Mathf.Min(distance, t + b.size.x + b.size.z); t <= end; t += 0.1f) {
				Vector3 p = ray.GetPoint(t);
				if (columns.TryGetValue((Mathf.RoundToInt(p.x), Mathf.RoundToInt(p.z)), out float y) && p.y < y) { hit = t; return true; }
			}
			return false;
		}
	}

	/// <summary>A capsule standing along the local y axis.</summary>
	public class CharacterController : Collider {
		public Vector3 center { get; set; }
		public float radius { get; set; } = 0.5f;
		public float height { get; set; } = 2f;
		internal override bool GetBounds(out Bounds b) =>
			Box(center, new Vector3(2f * radius, Mathf.Max(height, 2f * radius), 2f * radius), out b);
	}
}
