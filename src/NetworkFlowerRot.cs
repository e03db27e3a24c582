/*
 * Spins the object about its local z axis at minus 300 degrees per second.
 */
using System;
using UnityEngine;

[Serializable]
public class NetworkFlowerRot : MonoBehaviour
{
	public virtual void Start()
	{
	}
	
	public virtual void Update()
	{
		transform.Rotate(0, 0, -300 * Time.deltaTime);
	}
}
