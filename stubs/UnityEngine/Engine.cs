// Stands in for Unity's player loop: frames, messages, coroutines, destruction and scene loading.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public static float FrameTime = 1f / 30f;
		public static Action<int> Quit = code => Environment.Exit(code);
		// Unity logs an exception thrown by a script and goes on; tests may replace this.
		public static Action<Exception> Error = e => Console.Error.WriteLine(e);

		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
		static List<MonoBehaviour> pendingStart = new List<MonoBehaviour>();
		static List<Coroutine> coroutines = new List<Coroutine>();
		static List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
		static List<KeyValuePair<AsyncOperation, int>> loads = new List<KeyValuePair<AsyncOperation, int>>();
		internal static float levelLoadTime;
		internal static int loadedLevel;

		public static IEnumerable<GameObject> Roots { get { return objects.FindAll(g => g.m_transform.m_parent == null); } }
		public static IEnumerable<T> All<T>() where T : Component
		{
			var l = new List<T>();
			foreach (GameObject g in objects) foreach (Component c in g.comps) if (c is T && !c.destroyed) l.Add((T)c);
			return l;
		}

		public static void RegisterScene(string name, Action build)
		{
			int i = scenes.FindIndex(s => s.Key == name);
			if (i < 0) scenes.Add(new KeyValuePair<string, Action>(name, build));
			else scenes[i] = new KeyValuePair<string, Action>(name, build);
		}
		internal static AsyncOperation LoadLevel(int index)
		{
			var op = new AsyncOperation();
			loads.Add(new KeyValuePair<AsyncOperation, int>(op, index));
			return op;
		}
		internal static AsyncOperation LoadLevel(string name) { return LoadLevel(scenes.FindIndex(s => s.Key == name)); }

		public static void Run(float seconds)
		{
			for (int n = (int)Math.Ceiling(seconds / FrameTime - 1e-3); n > 0; n--) Step();
		}

		public static void Step()
		{
			Time.frameCount++;
			Time.unscaledDeltaTime = FrameTime;
			Time.deltaTime = FrameTime * Time.timeScale;
			Time.unscaledTime += Time.unscaledDeltaTime;
			Time.time += Time.deltaTime;
			Input.NextFrame();

			while (pendingStart.Count > 0)
			{
				MonoBehaviour[] list = pendingStart.ToArray(); pendingStart.Clear();
				foreach (MonoBehaviour mb in list)
					if (!mb.started && !mb.destroyed && mb.enabledSent) { mb.started = true; Call(mb, "Start", null); }
			}
			// Physics advances once per frame by that frame's deltaTime, and no FixedUpdate
			// message is ever sent, while Unity steps physics and FixedUpdate on a fixed timestep,
			// zero or more times per frame.
			Physics.Simulate(Time.deltaTime);
			ForEachScript("Update");
			foreach (Coroutine co in coroutines.ToArray())
				if (!co.done && !(co.wait is WaitForEndOfFrame) && Ready(co)) Advance(co);
			Animator.UpdateAll(Time.deltaTime);
			DG.Tweening.DOTween.ManualUpdate(Time.deltaTime, Time.unscaledDeltaTime);
			ForEachScript("LateUpdate");

			foreach (Coroutine co in coroutines.ToArray())
				if (!co.done && co.wait is WaitForEndOfFrame) Advance(co);
			var due = destroyQueue.FindAll(d => d.Value <= Time.time + 1e-5f);
			destroyQueue.RemoveAll(d => d.Value <= Time.time + 1e-5f);
			foreach (var d in due) DestroyNow(d.Key);
			// A queued load finishes within a single Step: every root not marked keep is destroyed
			// and the scene builder runs at once, while Unity spreads an async load over later
			// frames.
			foreach (var l in loads.ToArray())
			{
				loads.Remove(l);
				foreach (GameObject g in objects.ToArray())
					if (g.m_transform.m_parent == null && !g.keep) DestroyNow(g);
				levelLoadTime = Time.time;
				loadedLevel = l.Value;
				// An index with no registered scene, such as -1 from an unknown name, builds
				// nothing after the roots above are already gone, while Unity reports an error and
				// leaves the current scene in place.
				if (l.Value >= 0 && l.Value < scenes.Count) scenes[l.Value].Value();
				l.Key.progress = 1; l.Key.isDone = true;
			}
			Input.EndFrame();
		}

		public static void Reset()
		{
			foreach (GameObject g in objects) { g.destroyed = true; foreach (Component c in g.comps) c.destroyed = true; }
			objects.Clear(); destroyQueue.Clear(); pendingStart.Clear(); coroutines.Clear(); loads.Clear();
			DG.Tweening.DOTween.KillAll();
			Input.Clear();
			Time.time = Time.unscaledTime = levelLoadTime = 0; Time.frameCount = 0; Time.timeScale = 1;
			loadedLevel = 0;
		}

		// ---- hierarchy order ----
		internal static List<GameObject> HierarchyOrder(bool inactive)
		{
			var l = new List<GameObject>();
			foreach (GameObject g in objects) if (g.m_transform.m_parent == null) Walk(g, inactive, l);
			return l;
		}
		static void Walk(GameObject g, bool inactive, List<GameObject> l)
		{
			if (!inactive && !g.m_active) return;
			l.Add(g);
			foreach (Transform c in g.m_transform.children) Walk(c.gameObject, inactive, l);
		}
		static void ForEachScript(string msg)
		{
			var list = new List<MonoBehaviour>();
			foreach (GameObject g in HierarchyOrder(false))
				foreach (Component c in g.comps)
					if (c is MonoBehaviour && Find(c.GetType(), msg, 0) != null) list.Add((MonoBehaviour)c);
			foreach (MonoBehaviour mb in list)
				if (mb.started && mb.enabledSent && !mb.destroyed) Call(mb, msg, null);
		}

		// ---- messages: the most-derived declaration of a name, private and base-class ones included ----
		static Dictionary<KeyValuePair<Type, string>, MethodInfo> methods = new Dictionary<KeyValuePair<Type, string>, MethodInfo>();
		static MethodInfo Find(Type type, string name, int argc)
		{
			MethodInfo m;
			var key = new KeyValuePair<Type, string>(type, name + argc);
			if (methods.TryGetValue(key, out m)) return m;
			for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo x in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (x.Name == name && x.GetParameters().Length <= argc && !x.IsGenericMethod) { m = x; break; }
			return methods[key] = m;
		}
		internal static void Call(Component c, string name, object arg)
		{
			MethodInfo m = Find(c.GetType(), name, arg == null ? 0 : 1);
			if (m == null) return;
			try
			{
				object r = m.Invoke(c, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : new[] { arg }, null);
				if (r is IEnumerator) StartCoroutine((MonoBehaviour)c, (IEnumerator)r);
			}
			catch (Exception e) { Error(e); }
		}

		// ---- activation ----
		internal static void ActiveChanged(GameObject g, bool was)
		{
			bool now = g.activeInHierarchy;
			if (was != now) { if (now) Activate(g); else Deactivate(g); }
		}
		internal static void Activate(GameObject g)
		{
			foreach (Component c in g.comps.ToArray())
			{
				if (!g.activeInHierarchy) return;
				if (!c.destroyed) Wake(c);
			}
			foreach (Transform t in g.m_transform.children.ToArray())
				if (t.gameObject.m_active && g.activeInHierarchy) Activate(t.gameObject);
		}
		internal static void Wake(Component c)
		{
			if (!c.awoken) { c.awoken = true; if (c is MonoBehaviour) Call(c, "Awake", null); }
			EnabledChanged(c as Behaviour);
		}
		internal static void EnabledChanged(Behaviour b)
		{
			var mb = b as MonoBehaviour;
			if (mb == null || !mb.awoken || mb.destroyed) return;
			bool on = mb.m_enabled && mb.m_go.activeInHierarchy;
			if (on == mb.enabledSent) return;
			mb.enabledSent = on;
			if (on && !mb.started && !pendingStart.Contains(mb)) pendingStart.Add(mb);
			Call(mb, on ? "OnEnable" : "OnDisable", null);
		}
		static void Deactivate(GameObject g)
		{
			foreach (Component c in g.comps.ToArray())
				if (c is MonoBehaviour) { StopCoroutines((MonoBehaviour)c); EnabledChanged((MonoBehaviour)c); }
			foreach (Transform t in g.m_transform.children.ToArray())
				Deactivate(t.gameObject);
		}

		// ---- destruction ----
		internal static void DestroyNow(Object o)
		{
			if (!Object.Alive(o)) return;
			var g = o as GameObject;
			if (g == null)
			{
				var c = o as Component;
				if (c == null) { o.destroyed = true; return; }
				// Destroying a Transform is silently ignored here, while Unity also refuses but
				// logs an error.
				if (c is Transform) return;
				if (c is MonoBehaviour) { var mb = (MonoBehaviour)c; StopCoroutines(mb); if (mb.enabledSent) { mb.enabledSent = false; Call(mb, "OnDisable", null); } }
				if (c.awoken && c is MonoBehaviour) Call(c, "OnDestroy", null);
				c.m_go.comps.Remove(c);
				c.destroyed = true;
				return;
			}
			bool was = g.activeInHierarchy; g.m_active = false;
			ActiveChanged(g, was);
			var sub = new List<GameObject>(); Walk(g, true, sub);
			foreach (GameObject x in sub) foreach (Component c in x.comps.ToArray()) if (c.awoken && c is MonoBehaviour) Call(c, "OnDestroy", null);
			if (g.m_transform.m_parent != null) g.m_transform.m_parent.children.Remove(g.m_transform);
			foreach (GameObject x in sub) { x.destroyed = true; objects.Remove(x); foreach (Component c in x.comps) c.destroyed = true; }
		}

		// ---- coroutines ----
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			// A null routine or an inactive owner gives null with no message, while Unity logs an
			// error when a coroutine is started on an inactive object.
			if (routine == null || !owner.m_go.activeInHierarchy) return null;
			var co = new Coroutine { owner = owner, routine = routine };
			coroutines.Add(co);
			Advance(co);
			return co;
		}
		internal static void StopCoroutine(Coroutine co) { co.done = true; coroutines.Remove(co); }
		internal static void StopCoroutines(MonoBehaviour mb)
		{
			foreach (Coroutine co in coroutines.ToArray()) if (co.owner == mb) StopCoroutine(co);
		}
		static bool Ready(Coroutine co)
		{
			if (co.frame == Time.frameCount) return false;
			if (co.wait is WaitForSeconds) return Time.time >= co.until - 1e-5f;
			if (co.wait is Coroutine) return ((Coroutine)co.wait).done;
			if (co.wait is AsyncOperation) return ((AsyncOperation)co.wait).isDone;
			return true;
		}
		static void Advance(Coroutine co)
		{
			bool more;
			try { more = co.routine.MoveNext(); }
			catch (Exception e) { Error(e); more = false; }
			if (co.done) return;
			if (!more)
			{
				StopCoroutine(co);
				foreach (Coroutine w in coroutines.ToArray()) if (w.wait == co && !w.done) Advance(w);
				return;
			}
			object y = co.routine.Current;
			if (y is IEnumerator) y = StartCoroutine(co.owner, (IEnumerator)y);
			if (y is WaitForSeconds) co.until = Time.time + ((WaitForSeconds)y).seconds;
			co.wait = y;
			co.frame = Time.frameCount;
		}
	}
}
