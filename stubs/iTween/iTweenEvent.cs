// Stand-in for the iTween tween library's event component: a tween set up on an object (its type
// and Values, set by the scene) that Play() runs through an iTween component.
using System.Collections.Generic;
using UnityEngine;

public class iTweenEvent : MonoBehaviour
{
	public enum TweenType
	{
		Move,    // x / y / z: local position
		Rotate,  // x / y / z: local Euler angles (may go past 360)
		Scale,   // x / y / z: local scale
	}

	public TweenType type;
	// x, y, z, time (default 1 s), delay, oncomplete, oncompleteparams, oncompletetarget (a GameObject).
	public Dictionary<string, object> Values = new Dictionary<string, object>();

	// Runs the tween from the current value; playing again restarts it.
	public void Play()
	{
		iTween.Launch(gameObject, type, Values, true);
	}
}
