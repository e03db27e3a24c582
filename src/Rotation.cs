using UnityEngine;

public class Rotation : MonoBehaviour {
	public float Rotation_Rate = 10;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Per frame, not per second: 10 at 60 fps is 600 degrees per second.
		transform.localEulerAngles -= new Vector3(0, 0, Rotation_Rate);
	}
}
