// Stand-in for Unity's colliders: each is an axis-aligned world box (capsules by their bounds).
namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }
		internal virtual Vector3 LocalCenter { get { return Vector3.zero; } }
		internal virtual Vector3 LocalSize { get { return Vector3.one; } }
		internal bool Live { get { return this && enabled && gameObject.activeInHierarchy; } }

		// World box: centre and size scaled by the lossy scale, turned with the transform, then boxed again.
		internal void Box(out Vector3 min, out Vector3 max)
		{
			Transform t = transform;
			Vector3 s = t.lossyScale, z = Vector3.Scale(LocalSize, s) * 0.5f;
			Quaternion r = t.rotation;
			Vector3 c = t.position + r * Vector3.Scale(LocalCenter, s), e = Vector3.zero;
			for (int i = 0; i < 3; i++)
			{
				Vector3 a = r * new Vector3(i == 0 ? z.x : 0, i == 1 ? z.y : 0, i == 2 ? z.z : 0);
				e += new Vector3(System.Math.Abs(a.x), System.Math.Abs(a.y), System.Math.Abs(a.z));
			}
			min = c - e; max = c + e;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center, size = Vector3.one;
		internal override Vector3 LocalCenter { get { return center; } }
		internal override Vector3 LocalSize { get { return size; } }
	}

	public class CapsuleCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f, height = 2;
		public int direction = 1;
		internal override Vector3 LocalCenter { get { return center; } }
		internal override Vector3 LocalSize
		{
			get
			{
				Vector3 s = Vector3.one * (radius * 2);
				// Each side is later scaled by its own lossy-scale axis, unlike Unity, which
				// scales a capsule's radius by the larger of its two cross-axis scales.
				s[direction] = System.Math.Max(height, radius * 2);
				return s;
			}
		}
	}
}
