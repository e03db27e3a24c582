// Stand-in for the NGUI UI library: tweens of a transform's scale or position that run on game
// time while enabled, then call their onFinished delegates; and the delegate lists they use.
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public enum Method
	{
		Linear,
		BounceOut,
	}

	// The curve is not applied: every tween is linear in time (the scripts need only its end).
	public Method method;
	public float duration = 1f;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	float elapsed;

	// Back to the start value, to play again.
	public void ResetToBeginning()
	{
		elapsed = 0;
		Sample(0);
	}

	public void PlayForward()
	{
		enabled = true;
	}

	void Update()
	{
		elapsed += Time.deltaTime;
		float factor = duration > 0 ? Math.Min(1f, elapsed / duration) : 1f;
		Sample(factor);
		if (factor < 1f)
			return;
		enabled = false;
		// A copy: a callback may remove itself from the list.
		foreach (EventDelegate callback in new List<EventDelegate>(onFinished))
			callback.Execute();
	}

	protected abstract void Sample(float factor);
}

public class TweenScale : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void Sample(float factor)
	{
		transform.localScale = from + (to - from) * factor;
	}
}

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void Sample(float factor)
	{
		transform.localPosition = from + (to - from) * factor;
	}
}

public class EventDelegate
{
	public delegate void Callback();

	readonly Callback callback;

	EventDelegate(Callback callback)
	{
		this.callback = callback;
	}

	public void Execute()
	{
		callback();
	}

	public static void Add(List<EventDelegate> list, Callback callback)
	{
		if (null == list.Find(d => d.callback == callback))
			list.Add(new EventDelegate(callback));
	}

	public static void Remove(List<EventDelegate> list, Callback callback)
	{
		list.RemoveAll(d => d.callback == callback);
	}
}
