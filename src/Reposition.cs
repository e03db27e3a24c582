/*
 * On screens taller than 960 pixels, moves this object up 80 units.
 */
using UnityEngine;

public class Reposition : MonoBehaviour {
	void	Start () {
		if(Screen.height > 960){
			Vector3 local = transform.localPosition;
			local.y += 80.0f;
			transform.localPosition = local;
		}
	}
}
