// Stand-in for the iTween tween library: a component that moves, turns or scales its object on
// game time toward the given x / y / z, then sends the oncomplete message and removes itself.
using System;
using System.Collections;
using System.Globalization;
using UnityEngine;

public class iTween : MonoBehaviour
{
	// Read by nothing: every tween here is linear in time (the scripts need only its end).
	public enum EaseType
	{
		easeOutExpo,
	}

	iTweenEvent.TweenType kind;
	bool local;
	float time;
	float delay;
	float? x, y, z;
	string oncomplete;
	object oncompleteparams;
	GameObject oncompletetarget;

	bool running = true;
	bool started;
	float elapsed;
	Vector3 start;

	// Name, value, name, value, ...
	public static Hashtable Hash(params object[] args)
	{
		Hashtable hash = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2)
			hash[args[i]] = args[i + 1];
		return hash;
	}

	// Keys: x, y, z, islocal, time, delay, oncomplete, oncompletetarget, oncompleteparams.
	public static void MoveTo(GameObject target, Hashtable args)
	{
		Launch(target, iTweenEvent.TweenType.Move, args, args["islocal"] is bool local && local);
	}

	// Replaces a running tween of the same kind on target; it starts from the value at its start.
	internal static void Launch(GameObject target, iTweenEvent.TweenType kind, IDictionary args, bool local)
	{
		foreach (iTween old in target.GetComponents<iTween>())
		{
			if (old.running && old.kind == kind)
				old.Stop();
		}
		iTween tween = target.AddComponent<iTween>();
		tween.kind = kind;
		tween.local = local;
		tween.time = Number(args, "time") ?? 1f;
		tween.delay = Number(args, "delay") ?? 0f;
		tween.x = Number(args, "x");
		tween.y = Number(args, "y");
		tween.z = Number(args, "z");
		tween.oncomplete = args["oncomplete"] as string;
		tween.oncompleteparams = args["oncompleteparams"];
		tween.oncompletetarget = args["oncompletetarget"] as GameObject;
	}

	static float? Number(IDictionary args, string key)
	{
		object value = args[key];
		if (null == value)
			return null;
		return Convert.ToSingle(value, CultureInfo.InvariantCulture);
	}

	void Update()
	{
		if (!running)
			return;
		elapsed += Time.deltaTime;
		if (elapsed < delay)
			return;
		if (!started)
		{
			start = Read();
			started = true;
		}
		float factor = time > 0 ? Math.Min(1f, (elapsed - delay) / time) : 1f;
		Vector3 end = new Vector3(x ?? start.x, y ?? start.y, z ?? start.z);
		Write(start + (end - start) * factor);
		if (factor < 1f)
			return;
		Stop();
		if (string.IsNullOrEmpty(oncomplete))
			return;
		GameObject receiver = null != oncompletetarget ? oncompletetarget : gameObject;
		if (null != oncompleteparams)
			receiver.SendMessage(oncomplete, oncompleteparams, SendMessageOptions.DontRequireReceiver);
		else
			receiver.SendMessage(oncomplete, SendMessageOptions.DontRequireReceiver);
	}

	void Stop()
	{
		running = false;
		Destroy(this);
	}

	Vector3 Read()
	{
		switch (kind)
		{
		case iTweenEvent.TweenType.Rotate:
			return transform.localEulerAngles;
		case iTweenEvent.TweenType.Scale:
			return transform.localScale;
		default:
			return local ? transform.localPosition : transform.position;
		}
	}

	void Write(Vector3 value)
	{
		switch (kind)
		{
		case iTweenEvent.TweenType.Rotate:
			transform.localEulerAngles = value;
			break;
		case iTweenEvent.TweenType.Scale:
			transform.localScale = value;
			break;
		default:
			if (local)
				transform.localPosition = value;
			else
				transform.position = value;
			break;
		}
	}
}
