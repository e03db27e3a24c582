/*
 * Drives the legacy Animation on this object: the first enable sets its clip to loop at `speed`
 * and starts it after `delay` seconds. Each disable freezes the clip by setting its speed to zero.
 * Later enables resume it by restoring `speed` and jumping to the time saved by Record_Last_Frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AnimationController : MonoBehaviour {
	private float time_last_frame;

	private bool init_once;

	public float speed = 0.1f;

	public float delay = 4;

	void OnEnable() {
		Start_Play ();
	}
	
	void OnDisable() {
		Pause();
	}

	// Use this for initialization
	void Start () {
	
	}

	void Settings() {
		animation.playAutomatically = true; 
		animation.wrapMode = WrapMode.Loop;

		AnimationState au_state = animation [animation.clip.name];
		Debug.Log ("clip name : " + animation.clip.name);
		au_state.speed = speed;
	}

	void Start_Play() {
		// init_once is never cleared, so setup and the delayed start happen on the first enable
		// only. If Record_Last_Frame was never called, a resume jumps the clip back to time 0.
		if (false == init_once) {
			Settings();
			StartCoroutine("Delay_Play");
			init_once = true;
		} else {
			Pause(false);
		}
	}

	IEnumerator Delay_Play() {
		if (delay > 0) {
			yield return new WaitForSeconds(delay);
		}
		Play ();
	}

	void Play() {
		animation.Play ();
	}

	void Pause(bool pause = true) {
		AnimationState au_state = animation [animation.clip.name];
		if (true == pause) {
			au_state.speed = 0f;
		} else {
			au_state.speed = speed;
			au_state.time = time_last_frame;
		}

	}

	void Stop() {
		animation.Stop ();
	}

	public void Record_Last_Frame() {
		AnimationState au_state = animation [animation.clip.name];
		if (null != au_state) {
			time_last_frame = au_state.time;
		}
	}
}
