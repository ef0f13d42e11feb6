// A small working replacement of DOTween (called members only): tweens of a transform's position,
// scale and path, advanced on each frame step by a driver behaviour in the scene, as DOTween's own
// component does.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
	public enum Ease { InQuad }

	public enum PathType { CatmullRom }

	public enum PathMode { Full3D }

	public enum LoopType { Yoyo }

	public delegate void TweenCallback();

	public class Tweener
	{
		static readonly List<Tweener> live = new List<Tweener>();
		static GameObject driver;

		readonly float duration;
		readonly Action<float> apply;
		float elapsed;
		int loops = 1;
		bool yoyo;
		bool inQuad;
		TweenCallback onComplete;

		internal Tweener(float duration, Action<float> apply)
		{
			this.duration = duration;
			this.apply = apply;
			if (driver == null)
			{
				driver = new GameObject("[DOTween]");
				driver.AddComponent<Driver>();
			}
			live.Add(this);
		}

		public Tweener OnComplete(TweenCallback action)
		{
			onComplete = action;
			return this;
		}

		public Tweener SetEase(Ease ease)
		{
			inQuad = ease == Ease.InQuad;
			return this;
		}

		// Plays the tween loops times (-1: for ever); Yoyo plays every other loop backwards.
		public Tweener SetLoops(int loops, LoopType loopType)
		{
			this.loops = loops;
			yoyo = loopType == LoopType.Yoyo;
			return this;
		}

		// Stops the tween where it is, without its OnComplete.
		public void Kill() => live.Remove(this);

		void Advance(float deltaTime)
		{
			elapsed += deltaTime;
			bool done = loops >= 0 && elapsed >= duration * loops;
			int loop = done ? loops - 1 : (int)(elapsed / duration);
			float t = done ? 1 : elapsed / duration - loop;
			if (yoyo && loop % 2 == 1)
			{
				t = 1 - t;
			}
			apply(inQuad ? t * t : t);
			if (done)
			{
				live.Remove(this);
				onComplete?.Invoke();
			}
		}

		class Driver : MonoBehaviour
		{
			void Update()
			{
				foreach (Tweener tweener in live.ToArray())
				{
					if (live.Contains(tweener))
					{
						tweener.Advance(Time.deltaTime);
					}
				}
			}
		}
	}

	public static class ShortcutExtensions
	{
		public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
		{
			Vector3 start = target.position;
			return new Tweener(duration, t => target.position = Vector3.Lerp(start, endValue, t));
		}

		public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
		{
			Vector3 start = target.localScale;
			return new Tweener(duration, t => target.localScale = Vector3.Lerp(start, endValue, t));
		}

		// Moves from the current position through the waypoints on a Catmull-Rom curve, at an
		// even pace along their chords.
		public static Tweener DOPath(this Transform target, Vector3[] path, float duration, PathType pathType, PathMode pathMode, int resolution, Color? gizmoColor)
		{
			var points = new List<Vector3> { target.position };
			points.AddRange(path);
			float total = 0;
			for (int i = 1; i < points.Count; i++)
			{
				total += Vector3.Distance(points[i - 1], points[i]);
			}
			return new Tweener(duration, t => target.position = Along(points, t * total));
		}

		// The point at distance d along the chords.
		static Vector3 Along(List<Vector3> p, float d)
		{
			for (int i = 0; ; i++)
			{
				float l = Vector3.Distance(p[i], p[i + 1]);
				if ((d <= l && l > 0) || i == p.Count - 2)
				{
					float u = l > 0 ? Math.Min(d / l, 1) : 1;
					Vector3 p0 = p[Math.Max(i - 1, 0)], p1 = p[i], p2 = p[i + 1], p3 = p[Math.Min(i + 2, p.Count - 1)];
					return (p1 * 2 + (p2 - p0) * u + (p0 * 2 - p1 * 5 + p2 * 4 - p3) * (u * u) + (p1 * 3 - p0 - p2 * 3 + p3) * (u * u * u)) * 0.5f;
				}
				d -= l;
			}
		}
	}
}
