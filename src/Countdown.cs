/*
 * Hides countdown objects as each one reports it has finished, and tells DelegateObject via
 * OnCountDownFinished when the first entry is done. Disabling shrinks every entry to 0.1 scale.
 */
using UnityEngine;


public class Countdown : MonoBehaviour {
	public GameObject DelegateObject;
	public GameObject[] Countdowns;
	// Use this for initialization
	void Start () {
	
	}

	void OnDisable() {
		for (int i=0; i<Countdowns.Length; ++i) {
			Countdowns[i].transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
		}
	}

	void OnCountDownComplete(string obj_index) {
		if (string.IsNullOrEmpty (obj_index)) {
			return;
		}

		// The index is 1-based: "3" hides Countdowns[2]. A non-numeric string makes int.Parse
		// throw, and fewer than three entries ignores the message.
		int index = int.Parse (obj_index);
		if (null == Countdowns || Countdowns.Length<3 || index <1 || index > Countdowns.Length) {
			return;
		}

		Countdowns [index - 1].SetActive (false);

		if (1 == index && null != DelegateObject) {
			DelegateObject.SendMessage("OnCountDownFinished", SendMessageOptions.DontRequireReceiver);
		}
	}
}
