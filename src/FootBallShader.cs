using System;
using UnityEngine;

[Serializable]
public class FootBallShader : MonoBehaviour
{
	public virtual void LateUpdate()
	{
		transform.rotation = Quaternion.identity;
		// Shadow shrinks with parent height: at y = 1.5 the scale is 0.5; at y = 3 it reaches
		// zero.
		float height_ratio = transform.parent.position.y / 3;
		// Below ground and from y = 3 up the scale is 0.
		transform.localScale = Vector3.one * (height_ratio >= 0 && height_ratio < 1 ? 1 - height_ratio : 0);
		// Pinned to the ground plane under the parent.
		transform.position = new Vector3(transform.parent.position.x, 0, transform.parent.position.z);
	}
}
