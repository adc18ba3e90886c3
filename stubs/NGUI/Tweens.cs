// Stand-in for NGUI's tweens (UITweener, TweenAlpha, TweenPosition) and UIPlayTween: a played tween takes its end value at once and finishes on its next Update.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public enum Style { Once, Loop, PingPong }

	public Style style = Style.Once;
	public float duration = 1f;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	float mDirection = 1f;
	bool mFinished = false;

	public void PlayForward() { Play(true); }

	public void PlayReverse() { Play(false); }

	public void Play(bool forward)
	{
		mDirection = forward ? 1f : -1f;
		mFinished = false;
		enabled = true;
		OnUpdate(forward ? 1f : 0f);
	}

	public void ResetToBeginning()
	{
		mFinished = false;
		OnUpdate(mDirection < 0f ? 1f : 0f);
	}

	public void SetOnFinished(EventDelegate.Callback del) { EventDelegate.Set(onFinished, del); }

	// A tween that is enabled reaches its end here; one played Once then stops and runs onFinished
	// (looping ones keep running, as they never finish).
	protected virtual void Update()
	{
		if (mFinished) return;
		mFinished = true;
		OnUpdate(mDirection > 0f ? 1f : 0f);
		if (style != Style.Once) return;
		enabled = false;
		EventDelegate.Execute(onFinished);
	}

	// Applies the value at the given point between from (0) and to (1).
	protected abstract void OnUpdate(float factor);
}

public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	float mValue = 1f;

	// The alpha of the widget or panel on the same object.
	public float value
	{
		get { UIRect rect = GetComponent<UIRect>(); return rect != null ? rect.alpha : mValue; }
		set { mValue = value; UIRect rect = GetComponent<UIRect>(); if (rect != null) rect.alpha = value; }
	}

	protected override void OnUpdate(float factor) { value = from + (to - from) * factor; }
}

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void OnUpdate(float factor) { transform.localPosition = from * (1f - factor) + to * factor; }
}

public class UIPlayTween : MonoBehaviour
{
	public GameObject tweenTarget;
	public bool includeChildren = false;

	// Plays the tweens of the target (this object by default) forward or in reverse.
	public void Play(bool forward)
	{
		GameObject go = tweenTarget != null ? tweenTarget : gameObject;
		UITweener[] tweens = includeChildren ? go.GetComponentsInChildren<UITweener>() : go.GetComponents<UITweener>();
		foreach (UITweener tw in tweens) tw.Play(forward);
	}
}
