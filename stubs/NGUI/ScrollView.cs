// Stand-in for the NGUI UI library: a scroll view that tells its listeners when a drag ends past
// its bounds, and the drag forwarder that its items carry.
using System;
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
	// Called on release with the direction of the drag past the bounds.
	public Action<int> onDragOutBounds;

	float dragged;

	// The content is not moved by drags here (nothing is drawn), so there is no position to reset.
	public void ResetPosition()
	{
	}

	void OnPress(bool pressed)
	{
		Press(pressed);
	}

	void OnDrag(Vector2 delta)
	{
		Drag(delta);
	}

	internal void Press(bool pressed)
	{
		if (pressed)
		{
			dragged = 0;
			return;
		}
		// Kept simple: every drag counts as going past the bounds. A finger moving left (dx < 0)
		// pulls the content toward its end: 1; moving right pulls it toward its start: -1.
		if (0 != dragged && null != onDragOutBounds)
			onDragOutBounds(dragged < 0 ? 1 : -1);
		dragged = 0;
	}

	internal void Drag(Vector2 delta)
	{
		dragged += delta.x;
	}
}

public class UIDragScrollView : MonoBehaviour
{
	// When not set, the scroll view found on the object's parents.
	public UIScrollView scrollView;

	UIScrollView Target()
	{
		if (null == scrollView)
		{
			for (Transform t = transform.parent; null != t && null == scrollView; t = t.parent)
				scrollView = t.GetComponent<UIScrollView>();
		}
		return scrollView;
	}

	void OnPress(bool pressed)
	{
		if (null != Target())
			scrollView.Press(pressed);
	}

	void OnDrag(Vector2 delta)
	{
		if (null != Target())
			scrollView.Drag(delta);
	}
}
