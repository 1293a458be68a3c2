// Stand-in for UnityEngine's Rigidbody (the Unity engine is not available here): a body that Physics.Simulate
// moves each fixed step by the forces and torques added since the last step, gravity, drag and its velocities.
namespace UnityEngine {
	public class Rigidbody : Component {
		public Vector3 velocity { get; set; }
		/// <summary>Radians per second, world space.</summary>
		public Vector3 angularVelocity { get; set; }
		public float mass { get; set; } = 1f;
		public float drag { get; set; }
		public float angularDrag { get; set; } = 0.05f;
		public float maxAngularVelocity { get; set; } = 7f;
		public bool useGravity { get; set; } = true;
		public bool isKinematic { get; set; }
		public bool detectCollisions { get; set; } = true;
		public Vector3 position { get { return transform.position; } set { transform.position = value; } }

		// Accumulated since the last step: acceleration and instant velocity change, linear and angular.
		Vector3 acc, dv, angAcc, dw;

		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force) {
			switch (mode) {
				case ForceMode.Force: acc += force / mass; break;
				case ForceMode.Acceleration: acc += force; break;
				case ForceMode.Impulse: dv += force / mass; break;
				default: dv += force; break;
			}
		}

		public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force) {
			float inertia = mode == ForceMode.Force || mode == ForceMode.Impulse ? Inertia() : 1f;
			if (mode == ForceMode.Force || mode == ForceMode.Acceleration) angAcc += torque / inertia;
			else dw += torque / inertia;
		}

		public void AddRelativeTorque(float x, float y, float z, ForceMode mode = ForceMode.Force) =>
			AddTorque(transform.TransformDirection(x, y, z), mode);

		// One moment of inertia for every axis: that of a solid box the size of the body's first collider.
		float Inertia() {
			Collider c = GetComponentInChildren<Collider>();
			Vector3 s = c != null && c.GetBounds(out Bounds b) ? b.size : Vector3.one;
			return Mathf.Max(mass * s.sqrMagnitude / 18f, 1e-6f);
		}

		internal void Integrate(float dt) {
			Vector3 a = acc, v0 = dv, aa = angAcc, w0 = dw;
			acc = dv = angAcc = dw = Vector3.zero;
			if (isKinematic) return;
			if (useGravity) a += Physics.gravity;
			velocity = (velocity + a * dt + v0) * Mathf.Clamp01(1f - dt * drag);
			Vector3 w = (angularVelocity + aa * dt + w0) * Mathf.Clamp01(1f - dt * angularDrag);
			if (w.sqrMagnitude > maxAngularVelocity * maxAngularVelocity) w = w.normalized * maxAngularVelocity;
			angularVelocity = w;
			if (velocity.sqrMagnitude > 0f) transform.position += velocity * dt;
			float rate = w.magnitude;
			if (rate > 0f) transform.rotation = Quaternion.AngleAxis(rate * dt * Mathf.Rad2Deg, w / rate) * transform.rotation;
		}
	}
}
