/*
 * Activates the assigned tttttt object when calltestshow is invoked.
 */
using UnityEngine;

public class testshow : MonoBehaviour {
	public GameObject tttttt;

	void Start () {
	
	}

	void calltestshow() {
		tttttt.SetActive(true);
	}
}
