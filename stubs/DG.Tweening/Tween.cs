// Stands in for DOTween's core: tweens, sequences, eases and the update loop the engine drives.
using System;
using System.Collections.Generic;

namespace DG.Tweening
{
	public delegate void TweenCallback();

	/// <summary>
	/// DOTween's Flash, InFlash, OutFlash and InOutFlash eases are missing from this enum.
	/// </summary>
	public enum Ease
	{
		Unset, Linear, InSine, OutSine, InOutSine, InQuad, OutQuad, InOutQuad, InCubic, OutCubic, InOutCubic,
		InQuart, OutQuart, InOutQuart, InQuint, OutQuint, InOutQuint, InExpo, OutExpo, InOutExpo,
		InCirc, OutCirc, InOutCirc, InElastic, OutElastic, InOutElastic, InBack, OutBack, InOutBack,
		InBounce, OutBounce, InOutBounce
	}
	public enum LoopType { Restart, Yoyo, Incremental }
	public enum PathType { Linear, CatmullRom }
	public enum PathMode { Ignore, Full3D, TopDown2D, Sideways2D }
	public enum RotateMode { Fast, FastBeyond360, WorldAxisAdd, LocalAxisAdd }
	public enum AxisConstraint { None = 0, X = 2, Y = 4, Z = 8, W = 16 }

	public class DOTween
	{
		static readonly List<Tween> tweens = new List<Tween>();

		internal static void Add(Tween t) { tweens.Add(t); }

		public static Sequence Sequence() { return new Sequence(); }

		/// <summary>One frame: every playing tween advances by dt, or by unscaledDt with SetUpdate(true).</summary>
		public static void ManualUpdate(float dt, float unscaledDt)
		{
			foreach (Tween t in tweens.ToArray())
			{
				if (!t.active || t.nested) continue;
				if (t.Dead) t.active = false;
				else if (t.Goto(t.time + (t.independent ? unscaledDt : dt))) t.active = false;
			}
			tweens.RemoveAll(t => !t.active || t.nested);
		}

		public static int KillAll(bool complete = false) { return Kill(null, complete); }

		internal static int Kill(object target, bool complete)
		{
			int n = 0;
			foreach (Tween t in tweens.ToArray())
				if (t.active && !t.nested && (target == null || ReferenceEquals(t.target, target))) { t.DoKill(complete); n++; }
			tweens.RemoveAll(t => !t.active);
			return n;
		}
	}

	public abstract class Tween
	{
		internal object target;
		internal float duration, time;
		internal int loops = 1;
		internal LoopType loopType;
		internal Ease ease = Ease.OutQuad;
		internal bool independent, speedBased, nested, started, completed, active = true;
		internal TweenCallback onComplete;

		internal Tween(object target, float duration) { this.target = target; this.duration = duration; DOTween.Add(this); }

		internal bool Dead { get { UnityEngine.Object o = target as UnityEngine.Object; return o is not null && !o; } }
		internal float Full { get { return duration * (loops < 1 ? 1 : loops); } }

		internal abstract void Startup();
		/// <summary>f: eased position 0..1 in the current loop; k: loops completed, for Incremental.</summary>
		internal abstract void Apply(float f, int k);

		/// <summary>Moves to total elapsed time; applies the value; fires OnComplete once at the end. True when complete.</summary>
		internal bool Goto(float total)
		{
			if (!started) { started = true; Startup(); }
			time = total;
			int n = loops == 0 ? 1 : loops;
			bool done = n > 0 && total >= duration * n;
			int loop = done ? n - 1 : duration > 0 ? (int)(total / duration) : 0;
			float f = done || duration <= 0 ? 1f : (total - loop * duration) / duration;
			if (loopType == LoopType.Yoyo && loop % 2 == 1) f = 1f - f;
			Apply(Easing.Eval(ease, f), loopType == LoopType.Incremental ? loop : 0);
			if (done && !completed) { completed = true; if (onComplete != null) onComplete(); }
			return done;
		}

		internal void DoKill(bool complete)
		{
			if (!active) return;
			if (complete && loops >= 0 && !completed) Goto(Full);
			active = false;
		}
	}

	public abstract class Tweener : Tween
	{
		readonly Func<Tweener, Action<float, int>> setup;
		Action<float, int> apply;
		internal Tweener(object target, float duration, Func<Tweener, Action<float, int>> setup) : base(target, duration) { this.setup = setup; }
		internal override void Startup() { apply = setup(this); }
		internal override void Apply(float f, int k) { if (!Dead) apply(f, k); }
	}

	public sealed class Sequence : Tween
	{
		readonly List<KeyValuePair<float, Tween>> items = new List<KeyValuePair<float, Tween>>();
		internal float LastAt;

		internal Sequence() : base(null, 0f) { ease = Ease.Linear; }

		internal Sequence Add(Tween t, float at)
		{
			t.nested = true;
			items.Add(new KeyValuePair<float, Tween>(at, t));
			LastAt = at;
			duration = Math.Max(duration, at + t.Full);
			return this;
		}

		internal override void Startup() { }
		internal override void Apply(float f, int k)
		{
			float pos = f * duration;
			foreach (KeyValuePair<float, Tween> it in items)
				if (pos >= it.Key || it.Value.started) it.Value.Goto(Math.Clamp(pos - it.Key, 0f, it.Value.Full));
		}
	}

	public class TweenParams
	{
		internal int loops = 1;
		internal LoopType loopType;
		internal bool speedBased;
		public TweenParams SetLoops(int loops, LoopType? loopType = null) { this.loops = loops; if (loopType != null) this.loopType = loopType.Value; return this; }
		public TweenParams SetSpeedBased(bool isSpeedBased = true) { speedBased = isSpeedBased; return this; }
	}

	static class Easing
	{
		/// <summary>Robert Penner's eases: each family's In curve; Out and InOut are built from it.</summary>
		internal static float Eval(Ease e, float t)
		{
			if (e == Ease.Unset) e = Ease.OutQuad;
			if (e == Ease.Linear || e > Ease.InOutBounce) return t;
			int family = ((int)e - 2) / 3, kind = ((int)e - 2) % 3;
			if (kind == 0) return In(family, t);
			if (kind == 1) return 1f - In(family, 1f - t);
			// InOutBack reuses the In curve's 1.70158 overshoot in each half, whereas DOTween's
			// InOutBack scales the overshoot by 1.525 for that ease.
			return t < 0.5f ? In(family, 2f * t) * 0.5f : 1f - In(family, 2f - 2f * t) * 0.5f;
		}

		static float In(int family, float t)
		{
			switch (family)
			{
				case 0: return 1f - (float)Math.Cos(t * Math.PI / 2);
				case 1: case 2: case 3: case 4: return (float)Math.Pow(t, family + 1);
				case 5: return t <= 0f ? 0f : (float)Math.Pow(2, 10 * (t - 1));
				case 6: return 1f - (float)Math.Sqrt(1 - t * t);
				case 7: return t <= 0f || t >= 1f ? t : -(float)(Math.Pow(2, 10 * (t - 1)) * Math.Sin((t - 1.075) * 2 * Math.PI / 0.3));
				case 8: return t * t * (2.70158f * t - 1.70158f);
				default: return 1f - OutBounce(1f - t);
			}
		}

		static float OutBounce(float t)
		{
			if (t < 1 / 2.75f) return 7.5625f * t * t;
			if (t < 2 / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
			if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
			t -= 2.625f / 2.75f; return 7.5625f * t * t + 0.984375f;
		}
	}
}

namespace DG.Tweening.Core
{
	public class TweenerCore<T1, T2, TPlugOptions> : Tweener where TPlugOptions : struct
	{
		public TPlugOptions plugOptions;
		internal TweenerCore(object target, float duration, Func<Tweener, Action<float, int>> setup) : base(target, duration, setup) { }
	}
}

namespace DG.Tweening.Plugins.Options
{
	public struct VectorOptions { }
	public struct QuaternionOptions { }
	public struct ColorOptions { }
	public struct PathOptions { public bool isClosedPath; }
}
