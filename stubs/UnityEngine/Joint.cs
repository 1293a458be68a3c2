// Stand-in for UnityEngine's joints (the Unity engine is not available here). A ConfigurableJoint's
// angular drives in a velocity mode hold its body's local angular velocity at targetAngularVelocity
// (x by angularXDrive, y and z by angularYZDrive); bodies joined by connectedBody do not collide.
using System;

namespace UnityEngine {
	public enum JointDriveMode { None, Position, Velocity, PositionAndVelocity }

	[Serializable]
	public struct JointDrive {
		public JointDriveMode mode;
	}

	public class Joint : Component {
		public Rigidbody connectedBody { get; set; }
	}

	public class ConfigurableJoint : Joint {
		public JointDrive angularXDrive { get; set; }
		public JointDrive angularYZDrive { get; set; }
		public Vector3 targetAngularVelocity { get; set; }

		internal void Drive() {
			Rigidbody r = GetComponent<Rigidbody>();
			if (r == null || r.isKinematic) return;
			Vector3 w = transform.InverseTransformDirection(r.angularVelocity), t = targetAngularVelocity;
			if (angularXDrive.mode >= JointDriveMode.Velocity) w.x = t.x;
			if (angularYZDrive.mode >= JointDriveMode.Velocity) { w.y = t.y; w.z = t.z; }
			r.angularVelocity = transform.TransformDirection(w);
		}
	}
}
