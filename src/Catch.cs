/*
 * Freezes a collider entering the trigger, parents it beside this object, then one frame later
 * sets its local position to BallPost and sends isCatch to MessageObject.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class Catch : MonoBehaviour
{
	public GameObject MessageObject;

	internal Vector3 BallPost;

	public Catch()
	{
		BallPost = new Vector3(-0.1124156F, 0.1146356F, -0.001850501F);
	}

	public virtual IEnumerator OnTriggerEnter(Collider other)
	{
		other.rigidbody.isKinematic = true;
		other.transform.parent = transform.parent;
		yield return null;
		other.transform.localPosition = BallPost;
		MessageObject.SendMessage("isCatch");
	}
}
