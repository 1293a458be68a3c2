// Stand-in for UnityEngine's Bounds (the Unity engine is not available here): an axis-aligned box kept
// as center and extents (half size); faces count as inside.
using System;

namespace UnityEngine {
	[Serializable]
	public struct Bounds {
		Vector3 c, e;

		public Bounds(Vector3 center, Vector3 size) { c = center; e = size * 0.5f; }

		public Vector3 center { get => c; set => c = value; }
		public Vector3 size { get => e * 2f; set => e = value * 0.5f; }
		public Vector3 extents { get => e; set => e = value; }
		public Vector3 min { get => c - e; set => SetMinMax(value, max); }
		public Vector3 max { get => c + e; set => SetMinMax(min, value); }

		public void SetMinMax(Vector3 min, Vector3 max) { e = (max - min) * 0.5f; c = min + e; }

		public bool Contains(Vector3 p) {
			Vector3 lo = min, hi = max;
			return p.x >= lo.x && p.x <= hi.x && p.y >= lo.y && p.y <= hi.y && p.z >= lo.z && p.z <= hi.z;
		}
		public bool Intersects(Bounds b) {
			Vector3 lo = min, hi = max, blo = b.min, bhi = b.max;
			return lo.x <= bhi.x && hi.x >= blo.x && lo.y <= bhi.y && hi.y >= blo.y && lo.z <= bhi.z && hi.z >= blo.z;
		}

		/// <summary>Slab test; distance is how far along the ray the box is entered (0 when the origin is inside).</summary>
		public bool IntersectRay(Ray ray, out float distance) {
			Vector3 o = ray.origin, d = ray.direction, lo = min, hi = max;
			float tMin = 0f, tMax = float.PositiveInfinity;
			bool hit = Slab(o.x, d.x, lo.x, hi.x, ref tMin, ref tMax) && Slab(o.y, d.y, lo.y, hi.y, ref tMin, ref tMax)
				&& Slab(o.z, d.z, lo.z, hi.z, ref tMin, ref tMax);
			distance = hit ? tMin : 0f;
			return hit;
		}
		static bool Slab(float o, float d, float lo, float hi, ref float tMin, ref float tMax) {
			if (d == 0f) return o >= lo && o <= hi;
			float t1 = (lo - o) / d, t2 = (hi - o) / d;
			if (t1 > t2) (t1, t2) = (t2, t1);
			tMin = Math.Max(tMin, t1);
			tMax = Math.Min(tMax, t2);
			return tMin <= tMax;
		}
		public bool IntersectRay(Ray ray) => IntersectRay(ray, out _);

		public void Encapsulate(Vector3 p) => SetMinMax(Min(min, p), Max(max, p));
		public void Encapsulate(Bounds b) { Encapsulate(b.min); Encapsulate(b.max); }

		/// <summary>The point of the box nearest to p (p itself when inside).</summary>
		public Vector3 ClosestPoint(Vector3 p) {
			Vector3 lo = min, hi = max;
			return new Vector3(Mathf.Clamp(p.x, lo.x, hi.x), Mathf.Clamp(p.y, lo.y, hi.y), Mathf.Clamp(p.z, lo.z, hi.z));
		}
		public float SqrDistance(Vector3 p) => (ClosestPoint(p) - p).sqrMagnitude;

		static Vector3 Min(Vector3 a, Vector3 b) => new Vector3(Math.Min(a.x, b.x), Math.Min(a.y, b.y), Math.Min(a.z, b.z));
		static Vector3 Max(Vector3 a, Vector3 b) => new Vector3(Math.Max(a.x, b.x), Math.Max(a.y, b.y), Math.Max(a.z, b.z));

		public override string ToString() => $"Center: {c}, Extents: {e}";
	}
}
