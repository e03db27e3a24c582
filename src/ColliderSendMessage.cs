/*
 * When a collider enters this trigger, calls FunctionName on MessageObject with EventName, which
 * defaults to win; a missing receiver is ignored.
 */
using System;
using UnityEngine;

[Serializable]
public class ColliderSendMessage : MonoBehaviour
{
	public GameObject MessageObject;

	public string FunctionName;

	public string EventName;

	public ColliderSendMessage()
	{
		EventName = "win";
	}

	public virtual void OnTriggerEnter(Collider other)
	{
		MessageObject.SendMessage(FunctionName, EventName, SendMessageOptions.DontRequireReceiver);
	}
}
