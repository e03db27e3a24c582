/*
 * Animates the child buttons "Button_Junggle" and "Button_Shooting" with their iTweenEvent tweens.
 * Enabling plays both tweens. A click sets each tween's "y" target to the button's original y and
 * replays it. When a tween completes, the clicked object is forwarded to DelegateObj. Disabling
 * snaps both buttons back to their stored positions and restores the fixed "y" targets.
 */
using UnityEngine;

public class Shooting_Junggle : MonoBehaviour {
	public GameObject DelegateObj;

	private GameObject btn_shooting;
	private iTweenEvent itweenEvt_shooting;
	private GameObject btn_juggle;
	private iTweenEvent itweenEvt_juggle;
	private GameObject clickedObj;

	private Vector3 default_position_shooting = Vector3.zero;
	/// <summary>
	/// Fixed "y" targets written into the tweens when ReverseTween is called with false: 150 for
	/// shooting, -150 for juggle.
	/// </summary>
	private float default_y_shooting = 150f;
	private Vector3 default_position_juggle = Vector3.zero;
	private float default_y_juggle = -150f;

	// Use this for initialization
	void Awake () {
		Transform trans_juggle = transform.FindChild ("Button_Junggle");
		if(null != trans_juggle) {
			btn_juggle = trans_juggle.gameObject;
			itweenEvt_juggle = trans_juggle.GetComponent<iTweenEvent>();
			default_position_juggle = trans_juggle.localPosition;
		}

		Transform trans_shooting = transform.FindChild ("Button_Shooting");
		if (null != trans_shooting) {
			btn_shooting = trans_shooting.gameObject;
			itweenEvt_shooting = trans_shooting.GetComponent<iTweenEvent>();
			default_position_shooting = trans_shooting.localPosition;
		} 
	}
	
	void Start () {
	
	}

	void OnEnable() {
		Play ();
	}

	void OnDisable() {
		Reset ();
	}

	void OnOptionClicked(GameObject obj) {
		clickedObj = obj;
		MoveOut ();
	}

	void OnTweenComplete(string objName) {
		if (null == clickedObj) {
			return;
		}

		if (DelegateObj) {
			DelegateObj.SendMessage("OnOptionClicked", clickedObj, SendMessageOptions.DontRequireReceiver);
		}
		// Cleared after forwarding, so only the first completion after a click reaches
		// DelegateObj. Later completions return early until the next click.
		clickedObj = null;
	}

	void MoveOut() {
		ReverseTween ();
		Play ();
	}

	void Reset() {
		Reset_Button ();
		ReverseTween (false);
	}

	void Reset_Button() {
		if (null != btn_juggle) {
			btn_juggle.transform.localPosition = default_position_juggle;
		}

		if (null != btn_shooting) {
			btn_shooting.transform.localPosition = default_position_shooting;
		}
	}

	/// <summary>
	/// With reverse true the target is the button's original y; with false it is the fixed value,
	/// e.g. -150 for juggle. A tween without a "y" entry is left untouched.
	/// </summary>
	void ReverseTween(bool reverse = true) {
		if (itweenEvt_juggle && itweenEvt_juggle.Values.ContainsKey ("y")) {
			float endPosition = default_y_juggle;
			if(reverse) {
				endPosition = default_position_juggle.y;
			}
			itweenEvt_juggle.Values["y"] = endPosition;
		}
		if (itweenEvt_shooting && itweenEvt_shooting.Values.ContainsKey ("y")) {
			float endPosition = default_y_shooting;
			if(reverse) {
				endPosition = default_position_shooting.y;
			}
			itweenEvt_shooting.Values["y"]= endPosition;
		}
	}

	void Play() {
		if (itweenEvt_juggle) {
			itweenEvt_juggle.Play();
		}
		if (itweenEvt_shooting) {
			itweenEvt_shooting.Play();
		}
	}
}
