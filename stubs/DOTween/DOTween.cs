// Stand-in for DOTween's entry points (see README): DOTween.To, the settings and control extensions (SetEase,
// SetUpdate, OnUpdate, OnComplete, Kill, IsPlaying) and the Transform shortcut DOLocalMoveY. Tweens advance in the
// Update of a hidden "[DOTween]" runner object that survives scene loads and is created again if it was destroyed
// (its destruction, e.g. by Host.Reset, drops every running tween).
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
	public static class DOTween
	{
		/// <summary>Tweens a float from the getter's value (read on the tween's first update) to endValue in `duration` seconds.</summary>
		public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
		{
			return DOTweenRunner.Add(new FloatTweener(getter, setter, endValue, duration, false));
		}

		internal static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration, bool snapping)
		{
			return DOTweenRunner.Add(new FloatTweener(getter, setter, endValue, duration, snapping));
		}
	}

	/// <summary>The hidden object whose Update advances every tween: scaled time, or real time for SetUpdate(true) tweens.</summary>
	sealed class DOTweenRunner : MonoBehaviour
	{
		static DOTweenRunner instance;
		readonly List<Tween> tweens = new List<Tween>();

		internal static T Add<T>(T tween) where T : Tween
		{
			if (instance == null)
			{
				GameObject go = new GameObject("[DOTween]");
				Object.DontDestroyOnLoad(go);
				instance = go.AddComponent<DOTweenRunner>();
			}
			instance.tweens.Add(tween);
			return tween;
		}

		void Update()
		{
			foreach (Tween tween in tweens.ToArray())
			{
				if (!tween.active) continue;
				bool running;
				try
				{
					running = tween.Step(tween.isIndependentUpdate ? Time.unscaledDeltaTime : Time.deltaTime);
				}
				catch (System.Exception e)
				{
					// as DOTween's safe mode: a tween whose target fails is killed
					Debug.LogWarning("DOTween: tween killed after an error in its target or callback: " + e.Message);
					running = false;
				}
				if (!running) tween.active = false;
			}
			tweens.RemoveAll(t => !t.active);
		}

		void OnDestroy()
		{
			foreach (Tween tween in tweens) tween.active = false;
			tweens.Clear();
			if (instance == this) instance = null;
		}
	}

	public static class TweenSettingsExtensions
	{
		public static T SetEase<T>(this T t, Ease ease) where T : Tween
		{
			t.ease = ease;
			return t;
		}

		/// <summary>With isIndependentUpdate the tween runs on real time, also while Time.timeScale is 0.</summary>
		public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween
		{
			t.isIndependentUpdate = isIndependentUpdate;
			return t;
		}

		/// <summary>Called after each update of the tween's value.</summary>
		public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween
		{
			t.onUpdate = action;
			return t;
		}

		/// <summary>Called once when the tween reaches its end value.</summary>
		public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
		{
			t.onComplete = action;
			return t;
		}
	}

	public static class TweenExtensions
	{
		/// <summary>Stops the tween for good; with complete, it first jumps to its end value and runs onComplete.</summary>
		public static void Kill(this Tween t, bool complete = false)
		{
			if (t == null || !t.active) return;
			if (complete) t.Complete();
			t.active = false;
		}

		public static bool IsPlaying(this Tween t)
		{
			return t != null && t.active;
		}
	}

	public static class ShortcutExtensions
	{
		/// <summary>Tweens the transform's local y to endValue (rounded to whole units with snapping).</summary>
		public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
		{
			return DOTween.To(() => target.localPosition.y, y =>
			{
				Vector3 pos = target.localPosition;
				pos.y = y;
				target.localPosition = pos;
			}, endValue, duration, snapping);
		}
	}
}
