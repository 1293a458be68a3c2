// Stand-in for UnityEngine's Collider and its shapes (the Unity engine is not available here): each shape
// gives its world-space axis-aligned bounds, which is what the stand-in's physics tests; a mesh is a height field.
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

		// How far the box reaches into the solid columns sideways (the least horizontal overlap of the deepest
		// column), with the contact point and the normal pushing the box out.
		internal float HeightOverlap(Bounds box, Bounds b, out Vector3 point, out Vector3 normal) {
			float depth = float.NegativeInfinity;
			point = box.center;
			normal = Vector3.up;
			if (box.min.y >= b.max.y || box.max.x < b.min.x - 0.6f || box.min.x > b.max.x + 0.6f
				|| box.max.z < b.min.z - 0.6f || box.min.z > b.max.z + 0.6f) return depth;
			var columns = Tops();
			for (int x = Mathf.RoundToInt(box.min.x) - 1; x <= Mathf.RoundToInt(box.max.x) + 1; x++)
				for (int z = Mathf.RoundToInt(box.min.z) - 1; z <= Mathf.RoundToInt(box.max.z) + 1; z++) {
					if (!columns.TryGetValue((x, z), out float top) || top <= box.min.y) continue;
					float ox = Mathf.Min(box.max.x, x + 0.5f) - Mathf.Max(box.min.x, x - 0.5f);
					float oz = Mathf.Min(box.max.z, z + 0.5f) - Mathf.Max(box.min.z, z - 0.5f);
					float d = Mathf.Min(ox, oz);
					if (d <= depth) continue;
					depth = d;
					normal = ox < oz ? new Vector3(box.center.x >= x ? 1f : -1f, 0f, 0f) : new Vector3(0f, 0f, box.center.z >= z ? 1f : -1f);
					point = new Vector3(Mathf.Clamp(box.center.x, x - 0.5f, x + 0.5f), box.center.y, Mathf.Clamp(box.center.z, z - 0.5f, z + 0.5f));
				}
			if (depth <= 0f) return depth;
			// An overlapping box leaves sideways the shortest way that clears every solid column.
			depth = float.PositiveInfinity;
			foreach (Vector3 d in new[] { Vector3.right, Vector3.left, Vector3.forward, Vector3.back }) {
				float t = Escape(columns, box, d);
				if (t < depth) { depth = t; normal = d; }
			}
			return depth;
		}

		static float Escape(Dictionary<(int, int), float> columns, Bounds box, Vector3 d) {
			float t = 0f;
			for (int step = 0; step < 32; step++) {
				Vector3 min = box.min + d * t, max = box.max + d * t;
				float need = 0f;
				for (int x = Mathf.RoundToInt(min.x); x <= Mathf.RoundToInt(max.x); x++)
					for (int z = Mathf.RoundToInt(min.z); z <= Mathf.RoundToInt(max.z); z++) {
						if (!columns.TryGetValue((x, z), out float top) || top <= box.min.y) continue;
						if (Mathf.Min(max.x, x + 0.5f) - Mathf.Max(min.x, x - 0.5f) <= 1e-4f
							|| Mathf.Min(max.z, z + 0.5f) - Mathf.Max(min.z, z - 0.5f) <= 1e-4f) continue;
						need = Mathf.Max(need, d.x > 0f ? x + 0.5f - min.x : d.x < 0f ? max.x - (x - 0.5f)
							: d.z > 0f ? z + 0.5f - min.z : max.z - (z - 0.5f));
					}
				if (need <= 1e-4f) return t;
				t += need;
			}
			return t;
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
