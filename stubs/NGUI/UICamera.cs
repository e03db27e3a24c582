// Stand-in for the NGUI UI library: the UI camera that turns the host's taps and drags into the
// OnPress / OnClick / OnDrag messages of the touched object, the root broadcast, and NGUITools.
using UnityEngine;

public class UICamera : MonoBehaviour
{
	public class Touch
	{
		public GameObject current;
	}

	// The touch being delivered; current is the touched object during its messages, else null.
	public static Touch currentTouch = new Touch();
	// 0: a finger (the scripts accept any id above -2).
	public static int currentTouchID;

	// A tap on go: OnPress(true), OnClick, OnPress(false). False (and a log line) when refused.
	public static bool HostClick(GameObject go)
	{
		if (!Reaches(go))
			return false;
		Begin(go);
		go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
		go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
		go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
		currentTouch.current = null;
		return true;
	}

	// A press on go, a sideways drag of dx pixels in five steps, a release.
	public static bool HostDrag(GameObject go, float dx)
	{
		if (!Reaches(go))
			return false;
		Begin(go);
		go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
		for (int i = 0; i < 5; i++)
			go.SendMessage("OnDrag", new Vector2(dx / 5, 0), SendMessageOptions.DontRequireReceiver);
		go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
		currentTouch.current = null;
		return true;
	}

	static void Begin(GameObject go)
	{
		currentTouch.current = go;
		currentTouchID = 0;
	}

	// A touch reaches an active object unless every UI camera of its scene root is off.
	static bool Reaches(GameObject go)
	{
		if (!go.activeInHierarchy)
		{
			Debug.Log("[ui] " + go.name + " is not active");
			return false;
		}
		UICamera[] cameras = go.transform.root.GetComponentsInChildren<UICamera>(true);
		if (cameras.Length == 0)
			return true;
		foreach (UICamera camera in cameras)
		{
			if (camera.enabled && camera.gameObject.activeInHierarchy)
				return true;
		}
		Debug.Log("[ui] " + go.name + " is not active (its UICamera is disabled)");
		return false;
	}
}

public static class UIRoot
{
	// The message (with arg) to every active object of the loaded scenes.
	public static void Broadcast(string name, object arg)
	{
		foreach (GameObject root in Host.Roots())
			root.BroadcastMessage(name, arg, SendMessageOptions.DontRequireReceiver);
	}
}

public static class NGUITools
{
	public static bool GetActive(GameObject go)
	{
		return null != go && go.activeInHierarchy;
	}
}
