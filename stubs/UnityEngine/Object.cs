// Stands in for UnityEngine.Object: names, Instantiate (deep copy of a GameObject tree), Destroy, null semantics.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		string m_name;
		public virtual string name { get { return m_name; } set { m_name = value; } }

		internal static bool Alive(Object o) { return (object)o != null && !o.destroyed; }
		public static implicit operator bool(Object exists) { return Alive(exists); }
		public static bool operator ==(Object x, Object y)
		{
			bool a = Alive(x), b = Alive(y);
			return a && b ? ReferenceEquals(x, y) : !a && !b;
		}
		public static bool operator !=(Object x, Object y) { return !(x == y); }
		public override bool Equals(object o) { return o is Object ? this == (Object)o : o == null && !Alive(this); }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }
		/// <summary>
		/// Gives the runtime hash code, which need not be unique, whereas Unity gives each object
		/// its own ID.
		/// </summary>
		public int GetInstanceID() { return base.GetHashCode(); }

		public static void Destroy(Object obj) { Destroy(obj, 0); }
		public static void Destroy(Object obj, float t) { if (Alive(obj)) Engine.destroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + t)); }
		public static void DestroyImmediate(Object obj) { Engine.DestroyNow(obj); }
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject g = target as GameObject ?? (target is Component ? ((Component)target).gameObject : null);
			if (g) g.transform.root.gameObject.keep = true;
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			var l = new List<T>();
			foreach (GameObject g in Engine.objects)
				if (g.activeInHierarchy) foreach (Component c in g.comps) if (c is T) l.Add((T)(Object)c);
			return l.ToArray();
		}
		public static T FindObjectOfType<T>() where T : Object { T[] a = FindObjectsOfType<T>(); return a.Length > 0 ? a[0] : null; }

		public static T Instantiate<T>(T original) where T : Object { return (T)Clone(original, false, Vector3.zero, Quaternion.identity); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Clone(original, true, position, rotation); }

		// ---- copying (Unity: serialized fields of game scripts; the stand-ins' own components copy all their fields) ----
		static readonly Assembly Stubs = typeof(Object).Assembly;
		static readonly MethodInfo CloneMethod = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

		static Object Clone(Object o, bool place, Vector3 pos, Quaternion rot)
		{
			GameObject src = o as GameObject ?? (o is Component ? ((Component)o).gameObject : null);
			// A plain asset or script object gets a memberwise copy that shares any list or array
			// it points to, whereas Unity copies its serialized fields by value.
			if (src == null) { Object c = (Object)o.MemberwiseClone(); c.name = o.name + "(Clone)"; return c; }
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject copy = CopyTree(src, map, null);
			copy.name = src.name + "(Clone)";
			Transform t = copy.transform;
			t.lp = place ? pos : src.transform.position;
			t.lr = place ? rot : src.transform.rotation;
			t.ls = src.transform.lossyScale;
			foreach (var kv in map)
				if (kv.Key is Component) CopyFields((Component)kv.Key, (Component)kv.Value, map);
			if (copy.activeInHierarchy) Engine.Activate(copy);
			return (Object)map[o];
		}

		static GameObject CopyTree(GameObject s, Dictionary<object, object> map, Transform parent)
		{
			var g = new GameObject(s.name, false);
			g.layer = s.layer; g.tag = s.tag; g.m_active = s.m_active;
			map[s] = g;
			foreach (Component c in s.comps)
			{
				Component n = c.GetType().Assembly == Stubs ? (Component)c.MemberwiseClone() : (Component)Activator.CreateInstance(c.GetType(), true);
				n.m_go = g; n.destroyed = false; n.awoken = false;
				if (n is Behaviour) ((Behaviour)n).m_enabled = ((Behaviour)c).m_enabled;
				if (n is MonoBehaviour) { ((MonoBehaviour)n).started = false; ((MonoBehaviour)n).enabledSent = false; }
				if (n is Transform) { var t = (Transform)n; t.children = new List<Transform>(); t.m_parent = parent; if (parent != null) parent.children.Add(t); g.m_transform = t; }
				g.comps.Add(n); map[c] = n;
			}
			foreach (Transform ch in s.transform.children) CopyTree(ch.gameObject, map, g.transform);
			return g;
		}

		static void CopyFields(Component src, Component dst, Dictionary<object, object> map)
		{
			bool all = src.GetType().Assembly == Stubs;
			for (Type t = src.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
			{
				if (t == typeof(Transform) || t == typeof(RectTransform)) continue;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (all || Serialized(f)) f.SetValue(dst, CopyValue(f.GetValue(src), map, 0));
			}
		}

		static bool Serialized(FieldInfo f)
		{
			return !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && SerType(f.FieldType);
		}

		static bool SerType(Type t)
		{
			if (t.IsArray) return t.GetArrayRank() == 1 && SerType(t.GetElementType());
			if (t.IsGenericType) return t.GetGenericTypeDefinition() == typeof(List<>) && SerType(t.GetGenericArguments()[0]);
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			if (t.Assembly == typeof(object).Assembly || t.IsInterface || t.IsAbstract || typeof(Delegate).IsAssignableFrom(t) || typeof(YieldInstruction).IsAssignableFrom(t)) return false;
			if (t.Assembly == Stubs) return t.Namespace == null || !t.Namespace.StartsWith("DG");
			return t.IsValueType || t.IsDefined(typeof(SerializableAttribute), false);
		}

		static object CopyValue(object v, Dictionary<object, object> map, int depth)
		{
			if (v == null || v is string || v.GetType().IsValueType || depth > 8) return v;
			object n;
			if (v is Object) return map.TryGetValue(v, out n) ? n : v;
			Type t = v.GetType();
			if (v is Array)
			{
				var a = (Array)((Array)v).Clone();
				if (!t.GetElementType().IsValueType && t.GetElementType() != typeof(string))
					for (int i = 0; i < a.Length; i++) a.SetValue(CopyValue(a.GetValue(i), map, depth + 1), i);
				return a;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				var l = (IList)Activator.CreateInstance(t);
				foreach (object x in (IList)v) l.Add(CopyValue(x, map, depth + 1));
				return l;
			}
			if (t.Assembly == typeof(object).Assembly || !t.IsDefined(typeof(SerializableAttribute), false) || (t.Namespace ?? "").StartsWith("DG")) return v;
			n = CloneMethod.Invoke(v, null);
			for (Type b = t; b != null && b != typeof(object); b = b.BaseType)
				foreach (FieldInfo f in b.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					f.SetValue(n, CopyValue(f.GetValue(v), map, depth + 1));
			return n;
		}
	}
}
