/*
 * When a collider leaves this trigger, calls FunctionName on MessageObject with EventName, which
 * defaults to outcome; a missing receiver is ignored.
 */
using System;
using UnityEngine;

[Serializable]
public class ColliderExit : MonoBehaviour
{
	public GameObject MessageObject;

	public string FunctionName;

	public string EventName;

	public ColliderExit()
	{
		EventName = "outcome";
	}

	public virtual void OnTriggerExit(Collider other)
	{
		MessageObject.SendMessage(FunctionName, EventName, SendMessageOptions.DontRequireReceiver);
	}
}
