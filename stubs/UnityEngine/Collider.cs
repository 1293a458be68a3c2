// Stand-in for UnityEngine's Collider and its shapes (the Unity engine is not available here): each shape
// gives its world-space axis-aligned bounds, which is all the stand-in's physics tests.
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

	public class MeshCollider : Collider {
		public Mesh sharedMesh { get; set; }
		internal override bool GetBounds(out Bounds b) {
			if (sharedMesh == null) { b = default; return false; }
			Bounds m = sharedMesh.bounds;
			return Box(m.center, m.size, out b);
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
