// Stand-in for NGUI's tweens (see README): UITweener, TweenPosition, TweenTransform and UIPlayTween.
// A tweener moves its factor from 0 to 1 (forward) or 1 to 0 (reverse) over `duration` seconds in its Update (real
// time when ignoreTimeScale), applies it, and when it reaches the end disables itself and runs onFinished.
// An enabled tweener plays from its start; set enabled = false on tweens that wait for a UIPlayTween.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public float duration = 1f;
	/// <summary>UIPlayTween plays only the tweens of its own group.</summary>
	public int tweenGroup = 0;
	public bool ignoreTimeScale = true;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	[SerializeField] float mFactor = 0f;
	[SerializeField] bool mForward = true;

	/// <summary>Puts the tween back at the start of its current direction and applies that value.</summary>
	public void ResetToBeginning()
	{
		mFactor = mForward ? 0f : 1f;
		OnUpdate(mFactor);
	}

	public void PlayForward() { Play(true); }

	/// <summary>Plays from the current factor in that direction.</summary>
	public void Play(bool forward)
	{
		mForward = forward;
		enabled = true;
	}

	protected void Update()
	{
		float delta = ignoreTimeScale ? RealTime.deltaTime : Time.deltaTime;
		float step = duration > 0f ? delta / duration : 1f;
		mFactor = Mathf.Clamp01(mFactor + (mForward ? step : -step));
		// within rounding of the end (frame steps summed in floats) counts as the end
		if (mFactor > 0.99999f) mFactor = 1f;
		else if (mFactor < 0.00001f) mFactor = 0f;
		OnUpdate(mFactor);
		if (mForward ? mFactor >= 1f : mFactor <= 0f)
		{
			enabled = false;
			EventDelegate.Execute(onFinished);
		}
	}

	/// <summary>Applies the value at that factor.</summary>
	protected abstract void OnUpdate(float factor);
}

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	/// <summary>The tweened local position.</summary>
	public Vector3 value
	{
		get { return transform.localPosition; }
		set { transform.localPosition = value; }
	}

	protected override void OnUpdate(float factor) { value = from * (1f - factor) + to * factor; }
}

public class TweenTransform : UITweener
{
	/// <summary>Start pose (the object's pose when first applied if null) and end pose; nothing moves while `to` is null.</summary>
	public Transform from;
	public Transform to;

	[System.NonSerialized] bool mHasStart;
	[System.NonSerialized] Vector3 mStartPos;
	[System.NonSerialized] Quaternion mStartRot;
	[System.NonSerialized] Vector3 mStartScale;

	protected override void OnUpdate(float factor)
	{
		if (to == null) return;
		if (from == null && !mHasStart)
		{
			mHasStart = true;
			mStartPos = transform.position;
			mStartRot = transform.rotation;
			mStartScale = transform.localScale;
		}
		Vector3 pos = from != null ? from.position : mStartPos;
		Quaternion rot = from != null ? from.rotation : mStartRot;
		Vector3 scale = from != null ? from.localScale : mStartScale;
		transform.position = pos * (1f - factor) + to.position * factor;
		transform.rotation = Quaternion.Slerp(rot, to.rotation, factor);
		transform.localScale = scale * (1f - factor) + to.localScale * factor;
	}
}

public class UIPlayTween : MonoBehaviour
{
	/// <summary>The object whose tweens play (this object when null).</summary>
	public GameObject tweenTarget;
	public int tweenGroup = 0;
	/// <summary>Restart each tween from the start of its direction instead of its current factor.</summary>
	public bool resetOnPlay = false;
	/// <summary>Also play the tweens of the target's children (all levels).</summary>
	public bool includeChildren = false;
	/// <summary>Run once every tween started by the last Play has finished.</summary>
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	[System.NonSerialized] List<UITweener> mPlaying = new List<UITweener>();

	/// <summary>Plays the tweens of group tweenGroup on the target (and its children if includeChildren).</summary>
	public void Play(bool forward)
	{
		GameObject go = tweenTarget != null ? tweenTarget : gameObject;
		foreach (UITweener tw in mPlaying)
			if (tw != null) EventDelegate.Remove(tw.onFinished, OnTweenFinished);
		mPlaying.Clear();

		foreach (UITweener tw in go.GetComponentsInChildren<UITweener>(true))
		{
			if (tw.tweenGroup != tweenGroup) continue;
			if (!includeChildren && tw.gameObject != go) continue;
			mPlaying.Add(tw);
		}

		if (mPlaying.Count == 0)
		{
			EventDelegate.Execute(onFinished);
			return;
		}
		foreach (UITweener tw in mPlaying)
		{
			EventDelegate.Add(tw.onFinished, OnTweenFinished);
			tw.Play(forward);
			if (resetOnPlay) tw.ResetToBeginning();
		}
	}

	void OnTweenFinished()
	{
		foreach (UITweener tw in mPlaying)
			if (tw != null && tw.enabled) return;
		foreach (UITweener tw in mPlaying)
			if (tw != null) EventDelegate.Remove(tw.onFinished, OnTweenFinished);
		mPlaying.Clear();
		EventDelegate.Execute(onFinished);
	}
}
