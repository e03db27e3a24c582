// Stand-in for the web view plugin (UniWebTool): opening, hiding and closing a page are printed as "[web] ...".
using System;
using UnityEngine;

public class UniWebTool : MonoBehaviour
{
	// told OnWebviewClose when an open page is closed
	public GameObject DelegateObject;

	bool pageOpen;

	// margins in pixels, in the order the callers pass them
	public void Open(string url, int top, int left, int bottom, int right)
	{
		pageOpen = true;
		Console.WriteLine("[web] open " + url + " (margins " + top + " " + left + " " + bottom + " " + right + ")");
	}

	public void Hide()
	{
		Console.WriteLine("[web] hide");
	}

	public void Close()
	{
		Console.WriteLine("[web] close");
		bool wasOpen = pageOpen;
		pageOpen = false;
		if (wasOpen && DelegateObject != null)
			DelegateObject.SendMessage("OnWebviewClose", SendMessageOptions.DontRequireReceiver);
	}
}
