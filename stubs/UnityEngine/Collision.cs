// Stand-in for UnityEngine's Collision and ContactPoint (the Unity engine is not available here): what
// OnCollisionEnter/Stay/Exit receive about the other side of a contact found by Physics.Simulate.
namespace UnityEngine {
	public struct ContactPoint {
		public Vector3 point { get; internal set; }
		/// <summary>Points away from the other collider, toward the one receiving the message.</summary>
		public Vector3 normal { get; internal set; }
	}

	public class Collision {
		public Collider collider { get; internal set; }
		public Rigidbody rigidbody { get; internal set; }
		/// <summary>The receiver's velocity minus the other side's, as they met.</summary>
		public Vector3 relativeVelocity { get; internal set; }
		public ContactPoint[] contacts { get; internal set; }
		public Transform transform => rigidbody != null ? rigidbody.transform : collider.transform;
		public GameObject gameObject => rigidbody != null ? rigidbody.gameObject : collider.gameObject;
	}
}
