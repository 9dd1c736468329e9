// Stand-in for the DOTween library: scale and fade tweens run by the engine's frame loop.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
	/// <summary>
	/// Keeps every live tween in one static list that TweenManager.Update steps: a tween reads its
	/// start value once its delay ends, eases toward the end value, and on completion sets the end
	/// value exactly and runs OnComplete.
	/// </summary>
	public delegate void TweenCallback();

	/// <summary>
	/// This stub has fewer eases than DOTween, which also offers Quart, Quint, Expo, Elastic,
	/// Bounce and Flash curves; here Unset and OutQuad both take the OutQuad curve, which is
	/// DOTween's default.
	/// </summary>
	public enum Ease
	{
		Unset, Linear, InSine, OutSine, InOutSine, InQuad, OutQuad, InOutQuad, InCubic, OutCubic, InOutCubic,
		InBack, OutBack, InOutBack, InCirc, OutCirc, InOutCirc
	}

	public class Tween
	{
		internal Component target;
		internal float duration;
		internal float delay;
		internal Ease ease = Ease.Unset;
		internal TweenCallback onComplete;
		internal Action begin;
		internal Action<float> apply;
		internal Action finish;
		internal int createdFrame;
		internal double elapsed;
		internal bool started;
		internal bool killed;

		internal Tween() { }

		public Tweener SetEase(Ease ease)
		{
			this.ease = ease;
			return (Tweener)this;
		}

		public Tweener SetDelay(float delay)
		{
			this.delay = delay;
			return (Tweener)this;
		}

		public Tweener OnComplete(TweenCallback action)
		{
			onComplete = action;
			return (Tweener)this;
		}

		public void Kill(bool complete = false)
		{
			if (killed)
				return;
			if (complete)
				Complete();
			killed = true;
		}

		void Complete()
		{
			killed = true;
			finish();
			if (onComplete != null)
				onComplete();
		}

		internal void Step(float dt)
		{
			if (target == null)
			{
				killed = true;
				return;
			}
			elapsed += dt;
			if (!started)
			{
				if (elapsed < delay - 1e-5)
					return;
				started = true;
				begin();
			}
			double run = elapsed - delay;
			if (duration <= 0f || run >= duration - 1e-5)
			{
				Complete();
				return;
			}
			apply(Evaluate(ease, (float)(run / duration)));
		}

		internal static float Evaluate(Ease ease, float t)
		{
			const float c1 = 1.70158f;
			const float c2 = c1 * 1.525f;
			const float c3 = c1 + 1f;
			const float h = Mathf.PI / 2f;
			switch (ease)
			{
				case Ease.Linear: return t;
				case Ease.InSine: return 1f - (float)Math.Cos(t * h);
				case Ease.OutSine: return (float)Math.Sin(t * h);
				case Ease.InOutSine: return -((float)Math.Cos(Mathf.PI * t) - 1f) / 2f;
				case Ease.InQuad: return t * t;
				case Ease.InOutQuad: return t < 0.5f ? 2f * t * t : 1f - (2f - 2f * t) * (2f - 2f * t) / 2f;
				case Ease.InCubic: return t * t * t;
				case Ease.OutCubic: return 1f - (1f - t) * (1f - t) * (1f - t);
				case Ease.InOutCubic: return t < 0.5f ? 4f * t * t * t : 1f - (float)Math.Pow(2f - 2f * t, 3) / 2f;
				case Ease.InBack: return c3 * t * t * t - c1 * t * t;
				case Ease.OutBack: return 1f + c3 * (t - 1f) * (t - 1f) * (t - 1f) + c1 * (t - 1f) * (t - 1f);
				case Ease.InOutBack:
					return t < 0.5f
						? (2f * t) * (2f * t) * ((c2 + 1f) * 2f * t - c2) / 2f
						: ((2f * t - 2f) * (2f * t - 2f) * ((c2 + 1f) * (2f * t - 2f) + c2) + 2f) / 2f;
				case Ease.InCirc: return 1f - (float)Math.Sqrt(1f - t * t);
				case Ease.OutCirc: return (float)Math.Sqrt(1f - (t - 1f) * (t - 1f));
				case Ease.InOutCirc:
					return t < 0.5f
						? (1f - (float)Math.Sqrt(1f - 4f * t * t)) / 2f
						: ((float)Math.Sqrt(1f - (2f - 2f * t) * (2f - 2f * t)) + 1f) / 2f;
				default: return 1f - (1f - t) * (1f - t);
			}
		}
	}

	public class Tweener : Tween
	{
		internal Tweener() { }
	}

	internal static class TweenManager
	{
		internal static readonly List<Tween> tweens = new List<Tween>();

		internal static Tweener Add<T>(Component target, float duration, Func<T> get, Action<T> set, T end, Func<T, T, float, T> lerp)
		{
			T start = default(T);
			Tweener t = new Tweener { target = target, duration = duration, createdFrame = Time.frameCount };
			t.begin = () => start = get();
			t.apply = k => set(lerp(start, end, k));
			t.finish = () => set(end);
			tweens.Add(t);
			return t;
		}

		// Called by the frame loop after the coroutines; a tween made during a frame starts on the next one.
		internal static void Update()
		{
			foreach (Tween t in tweens.ToArray())
			{
				if (t.killed || t.createdFrame == Time.frameCount)
					continue;
				try
				{
					t.Step(Time.deltaTime);
				}
				catch (Exception e)
				{
					t.killed = true;
					Host.Report(e);
				}
			}
			tweens.RemoveAll(t => t.killed);
		}
	}

	public static class ShortcutExtensions
	{
		static Vector3 Lerp(Vector3 a, Vector3 b, float k) { return a + (b - a) * k; }
		static float Lerp(float a, float b, float k) { return a + (b - a) * k; }

		public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
		{
			return TweenManager.Add(target, duration, () => target.localScale, v => target.localScale = v, endValue, Lerp);
		}

		public static Tweener DOScale(this Transform target, float endValue, float duration)
		{
			return DOScale(target, new Vector3(endValue, endValue, endValue), duration);
		}

		public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
		{
			return TweenManager.Add(target, duration, () => target.alpha, v => target.alpha = v, endValue, Lerp);
		}

		public static Tweener DOFade(this Graphic target, float endValue, float duration)
		{
			return TweenManager.Add(target, duration, () => target.color.a, v =>
			{
				Color c = target.color;
				c.a = v;
				target.color = c;
			}, endValue, Lerp);
		}

		public static int DOKill(this Component target, bool complete = false)
		{
			List<Tween> hit = TweenManager.tweens.Where(t => !t.killed && ReferenceEquals(t.target, target)).ToList();
			foreach (Tween t in hit)
				t.Kill(complete);
			return hit.Count;
		}
	}
}
