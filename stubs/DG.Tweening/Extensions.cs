// Stands in for DOTween's shortcut and settings extension methods (only those the game calls).
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using DG.Tweening.Plugins.Core.PathCore;

namespace DG.Tweening
{
	public static class ShortcutExtensions
	{
		/// <summary>Tweens a Vector3 from its value at start-up to end; axis 0/1/2 changes that component only.</summary>
		static TweenerCore<Vector3, Vector3, VectorOptions> V(object target, float duration, Func<Vector3> get, Action<Vector3> set, Vector3 end, int axis = -1)
		{
			return new TweenerCore<Vector3, Vector3, VectorOptions>(target, duration, tw =>
			{
				Vector3 s = get();
				return (f, k) =>
				{
					Vector3 v = s + (end - s) * (f + k);
					if (axis < 0) { set(v); return; }
					Vector3 c = get();
					if (axis == 0) c.x = v.x; else if (axis == 1) c.y = v.y; else c.z = v.z;
					set(c);
				};
			});
		}

		/// <summary>
		/// The snapping flag is ignored here and in the other shortcuts that take it, whereas
		/// DOTween rounds every tweened value to whole numbers when it is true.
		/// </summary>
		public static TweenerCore<Vector3, Vector3, VectorOptions> DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
		{ return V(target, duration, () => target.position, v => target.position = v, endValue); }
		public static TweenerCore<Vector3, Vector3, VectorOptions> DOMoveX(this Transform target, float endValue, float duration, bool snapping = false)
		{ return V(target, duration, () => target.position, v => target.position = v, new Vector3(endValue, endValue, endValue), 0); }
		public static TweenerCore<Vector3, Vector3, VectorOptions> DOMoveY(this Transform target, float endValue, float duration, bool snapping = false)
		{ return V(target, duration, () => target.position, v => target.position = v, new Vector3(endValue, endValue, endValue), 1); }
		public static TweenerCore<Vector3, Vector3, VectorOptions> DOMoveZ(this Transform target, float endValue, float duration, bool snapping = false)
		{ return V(target, duration, () => target.position, v => target.position = v, new Vector3(endValue, endValue, endValue), 2); }
		public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
		{ return V(target, duration, () => target.localPosition, v => target.localPosition = v, endValue); }
		public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
		{ return V(target, duration, () => target.localPosition, v => target.localPosition = v, new Vector3(endValue, endValue, endValue), 0); }
		public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
		{ return V(target, duration, () => target.localPosition, v => target.localPosition = v, new Vector3(endValue, endValue, endValue), 1); }
		public static TweenerCore<Vector3, Vector3, VectorOptions> DOScale(this Transform target, Vector3 endValue, float duration)
		{ return V(target, duration, () => target.localScale, v => target.localScale = v, endValue); }
		public static TweenerCore<Vector3, Vector3, VectorOptions> DOAnchorPos3D(this RectTransform target, Vector3 endValue, float duration, bool snapping = false)
		{ return V(target, duration, () => target.anchoredPosition3D, v => target.anchoredPosition3D = v, endValue); }

		public static TweenerCore<Quaternion, Vector3, QuaternionOptions> DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
		{ return Rotate(target, endValue, duration, mode, false); }
		public static TweenerCore<Quaternion, Vector3, QuaternionOptions> DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
		{ return Rotate(target, endValue, duration, mode, true); }

		/// <summary>Euler angles: Fast takes each axis the short way round; FastBeyond360 goes straight to the given angles.</summary>
		static TweenerCore<Quaternion, Vector3, QuaternionOptions> Rotate(Transform target, Vector3 end, float duration, RotateMode mode, bool local)
		{
			return new TweenerCore<Quaternion, Vector3, QuaternionOptions>(target, duration, tw =>
			{
				Vector3 s = local ? target.localEulerAngles : target.eulerAngles;
				// WorldAxisAdd and LocalAxisAdd also go straight to end as absolute angles here,
				// whereas DOTween adds end to the current rotation for those two modes.
				Vector3 e = mode == RotateMode.Fast ? new Vector3(s.x + Short(end.x - s.x), s.y + Short(end.y - s.y), s.z + Short(end.z - s.z)) : end;
				return (f, k) =>
				{
					Vector3 v = s + (e - s) * (f + k);
					if (local) target.localEulerAngles = v; else target.eulerAngles = v;
				};
			});
		}

		static float Short(float a) { a %= 360f; return a > 180f ? a - 360f : a < -180f ? a + 360f : a; }

		public static TweenerCore<Color, Color, ColorOptions> DOColor(this Graphic target, Color endValue, float duration)
		{
			return new TweenerCore<Color, Color, ColorOptions>(target, duration, tw =>
			{
				Color s = target.color;
				return (f, k) => target.color = s + (endValue - s) * (f + k);
			});
		}

		/// <summary>Moves along the transform's position and then the waypoints at constant speed; with SetSpeedBased the duration is a speed.</summary>
		public static TweenerCore<Vector3, Path, PathOptions> DOPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear, PathMode pathMode = PathMode.Full3D, int resolution = 10, Color? gizmoColor = null)
		{
			TweenerCore<Vector3, Path, PathOptions> tc = null;
			tc = new TweenerCore<Vector3, Path, PathOptions>(target, duration, tw =>
			{
				Path p = new Path(pathType, target.position, path, tc.plugOptions.isClosedPath, resolution);
				if (tw.speedBased) tw.duration = tw.duration > 0 ? p.length / tw.duration : 0f;
				return (f, k) => target.position = p.Point(f);
			});
			return tc;
		}

		public static int DOKill(this Component target, bool complete = false)
		{
			return ReferenceEquals(target, null) ? 0 : DOTween.Kill(target, complete);
		}
	}

	public static class TweenSettingsExtensions
	{
		public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
		public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween { t.independent = isIndependentUpdate; return t; }
		public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
		/// <summary>
		/// This applies at any time here, whereas in DOTween SetLoops has no effect once the tween
		/// has started.
		/// </summary>
		public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween { t.loops = loops < -1 ? -1 : loops; t.loopType = loopType; return t; }
		public static T SetAs<T>(this T t, TweenParams tweenParams) where T : Tween
		{
			t.loops = tweenParams.loops; t.loopType = tweenParams.loopType; t.speedBased = tweenParams.speedBased; return t;
		}
		public static Sequence Append(this Sequence s, Tween t) { return s.Add(t, s.duration); }
		public static Sequence Join(this Sequence s, Tween t) { return s.Add(t, s.LastAt); }
		/// <summary>
		/// lockPosition and lockRotation are ignored here, whereas DOTween uses them to hold the
		/// locked axes fixed along the path.
		/// </summary>
		public static TweenerCore<Vector3, Path, PathOptions> SetOptions(this TweenerCore<Vector3, Path, PathOptions> t, bool closePath, AxisConstraint lockPosition = AxisConstraint.None, AxisConstraint lockRotation = AxisConstraint.None)
		{
			t.plugOptions.isClosedPath = closePath; return t;
		}
	}

	public static class TweenExtensions
	{
		public static void Kill(this Tween t, bool complete = false) { if (t != null) t.DoKill(complete); }
		public static bool IsActive(this Tween t) { return t != null && t.active; }
	}
}

namespace DG.Tweening.Plugins.Core.PathCore
{
	/// <summary>A path sampled into a polyline (Catmull-Rom curves at resolution points a segment) and walked by length.</summary>
	public class Path
	{
		readonly System.Collections.Generic.List<Vector3> pts = new System.Collections.Generic.List<Vector3>();
		readonly System.Collections.Generic.List<float> dist = new System.Collections.Generic.List<float>();
		internal float length;

		internal Path(PathType type, Vector3 start, Vector3[] waypoints, bool closed, int resolution)
		{
			var w = new System.Collections.Generic.List<Vector3> { start };
			w.AddRange(waypoints);
			if (closed) w.Add(start);
			int n = w.Count;
			if (type == PathType.Linear || n < 2) pts.AddRange(w);
			else
			{
				pts.Add(w[0]);
				int res = Math.Max(resolution, 1);
				for (int i = 0; i < n - 1; i++)
				{
					Vector3 p0 = i > 0 ? w[i - 1] : closed ? w[n - 2] : w[0] + (w[0] - w[1]);
					Vector3 p3 = i < n - 2 ? w[i + 2] : closed ? w[1] : w[n - 1] + (w[n - 1] - w[n - 2]);
					for (int j = 1; j <= res; j++) pts.Add(CatmullRom(p0, w[i], w[i + 1], p3, (float)j / res));
				}
			}
			dist.Add(0f);
			for (int i = 1; i < pts.Count; i++) dist.Add(length += (pts[i] - pts[i - 1]).magnitude);
		}

		static Vector3 CatmullRom(Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3, float t)
		{
			return (p1 * 2f + (p2 - p0) * t + (p0 * 2f - p1 * 5f + p2 * 4f - p3) * (t * t) + (p1 * 3f - p0 - p2 * 3f + p3) * (t * t * t)) * 0.5f;
		}

		/// <summary>The point at fraction f (0..1) of the path's length.</summary>
		internal Vector3 Point(float f)
		{
			float d = f * length;
			for (int i = 1; i < pts.Count; i++)
				if (d <= dist[i] && dist[i] > dist[i - 1])
				{
					float u = (d - dist[i - 1]) / (dist[i] - dist[i - 1]);
					return pts[i - 1] + (pts[i] - pts[i - 1]) * u;
				}
			return pts[pts.Count - 1];
		}
	}
}
