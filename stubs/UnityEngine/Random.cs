// Stand-in for UnityEngine's Random (the Unity engine is not available here): one shared generator;
// setting seed re-seeds it so a run can be repeated.
using System;

namespace UnityEngine {
	public static class Random {
		static readonly object gate = new object();
		static int currentSeed = Environment.TickCount;
		static System.Random rng = new System.Random(currentSeed);

		public static int seed {
			get => currentSeed;
			set { lock (gate) { currentSeed = value; rng = new System.Random(value); } }
		}

		/// <summary>Uniform in 0..1, both ends included.</summary>
		public static float value { get { lock (gate) return (float)(rng.Next() / (double)(int.MaxValue - 1)); } }

		/// <summary>Float in min..max, both ends included.</summary>
		public static float Range(float min, float max) => min + (max - min) * value;
		/// <summary>Int in min..max-1; min when max equals min; for max below min, in max+1..min.</summary>
		public static int Range(int min, int max) {
			if (min == max) return min;
			lock (gate) return min < max ? rng.Next(min, max) : rng.Next(max + 1, min + 1);
		}

		public static Vector3 insideUnitSphere { get { Vector3 v = onUnitSphere; return v * (float)Math.Cbrt(value); } }
		public static Vector3 onUnitSphere {
			get {
				float z = Range(-1f, 1f), a = Range(0f, 2f * Mathf.PI), r = Mathf.Sqrt(1f - z * z);
				return new Vector3(r * Mathf.Cos(a), r * Mathf.Sin(a), z);
			}
		}
		public static Vector2 insideUnitCircle {
			get {
				float a = Range(0f, 2f * Mathf.PI), r = Mathf.Sqrt(value);
				return new Vector2(r * Mathf.Cos(a), r * Mathf.Sin(a));
			}
		}
	}
}
