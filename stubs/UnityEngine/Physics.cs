// Stand-in for UnityEngine's Physics (the Unity engine is not available here). Simulate, run by the frame loop
// once per fixed step, moves the rigidbodies, finds the colliders whose world bounds overlap (pairs with a
// rigidbody on at least one side) and raises OnCollision*/OnTrigger* on both sides; a moving body is pushed
// out of a solid collider along the axis of least penetration and loses its approach speed, and by friction
// some of its sliding speed. Raycast and OverlapSphere test the same bounds.
using System.Collections.Generic;

namespace UnityEngine {
	public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

	public static class Physics {
		public const int IgnoreRaycastLayer = 1 << 2;
		public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;
		public const int AllLayers = ~0;
		public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);

		// A pair that touched last step still counts as touching within this gap, so resting contacts stay put.
		const float Skin = 0.01f;
		static readonly Dictionary<long, (Collider a, Collider b)> ignored = new Dictionary<long, (Collider, Collider)>();
		static readonly bool[,] ignoredLayers = new bool[32, 32];
		static Dictionary<long, Contact> touching = new Dictionary<long, Contact>();

		sealed class Contact {
			public Collider a, b;
			public Rigidbody ra, rb;
			public bool trigger;
			public Vector3 point, normal, velocity; // normal from b toward a; velocity of a relative to b
		}

		/// <summary>The project's layer collision matrix: pairs of layers whose colliders pass through each other.</summary>
		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true) {
			ignoredLayers[layer1, layer2] = ignore;
			ignoredLayers[layer2, layer1] = ignore;
		}

		public static void IgnoreCollision(Collider a, Collider b, bool ignore = true) {
			if (a == null || b == null) return;
			if (ignore) ignored[Key(a, b)] = (a, b);
			else ignored.Remove(Key(a, b));
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) {
			hitInfo = default;
			if (direction.sqrMagnitude == 0f) return false;
			Ray ray = new Ray(origin, direction);
			bool found = false;
			foreach (Collider c in Colliders(layerMask)) {
				// As in Unity, a collider the ray starts inside is not hit.
				float t;
				if (c is MeshCollider m) { if (!m.HeightRaycast(ray, distance, out t) || found && t >= hitInfo.distance) continue; }
				else if (!c.GetBounds(out Bounds box) || box.Contains(origin) || !box.IntersectRay(ray, out t) || t > distance || found && t >= hitInfo.distance) continue;
				c.GetBounds(out Bounds b);
				Vector3 p = ray.GetPoint(t);
				hitInfo = new RaycastHit { point = p, normal = FaceNormal(b, p), distance = t, collider = c };
				found = true;
			}
			return found;
		}

		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers) {
			List<Collider> list = new List<Collider>();
			foreach (Collider c in Colliders(layerMask))
				if (c.GetBounds(out Bounds b) && b.SqrDistance(position) <= radius * radius) list.Add(c);
			return list.ToArray();
		}

		public static void Simulate(float dt) {
			foreach (ConfigurableJoint j in Object.FindObjectsOfType(typeof(ConfigurableJoint))) j.Drive();
			foreach (Rigidbody r in Object.FindObjectsOfType(typeof(Rigidbody))) r.Integrate(dt);
			List<long> gone = new List<long>();
			foreach (var p in ignored) if (p.Value.a == null || p.Value.b == null) gone.Add(p.Key);
			foreach (long k in gone) ignored.Remove(k);

			// Colliders with a rigidbody first: pairs are (with body) x (later in the list).
			List<Collider> cols = new List<Collider>();
			List<Rigidbody> bodies = new List<Rigidbody>();
			List<Bounds> bounds = new List<Bounds>();
			int withBody = 0;
			foreach (Collider c in Colliders(AllLayers)) {
				Rigidbody r = c.attachedRigidbody;
				if (r != null && !r.detectCollisions || !c.GetBounds(out Bounds b)) continue;
				int at = r != null ? withBody++ : cols.Count;
				cols.Insert(at, c);
				bodies.Insert(at, r);
				bounds.Insert(at, b);
			}

			Dictionary<long, Contact> now = new Dictionary<long, Contact>();
			for (int i = 0; i < withBody; i++)
				for (int j = i + 1; j < cols.Count; j++) {
					Rigidbody ra = bodies[i], rb = bodies[j];
					if (ra == rb || ignoredLayers[cols[i].gameObject.layer, cols[j].gameObject.layer]) continue;
					long key = Key(cols[i], cols[j]);
					float depth = Depth(cols[i], bounds[i], cols[j], bounds[j], out Vector3 point, out Vector3 normal);
					if (depth < (touching.ContainsKey(key) ? -Skin : 0f) || ignored.ContainsKey(key) || Joined(ra, rb) || Joined(rb, ra)) continue;
					Contact c = new Contact { a = cols[i], b = cols[j], ra = ra, rb = rb, trigger = cols[i].isTrigger || cols[j].isTrigger,
						point = point, normal = normal, velocity = Velocity(ra) - Velocity(rb) };
					if (!c.trigger) PushApart(c, dt);
					now[key] = c;
				}

			Dictionary<long, Contact> before = touching;
			touching = now;
			foreach (var p in before) if (!now.ContainsKey(p.Key)) Raise(p.Value, "Exit");
			foreach (var p in now) Raise(p.Value, before.ContainsKey(p.Key) ? "Stay" : "Enter");
		}

		static IEnumerable<Collider> Colliders(int layerMask) {
			foreach (Collider c in Object.FindObjectsOfType(typeof(Collider)))
				if (c && c.enabled && ((1 << c.gameObject.layer) & layerMask) != 0) yield return c;
		}

		static long Key(Collider a, Collider b) {
			long x = a.GetInstanceID(), y = b.GetInstanceID();
			return x < y ? x << 32 | (uint)y : y << 32 | (uint)x;
		}

		static bool Joined(Rigidbody a, Rigidbody b) {
			if (a == null || b == null) return false;
			foreach (Joint j in a.GetComponents<Joint>()) if (j.connectedBody == b) return true;
			return false;
		}

		static Vector3 Velocity(Rigidbody r) => r != null && !r.isKinematic ? r.velocity : Vector3.zero;
		static bool Moves(Rigidbody r) => r != null && !r.isKinematic;

		static float Axis(Vector3 v, int i) => i == 0 ? v.x : i == 1 ? v.y : v.z;
		static Vector3 Unit(int i, float sign) => new Vector3(i == 0 ? sign : 0f, i == 1 ? sign : 0f, i == 2 ? sign : 0f);

		// Overlap along the axis where it is least (negative: the gap along the axis that separates them), the
		// middle of the shared region, and the normal along that axis pointing from b toward a.
		static float Overlap(Bounds a, Bounds b, out Vector3 point, out Vector3 normal) {
			Vector3 amin = a.min, amax = a.max, bmin = b.min, bmax = b.max;
			Vector3 lo = new Vector3(Mathf.Max(amin.x, bmin.x), Mathf.Max(amin.y, bmin.y), Mathf.Max(amin.z, bmin.z));
			Vector3 hi = new Vector3(Mathf.Min(amax.x, bmax.x), Mathf.Min(amax.y, bmax.y), Mathf.Min(amax.z, bmax.z));
			Vector3 o = hi - lo;
			int axis = o.x <= o.y && o.x <= o.z ? 0 : o.y <= o.z ? 1 : 2;
			point = (lo + hi) * 0.5f;
			normal = Unit(axis, Axis(a.center, axis) >= Axis(b.center, axis) ? 1f : -1f);
			return Axis(o, axis);
		}

		static float Depth(Collider a, Bounds ba, Collider b, Bounds bb, out Vector3 point, out Vector3 normal) =>
			b is MeshCollider m ? m.HeightOverlap(a, ba, bb, out point, out normal) : Overlap(ba, bb, out point, out normal);

		static Vector3 FaceNormal(Bounds b, Vector3 p) {
			Vector3 d = p - b.center, e = b.extents;
			int axis = 0;
			float best = -1f;
			for (int i = 0; i < 3; i++) {
				float f = Axis(e, i) > 0f ? Mathf.Abs(Axis(d, i)) / Axis(e, i) : float.MaxValue;
				if (f > best) { best = f; axis = i; }
			}
			return Unit(axis, Mathf.Sign(Axis(d, axis)));
		}

		// Moving bodies leave the overlap (shared by mass when both move) and lose their approach speed along
		// the normal: against a solid collider it drops to the collider's, between two bodies to their common one.
		static void PushApart(Contact c, float dt) {
			bool ma = Moves(c.ra), mb = Moves(c.rb);
			if (!ma && !mb) return;
			float depth = Depth(c.a, c.a.bounds, c.b, c.b.bounds, out _, out Vector3 n);
			if (depth <= 0f) return;
			float wa = ma ? c.ra.mass : 0f, wb = mb ? c.rb.mass : 0f;
			float shareA = !ma ? 0f : !mb ? 1f : wa + wb > 0f ? wb / (wa + wb) : 0.5f;
			if (ma) c.ra.transform.position += n * (depth * shareA);
			if (mb) c.rb.transform.position -= n * (depth * (1f - shareA));
			float va = Vector3.Dot(Velocity(c.ra), n), vb = Vector3.Dot(Velocity(c.rb), n);
			if (va >= vb) return;
			float common = ma && mb ? (wa + wb > 0f ? (wa * va + wb * vb) / (wa + wb) : (va + vb) * 0.5f) : ma ? vb : va;
			if (ma) c.ra.velocity += n * (common - va);
			if (mb) c.rb.velocity += n * (common - vb);
			// Friction of Unity's default material (0.6): the sliding speed drops by up to 0.6 times the approach
			// speed taken, and the step's slide with it, so a body pressed on a collider comes to rest there unless
			// pushed along it harder.
			Vector3 rel = Velocity(c.ra) - Velocity(c.rb), slide = rel - n * Vector3.Dot(rel, n);
			Vector3 cut = slide * (slide.sqrMagnitude > 0f ? Mathf.Min(1f, 0.6f * (vb - va) / slide.magnitude) : 0f);
			if (ma) { c.ra.velocity -= cut * shareA; c.ra.transform.position -= cut * (shareA * dt); }
			if (mb) { c.rb.velocity += cut * (1f - shareA); c.rb.transform.position += cut * ((1f - shareA) * dt); }
		}

		static void Raise(Contact c, string phase) {
			if (c.trigger) {
				Send(c.a, "OnTrigger" + phase, c.b);
				Send(c.b, "OnTrigger" + phase, c.a);
				return;
			}
			Send(c.a, "OnCollision" + phase, Describe(c.b, c.rb, c, phase, 1f));
			Send(c.b, "OnCollision" + phase, Describe(c.a, c.ra, c, phase, -1f));
		}

		static Collision Describe(Collider other, Rigidbody body, Contact c, string phase, float side) => new Collision {
			collider = other, rigidbody = body, relativeVelocity = c.velocity * side,
			contacts = phase == "Exit" ? new ContactPoint[0] : new[] { new ContactPoint { point = c.point, normal = c.normal * side } }
		};

		// To the collider's object, and to its rigidbody's object when that is another one; never to objects
		// that are destroyed or inactive.
		static void Send(Collider self, string message, object value) {
			if (!self || !self.gameObject.activeInHierarchy) return;
			GameObject go = self.gameObject;
			go.SendMessage(message, value, SendMessageOptions.DontRequireReceiver);
			Rigidbody r = self.attachedRigidbody;
			if (r != null && r.gameObject != go && r.gameObject.activeInHierarchy) r.gameObject.SendMessage(message, value, SendMessageOptions.DontRequireReceiver);
		}
	}
}
