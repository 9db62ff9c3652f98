// Stand-in for DOTween's Tween, Tweener and Sequence, and the settings and Transform shortcut extensions (linear easing).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
	public abstract class Tween
	{
		internal TweenCallback onUpdate, onComplete;
		internal bool active = true, nested, done;
		internal float elapsed;

		protected Tween()
		{
			DOTween.Add(this);
		}

		internal abstract float Duration { get; }
		internal virtual bool TargetGone { get { return false; } }
		internal abstract void Render(float t);

		// Moves to local time t (clamped to the duration); at the end the tween completes.
		internal void Goto(float t)
		{
			if (done || !active) return;
			elapsed = Math.Min(t, Duration);
			Render(elapsed);
			if (onUpdate != null) onUpdate();
			if (elapsed < Duration || done) return;
			done = true;
			if (onComplete != null) onComplete();
		}

		public void Kill(bool complete = false)
		{
			if (!active) return;
			if (complete) Goto(Duration);
			active = false;
		}
	}

	public class Tweener : Tween
	{
		readonly UnityEngine.Object target;
		readonly float duration;
		readonly Func<Action<float>> startup;
		Action<float> apply;

		// startup reads the start value when the tween first plays and returns the setter of progress 0..1.
		internal Tweener(UnityEngine.Object target, float duration, Func<Action<float>> startup)
		{
			this.target = target;
			this.duration = Math.Max(duration, 0f);
			this.startup = startup;
		}

		internal override float Duration { get { return duration; } }
		internal override bool TargetGone { get { return (object)target != null && target == null; } }

		internal override void Render(float t)
		{
			if (apply == null) apply = startup();
			// Progress passes to the setter unchanged. Halfway through a 2-second tween from 0 to
			// 10 the value is 5, where DOTween's default OutQuad ease would give 7.5.
			apply(duration > 0 ? t / duration : 1f);
		}
	}

	public class Sequence : Tween
	{
		class Item { public float at; public Tween tween; public TweenCallback callback; public bool fired; }
		readonly List<Item> items = new List<Item>();
		float end, lastAt;

		internal override float Duration { get { return end; } }

		public Sequence Append(Tween t) { return Add(end, t); }
		public Sequence Join(Tween t) { return Add(lastAt, t); }

		public Sequence AppendCallback(TweenCallback callback)
		{
			items.Add(new Item { at = end, callback = callback });
			return this;
		}

		Sequence Add(float at, Tween t)
		{
			t.nested = true;
			lastAt = at;
			end = Math.Max(end, at + t.Duration);
			items.Add(new Item { at = at, tween = t });
			return this;
		}

		internal override void Render(float t)
		{
			for (int i = 0; i < items.Count && active; i++)
			{
				Item it = items[i];
				if (t < it.at) continue;
				if (it.callback != null)
				{
					if (!it.fired) { it.fired = true; it.callback(); }
				}
				else if (!it.tween.TargetGone)
					it.tween.Goto(t >= end ? it.tween.Duration : t - it.at);
			}
		}
	}

	public static class TweenSettingsExtensions
	{
		public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween
		{
			t.onUpdate = action;
			return t;
		}

		public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
		{
			t.onComplete = action;
			return t;
		}
	}

	public static class ShortcutExtensions
	{
		static Tweener Float(Transform target, float duration, Func<float> get, Action<float> set, float endValue)
		{
			return new Tweener(target, duration, () => {
				float s = get();
				return k => set(s + (endValue - s) * k);
			});
		}

		public static Tweener DOLocalMoveZ(this Transform target, float endValue, float duration)
		{
			return Float(target, duration, () => target.localPosition.z, z => { Vector3 p = target.localPosition; p.z = z; target.localPosition = p; }, endValue);
		}

		public static Tweener DOMoveZ(this Transform target, float endValue, float duration)
		{
			return Float(target, duration, () => target.position.z, z => { Vector3 p = target.position; p.z = z; target.position = p; }, endValue);
		}

		public static Tweener DOScaleY(this Transform target, float endValue, float duration)
		{
			return Float(target, duration, () => target.localScale.y, y => { Vector3 s = target.localScale; s.y = y; target.localScale = s; }, endValue);
		}

		public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
		{
			return new Tweener(target, duration, () => {
				Vector3 s = target.localScale;
				return k => target.localScale = new Vector3(s.x + (endValue.x - s.x) * k, s.y + (endValue.y - s.y) * k, s.z + (endValue.z - s.z) * k);
			});
		}

		public static Tweener DOScale(this Transform target, float endValue, float duration)
		{
			return DOScale(target, new Vector3(endValue, endValue, endValue), duration);
		}
	}
}
