// Stand-in for Unity's Physics: raycasts and sphere overlaps against collider boxes, rigidbody motion, trigger messages.
using System.Collections.Generic;

namespace UnityEngine
{
	public struct Ray
	{
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public float distance;
		public Collider collider;
	}

	public class Physics
	{
		const float Skin = 0.01f;   // boxes this close count as touching for triggers
		/// <summary>
		/// Gravity is fixed, since this class has no public gravity setting as Unity's Physics
		/// does.
		/// </summary>
		static readonly Vector3 gravity = new Vector3(0, -9.81f, 0);
		static int step;
		static HashSet<Pair> touching = new HashSet<Pair>();

		struct Pair : System.IEquatable<Pair>
		{
			public Collider a, b;
			public bool Equals(Pair o) { return (ReferenceEquals(a, o.a) && ReferenceEquals(b, o.b)) || (ReferenceEquals(a, o.b) && ReferenceEquals(b, o.a)); }
			public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(a) ^ System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(b); }
		}

		class Item
		{
			public Collider c; public Rigidbody body; public Vector3 min, max;
			/// <summary>
			/// Every collider is tested as the axis-aligned box from Box, so rotated, round or mesh
			/// colliders are hit as that box, whereas Unity uses their real shape.
			/// </summary>
			public Item(Collider c, bool withBody) { this.c = c; if (withBody) body = c.attachedRigidbody; c.Box(out min, out max); }
		}

		static List<Item> Live(int layerMask, bool withBody = false)
		{
			List<Item> list = new List<Item>();
			foreach (Collider c in Engine.All<Collider>())
				if (c.Live && (layerMask & (1 << c.gameObject.layer)) != 0) list.Add(new Item(c, withBody));
			return list;
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask)
		{
			RaycastHit hit;
			return Raycast(origin, direction, out hit, maxDistance, layerMask);
		}

		// Nearest box the ray enters within maxDistance; a box holding the origin is not hit (as in Unity).
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = new RaycastHit();
			Vector3 d = direction.normalized;
			bool found = false;
			foreach (Item it in Live(layerMask))
			{
				float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
				for (int i = 0; i < 3 && enter <= exit; i++)
				{
					if (System.Math.Abs(d[i]) < 1e-8f)
					{
						if (origin[i] < it.min[i] || origin[i] > it.max[i]) exit = float.NegativeInfinity;
						continue;
					}
					float t1 = (it.min[i] - origin[i]) / d[i], t2 = (it.max[i] - origin[i]) / d[i];
					enter = System.Math.Max(enter, System.Math.Min(t1, t2));
					exit = System.Math.Min(exit, System.Math.Max(t1, t2));
				}
				if (enter > exit || enter < 0 || enter > maxDistance || (found && enter >= hitInfo.distance)) continue;
				found = true;
				hitInfo.distance = enter; hitInfo.point = origin + d * enter; hitInfo.collider = it.c;
			}
			return found;
		}

		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
		{
			List<Collider> list = new List<Collider>();
			foreach (Item it in Live(layerMask))
				if ((Vector3.Min(Vector3.Max(position, it.min), it.max) - position).sqrMagnitude <= radius * radius) list.Add(it.c);
			return list.ToArray();
		}

		// One physics step: bodies move and are pushed out of static solid boxes; then trigger enter/stay/exit.
		internal static void Simulate(float dt)
		{
			if (dt <= 0) return;
			step++;
			// Only solid colliders without a rigidbody block bodies, so two rigidbodies pass
			// through each other and no OnCollision messages are ever sent, whereas Unity makes
			// them collide and reports it.
			List<Item> items = Live(-1, true), statics = items.FindAll(it => !it.c.isTrigger && it.body == null);
			foreach (Rigidbody body in Engine.All<Rigidbody>())
			{
				if (!body || !body.gameObject.activeInHierarchy) continue;
				Transform t = body.transform;
				if (body.lastStep != step - 1) body.lastPosition = t.position;
				body.lastStep = step;
				if (!body.isKinematic)
				{
					Vector3 v = body.velocity + body.addVelocity + (body.addAcceleration + (body.useGravity ? gravity : Vector3.zero)) * dt;
					for (int i = 0; i < 3; i++) if (body.Frozen(i)) v[i] = 0;
					body.velocity = v;
					if (v != Vector3.zero) t.position += v * dt;
					foreach (Item own in items)
						if (!own.c.isTrigger && ReferenceEquals(own.body, body))
							foreach (Item s in statics) PushOut(body, own.c, s, t.position - body.lastPosition, dt);
				}
				body.addVelocity = body.addAcceleration = Vector3.zero;
				body.lastPosition = t.position;
			}

			foreach (Item it in items) it.c.Box(out it.min, out it.max);
			HashSet<Pair> now = new HashSet<Pair>();
			List<Pair> order = new List<Pair>();
			for (int i = 0; i < items.Count; i++)
				for (int j = i + 1; j < items.Count; j++)
				{
					Item a = items[i], b = items[j];
					if (!a.c.isTrigger && !b.c.isTrigger || a.body == null && b.body == null || ReferenceEquals(a.body, b.body)) continue;
					if (!Overlap(a.min, a.max, b.min, b.max, -Skin)) continue;
					Pair p = new Pair { a = a.c, b = b.c };
					if (now.Add(p)) order.Add(p);
				}
			HashSet<Pair> old = touching;
			touching = now;
			foreach (Pair p in old) if (!now.Contains(p)) Send(p, "OnTriggerExit");
			foreach (Pair p in order) Send(p, old.Contains(p) ? "OnTriggerStay" : "OnTriggerEnter");
		}

		// Moves the body out of a static box along one axis: one it came in by if it can tell, else the shortest.
		// Resting on a box's top, its sliding slows as with the default material's friction (0.6 g).
		static void PushOut(Rigidbody body, Collider own, Item s, Vector3 moved, float dt)
		{
			Vector3 min, max;
			own.Box(out min, out max);
			if (!Overlap(min, max, s.min, s.max, 1e-4f)) return;
			int axis = -1;
			float push = 0;
			for (int pass = 0; pass < 2 && axis < 0; pass++)
				for (int i = 0; i < 3; i++)
				{
					bool cameIn = max[i] - moved[i] <= s.min[i] + 1e-4f || min[i] - moved[i] >= s.max[i] - 1e-4f;
					if (body.Frozen(i) || pass == 0 && !cameIn) continue;
					float up = s.max[i] - min[i], down = s.min[i] - max[i], d = up < -down ? up : down;
					if (axis < 0 || System.Math.Abs(d) < System.Math.Abs(push)) { axis = i; push = d; }
				}
			if (axis < 0) return;
			Vector3 p = body.transform.position, v = body.velocity;
			p[axis] += push;
			body.transform.position = p;
			if (v[axis] * push < 0) v[axis] = 0;
			float slide = (float)System.Math.Sqrt(v.x * v.x + v.z * v.z);
			if (axis == 1 && push > 0 && slide > 0) { float k = System.Math.Max(0, slide - 0.6f * 9.81f * dt) / slide; v.x *= k; v.z *= k; }
			body.velocity = v;
		}

		static bool Overlap(Vector3 amin, Vector3 amax, Vector3 bmin, Vector3 bmax, float inset)
		{
			for (int i = 0; i < 3; i++)
				if (amin[i] >= bmax[i] - inset || amax[i] <= bmin[i] + inset) return false;
			return true;
		}

		static void Send(Pair p, string message)
		{
			To(p.a, p.b, message);
			To(p.b, p.a, message);
		}

		// To the collider's object and, if another, its rigidbody's object; inactive or destroyed ones get nothing.
		static void To(Collider self, Collider other, string message)
		{
			if (!self) return;
			GameObject g = self.gameObject;
			if (g.activeInHierarchy) g.SendMessageInternal(message, other);
			Rigidbody body = self.attachedRigidbody;
			if (body && !ReferenceEquals(body.gameObject, g) && body.gameObject.activeInHierarchy) body.gameObject.SendMessageInternal(message, other);
		}
	}
}
