// Stand-in for Unity's Rigidbody: velocity, gravity, constraints and forces, applied by Physics.Simulate.
namespace UnityEngine
{
	public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }

	[System.Flags]
	public enum RigidbodyConstraints
	{
		None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8,
		FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64,
		FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public bool useGravity = true, isKinematic;
		public float mass = 1;
		public RigidbodyConstraints constraints;
		internal Vector3 addVelocity, addAcceleration, lastPosition;
		internal int lastStep = -1;

		/// <summary>
		/// Unlike Unity, which has an AddForce(force) overload that defaults to ForceMode.Force,
		/// this stub always needs the mode.
		/// </summary>
		public void AddForce(Vector3 force, ForceMode mode)
		{
			if (mode == ForceMode.Force) addAcceleration += force / mass;
			else if (mode == ForceMode.Acceleration) addAcceleration += force;
			else if (mode == ForceMode.Impulse) addVelocity += force / mass;
			else addVelocity += force;
		}

		internal bool Frozen(int axis) { return ((int)constraints & (2 << axis)) != 0; }
	}
}
