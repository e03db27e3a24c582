/*
 * Each frame scrolls the main texture vertically at scrollSpeed per second and applies queue as
 * the render queue.
 */
using System;
using UnityEngine;

[Serializable]
public class Tears : MonoBehaviour
{
	public float scrollSpeed = 0.5F;

	public int queue;

	internal float offset;

	public virtual void Update()
	{
		this.offset = Time.time * scrollSpeed;
		renderer.material.SetTextureOffset("_MainTex", new Vector2(0, this.offset));
		renderer.material.renderQueue = queue;
	}
}
