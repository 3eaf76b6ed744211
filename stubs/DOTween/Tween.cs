// Stand-in for DOTween's tween types (see README): Tween, Tweener, the Ease values and the callback, getter and
// setter delegates. A tweener moves a float from its getter's value (read on its first update) to an end value over
// its duration; DOTween.To creates it and a hidden runner object advances it each frame.
using UnityEngine;

namespace DG.Tweening
{
	public delegate void TweenCallback();
	public delegate T DOGetter<out T>();
	public delegate void DOSetter<in T>(T pNewValue);

	/// <summary>Easing of a tween's progress; Unset means the default, OutQuad.</summary>
	public enum Ease
	{
		Unset,
		Linear,
		InSine,
		OutSine,
		InOutSine,
		InQuad,
		InOutQuad,
		InCubic,
		OutCubic,
		InOutCubic,
		OutBack,
	}

	public abstract class Tween
	{
		internal Ease ease = Ease.Unset;
		internal bool isIndependentUpdate;
		internal TweenCallback onUpdate;
		internal TweenCallback onComplete;
		/// <summary>False once the tween completed or was killed.</summary>
		internal bool active = true;

		/// <summary>Advances the tween by that many seconds; false once it is over.</summary>
		internal abstract bool Step(float deltaTime);

		/// <summary>Jumps to the end value and runs onComplete.</summary>
		internal abstract void Complete();
	}

	public abstract class Tweener : Tween
	{
	}

	sealed class FloatTweener : Tweener
	{
		readonly DOGetter<float> getter;
		readonly DOSetter<float> setter;
		readonly float endValue;
		readonly float duration;
		readonly bool snapping;
		float startValue;
		float elapsed;
		bool started;

		internal FloatTweener(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration, bool snapping)
		{
			this.getter = getter;
			this.setter = setter;
			this.endValue = endValue;
			this.duration = duration;
			this.snapping = snapping;
		}

		void Apply(float t)
		{
			float value = startValue + (endValue - startValue) * EaseCurve.Evaluate(ease, t);
			setter(snapping ? (float)System.Math.Round(value) : value);
		}

		internal override bool Step(float deltaTime)
		{
			if (!started)
			{
				started = true;
				startValue = getter();
			}
			elapsed += deltaTime;
			float t = duration > 0f ? Mathf.Clamp01(elapsed / duration) : 1f;
			if (t > 0.99999f) t = 1f; // within rounding of the end (frame steps summed in floats)
			Apply(t);
			if (onUpdate != null) onUpdate();
			if (t < 1f) return true;
			active = false;
			if (onComplete != null) onComplete();
			return false;
		}

		internal override void Complete()
		{
			if (!started)
			{
				started = true;
				startValue = getter();
			}
			Apply(1f);
			active = false;
			if (onComplete != null) onComplete();
		}
	}

	static class EaseCurve
	{
		const float Back = 1.70158f;

		/// <summary>Eased progress for t in 0..1 (0 at 0 and 1 at 1).</summary>
		internal static float Evaluate(Ease ease, float t)
		{
			switch (ease)
			{
				case Ease.Linear: return t;
				case Ease.InSine: return 1f - (float)System.Math.Cos(t * System.Math.PI / 2);
				case Ease.OutSine: return (float)System.Math.Sin(t * System.Math.PI / 2);
				case Ease.InOutSine: return (1f - (float)System.Math.Cos(t * System.Math.PI)) / 2f;
				case Ease.InQuad: return t * t;
				case Ease.InOutQuad: return t < 0.5f ? 2f * t * t : 1f - 2f * (1f - t) * (1f - t);
				case Ease.InCubic: return t * t * t;
				case Ease.OutCubic: return 1f - (1f - t) * (1f - t) * (1f - t);
				case Ease.InOutCubic: return t < 0.5f ? 4f * t * t * t : 1f - 4f * (1f - t) * (1f - t) * (1f - t);
				case Ease.OutBack:
					float u = t - 1f;
					return 1f + (Back + 1f) * u * u * u + Back * u * u;
				default: return t * (2f - t); // OutQuad, also the default
			}
		}
	}
}
