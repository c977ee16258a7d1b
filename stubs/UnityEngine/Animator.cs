// Stand-in for Unity's Animator: stored parameters and a state table given by scene data instead of a controller.
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public enum AnimatorUpdateMode { Normal, AnimatePhysics, UnscaledTime }

	public struct AnimatorStateInfo
	{
		internal string name;
		internal float time, clip;
		public float normalizedTime { get { return time; } }
		public float length { get { return clip; } }
		public bool IsName(string name) { return this.name == name; }
	}

	// Controller table (`states`, scene data), tried in order each animator update; the first state whose
	// condition holds is the table's answer:
	//   { "name": "Attack{AttackI}", "param": "StateI", "value": 6, "length": 0.8 }
	//   name    state name; "{P}" is replaced by parameter P's value (whole numbers without decimals)
	//   param   parameter the condition reads (none: always holds); value: what it must equal (bool/trigger: 1)
	//   length  clip seconds (default 1)
	// The current state changes when the table's answer changes or on Play() (both seen at the next animator
	// update, after the scripts' Update). normalizedTime runs from 0 at entry, speed/length per second, past 1.
	// Triggers stay set until ResetTrigger. A disabled or inactive Animator forgets its parameters and state.
	// updateMode UnscaledTime runs on unscaled time. Runtime state is per instance (clones start fresh).
	public class Animator : Behaviour
	{
		[System.Serializable]
		public class State
		{
			public string name, param;
			public float value, length = 1;
		}

		public State[] states;
		public float speed = 1;
		public AnimatorUpdateMode updateMode;

		class Run
		{
			public Dictionary<string, float> p = new Dictionary<string, float>();
			public string cur, last, play;
			public float time, clip = 1, playTime;
		}
		static ConditionalWeakTable<Animator, Run> runs = new ConditionalWeakTable<Animator, Run>();
		static Dictionary<int, string> hashes = new Dictionary<int, string>();
		Run R { get { return runs.GetValue(this, a => new Run()); } }

		public static int StringToHash(string name)
		{
			int h = -2128831035;
			foreach (char c in name) h = (h ^ c) * 16777619;
			hashes[h] = name;
			return h;
		}
		static string Key(int id) { string n; return hashes.TryGetValue(id, out n) ? n : id.ToString(); }

		public void SetFloat(string name, float value) { R.p[name] = value; }
		public void SetInteger(string name, int value) { R.p[name] = value; }
		public void SetBool(string name, bool value) { R.p[name] = value ? 1 : 0; }
		public void SetTrigger(string name) { R.p[name] = 1; }
		public void ResetTrigger(string name) { R.p[name] = 0; }
		public void SetFloat(int id, float value) { SetFloat(Key(id), value); }
		public void SetInteger(int id, int value) { SetInteger(Key(id), value); }
		public void SetBool(int id, bool value) { SetBool(Key(id), value); }
		public void SetTrigger(int id) { SetTrigger(Key(id)); }
		public float GetFloat(string name) { float v; return R.p.TryGetValue(name, out v) ? v : 0; }
		public int GetInteger(string name) { return (int)GetFloat(name); }
		public bool GetBool(string name) { return GetFloat(name) != 0; }

		public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
		{
			Run r = R;
			r.play = stateName;
			r.playTime = !float.IsNegativeInfinity(normalizedTime) ? normalizedTime : stateName == r.cur ? r.time : 0;
		}
		public void Play(int stateNameHash, int layer = -1, float normalizedTime = float.NegativeInfinity)
		{
			if (stateNameHash != 0) Play(Key(stateNameHash), layer, normalizedTime);
			else Play(R.cur, layer, float.IsNegativeInfinity(normalizedTime) ? 0 : normalizedTime);
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			Run r = R;
			return new AnimatorStateInfo { name = r.cur, time = r.time, clip = r.clip };
		}

		string Expand(string name, Run r)
		{
			for (int i = name.IndexOf('{'), j; i >= 0 && (j = name.IndexOf('}', i)) > i; i = name.IndexOf('{'))
			{
				float v = GetFloat(name.Substring(i + 1, j - i - 1));
				name = name.Substring(0, i) + (v == (int)v ? ((int)v).ToString() : v.ToString(System.Globalization.CultureInfo.InvariantCulture)) + name.Substring(j + 1);
			}
			return name;
		}

		void Enter(Run r, string name, float time)
		{
			r.cur = name; r.time = time; r.clip = 1;
			if (states != null)
				foreach (State s in states)
					if (s.name == name || Expand(s.name, r) == name) { r.clip = s.length; break; }
		}

		internal static void UpdateAll(float dt)
		{
			foreach (Animator a in Engine.All<Animator>())
			{
				Run r = a.R;
				if (!a.enabled || !a.gameObject.activeInHierarchy)
				{
					if (r.p.Count > 0 || r.cur != null || r.play != null) { runs.Remove(a); runs.Add(a, new Run()); }
					continue;
				}
				string answer = null;
				if (a.states != null)
					foreach (State s in a.states)
						if (string.IsNullOrEmpty(s.param) || a.GetFloat(s.param) == s.value) { answer = a.Expand(s.name, r); break; }
				if (r.play != null) { a.Enter(r, r.play, r.playTime); r.play = null; }
				else if (answer != null && answer != r.last) a.Enter(r, answer, 0);
				r.last = answer;
				r.time += (a.updateMode == AnimatorUpdateMode.UnscaledTime ? Time.unscaledDeltaTime : dt) * a.speed / r.clip;
			}
		}
	}
}
