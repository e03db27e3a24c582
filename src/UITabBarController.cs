/*
 * Turns the active children of this object into a tab bar: each one gets a UIButtonMessage that
 * calls TabBarItemOnPress here, and each that has a UIButtonSprite is recorded as a BarItem. A
 * press shows the pressed sprite on the touched item and the normal sprite on the others, then
 * reports that item's name to delegateObject and through UIRoot.Broadcast.
 */
using UnityEngine;
using System.Collections.Generic;

public class BarItem
{
	public Transform	trans;
	public UIButtonSprite buttonSprite;

	public BarItem(Transform trans, UIButtonSprite btnSprite)
	{
		this.trans = trans;
		this.buttonSprite = btnSprite;
	}
}

public class UITabBarController : MonoBehaviour
{
	public GameObject delegateObject;
	GameObject	panel_TabBar;
	List<BarItem> list_barItem = new List<BarItem> ();
	/// <summary>
	/// List position of the last pressed item, or -1 until a press; SetHomepageItemHighlighted sets
	/// it to 0.
	/// </summary>
	int index = -1;

	void OnEnable()
	{
		// OnEnable runs before Start, so Init normally runs here; the empty-list check stops the
		// later call from registering every child a second time.
		if (list_barItem.Count <= 0) 
		{
			Init ();
		}
	}

	void Start()
	{
		if (list_barItem.Count <= 0) 
		{
			Init ();
		}
	}

	void Init()
	{
		panel_TabBar = gameObject;
		for (int i = 0; i < transform.childCount; i++) 
		{
			Transform child = transform.GetChild (i);
			// Children that are inactive when Init runs are never wired or listed, even if they
			// are activated later.
			if (child && NGUITools.GetActive(child.gameObject)) 
			{
				UIButtonMessage buttonMessage = child.GetComponent<UIButtonMessage> ();
				if (null == buttonMessage) 
				{
					buttonMessage = child.gameObject.AddComponent <UIButtonMessage> ();
				}

				buttonMessage.target = gameObject;
				buttonMessage.functionName = "TabBarItemOnPress";

				UIButtonSprite buSprite = child.GetComponentInChildren<UIButtonSprite> ();
				if (null != buSprite) 
				{
					BarItem barItem = new BarItem (child, buSprite);
					list_barItem.Add (barItem);
					// The item whose name contains Homepage starts out showing its pressed sprite.
					if(child.name.Contains("Homepage"))
					{
						UISprite sprite = barItem.trans.GetComponentInChildren<UISprite>();
						sprite.spriteName = barItem.buttonSprite.pressedSprite;
					}
				}
			}
		}
	}

	void TabBarItemOnPress()
	{
		for(int i = 0; i < list_barItem.Count; i++)
		{
			if (list_barItem[i] != null)
			{
				BarItem barItem = list_barItem[i];
				if (barItem != null && null != barItem.trans)
				{
					UISprite sprite = barItem.trans.GetComponentInChildren<UISprite>();
					if (null != sprite)
					{
						// Only a touch on the child object itself counts as a press, not a touch
						// on one of its descendants.
						if (barItem.trans.gameObject == UICamera.currentTouch.current)
						{
							index = i;
							sprite.spriteName = barItem.buttonSprite.pressedSprite;

							if (delegateObject)
							{
								//send message to panels or other scripts (disable this UIButtonMessage else the target gameobject will invoke this method more than once).
								delegateObject.SendMessage("TabBarItemOnPress", barItem.trans.name , SendMessageOptions.DontRequireReceiver );
							}

							//broadcast the message to all scripts attached directly to this root object
							UIRoot.Broadcast("TabBarOnPressed",  barItem.trans.name );
						}
						else
						{
							sprite.spriteName = barItem.buttonSprite.normalSprite;
						}
					}
				}
			}
		}

	}

	public void SetHomepageItemHighlighted()
	{
		for(int i = 0; i < list_barItem.Count; i++)
		{
			if (list_barItem[i] != null)
			{
				BarItem barItem = list_barItem[i];
				if (barItem != null && null != barItem.trans)
				{
					UISprite sprite = barItem.trans.GetComponentInChildren<UISprite>();
					if (null != sprite)
					{
						if(barItem.trans.name.Contains("Homepage"))
						{
							index = 0;
							sprite.spriteName = barItem.buttonSprite.pressedSprite;
						}
						else
						{
							sprite.spriteName = barItem.buttonSprite.normalSprite;
						}
					}
				}
			}
		}

	}
}
