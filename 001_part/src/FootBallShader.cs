using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class FootBallShader : MonoBehaviour
{
	public virtual void LateUpdate()
	{
		transform.rotation = Quaternion.identity;
		// Shadow shrinks with parent height: at y = 1.5 the scale is 0.5; at y = 3 it reaches
		// zero.
		float something = transform.parent.position.y / 3;
		// Below ground the scale is 0, and above y = 3 it goes negative.
		transform.localScale = Vector3.one * (something >= 0 ? 1 - something : 0);
		// Pinned to the ground plane under the parent.
		transform.position = new Vector3(transform.parent.position.x, 0, transform.parent.position.z);
	}

	public virtual void Main()
	{
	}
}
