// Stand-in for DOTween's DG.Tweening.DOTween: makes tweens and advances them every engine step in game time.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
	public delegate void TweenCallback();
	public delegate T DOGetter<out T>();
	public delegate void DOSetter<in T>(T pNewValue);

	public static class DOTween
	{
		static readonly List<Tween> tweens = new List<Tween>();
		static GameObject runner;

		public static Tweener To(DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration)
		{
			return new Tweener(null, duration, () => {
				Color s = getter();
				return k => setter(new Color(s.r + (endValue.r - s.r) * k, s.g + (endValue.g - s.g) * k, s.b + (endValue.b - s.b) * k, s.a + (endValue.a - s.a) * k));
			});
		}

		public static Sequence Sequence()
		{
			return new Sequence();
		}

		internal static void Add(Tween t)
		{
			if (runner == null)
			{
				// The runner was destroyed (the engine was reset): its tweens go with it.
				if ((object)runner != null) tweens.Clear();
				runner = new GameObject("[DOTween]");
				runner.AddComponent<DOTweenRunner>();
			}
			tweens.Add(t);
		}

		internal static void Update(float dt)
		{
			foreach (Tween t in tweens.ToArray())
			{
				if (!t.active || t.nested) continue;
				if (t.TargetGone) t.active = false;
				else t.Goto(t.elapsed + dt);
			}
			tweens.RemoveAll(t => !t.active || t.nested || t.done);
		}
	}

	class DOTweenRunner : MonoBehaviour
	{
		void Update()
		{
			DOTween.Update(Time.deltaTime);
		}
	}
}
