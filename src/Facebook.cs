/*
 * Builds a horizontal strip of friend head items inside a scroll view. FamilarFaces adds a batch
 * of users, cloning the item_head prefab for each one at a slot taken from a running index, so
 * each later batch continues to the right of the last. When a drag goes out of bounds in any
 * direction but -1, it sends OnLoadMore to DelegateObj, as long as SynEnd is true.
 * Reset_ScrollView restores the scroll position, clip offset and local position saved in Start,
 * then clears the index, the list and the loading indicator.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DataModels;
using NetWork;

public class Facebook : MonoBehaviour {
	/// <summary>
	/// Receives OnSelectedFriend and OnLoadMore messages; while null, neither is sent.
	/// </summary>
	public GameObject DelegateObj = null;

	private UIPanel uipanel_facebook = null;
	
	private UIScrollView scrollview_ranking_panel = null;

	private GameObject load_head_item = null;

	public	List<UserObject> list_friend = null;
	
	/// <summary>
	/// Number of slots filled since the last reset, so a new batch starts after the previous one.
	/// </summary>
	private int index = 0;

	public GameObject LoadingActivityIndicator = null;


	
	/// <summary>
	/// Clip region captured in Start and written back as the clip offset on reset.
	/// </summary>
	Vector4 clipRange = Vector4.zero;
	
	private Vector3 default_position_panel_scroll_view = Vector3.zero;
	
	/// <summary>
	/// Only while true does an out-of-bounds drag ask for more; Reset_Status sets it back to true.
	/// </summary>
	public bool SynEnd = true;

	void Start () {
	
		default_position_panel_scroll_view = transform.localPosition;
		
		scrollview_ranking_panel = GetComponent<UIScrollView>();
		
		if(scrollview_ranking_panel)
		{
			scrollview_ranking_panel.onDragOutBounds += OnDragOutBounds;
		}
		
		uipanel_facebook = GetComponent<UIPanel>();
		if(uipanel_facebook)
		{
			clipRange = uipanel_facebook.finalClipRegion;
		}
		
		// Loaded once here; if it fails to load, CloneHeadItem creates nothing.
		load_head_item = Resources.Load("item_head") as GameObject;

	}




	public void OnDisable()
	{
	}

	public void FamilarFaces(List<UserObject> list)
	{
		// Keeps a reference to the caller's list, so the Clear in Reset_Status empties that same
		// list.
		list_friend = list;

		Debug.Log("FamilarFaces: " + (null == list ? 0 : list.Count));
		Debug.Log("index: " + index);
		
		if(null == list_friend || list_friend.Count <= 0)
			return ;
		
		
		for (int i = 0; i < list_friend.Count; ++i)
		{
			UserObject friend = list_friend[i];
			
			
			// Example: after a first batch of 5, the new item at i = 0 takes slot 5, at x = -320 +
			// 5 * 107 = 215.
			CloneHeadItem(i + index,transform,friend);
		}
		
		// Null entries get no item but still use up a slot here.
		index += list_friend.Count;
	}

	

	public void Reset_ScrollView()
	{

		if(null != scrollview_ranking_panel)
		{
			scrollview_ranking_panel.ResetPosition();
		}
		
		if(uipanel_facebook)
		{
			uipanel_facebook.clipOffset = clipRange;
		}

		
		transform.localPosition = default_position_panel_scroll_view;
		
		Reset_Status();
		
	}
	
	private void Reset_Status()
	{
		index = 0;
		
		SynEnd = true;
		
		if(null != list_friend)
			list_friend.Clear();
		
		SetLoadingActivityIndicatorEnabled(false);
	}
	
	
	private GameObject CloneHeadItem(int index,Transform parent, UserObject friend)
	{
		if(null == friend)
			return null;

		// Horizontal spacing between neighbouring slots.
		float offset = 107.0f;
		GameObject go = null;
		
		if(load_head_item)
		{
			go = Instantiate(load_head_item) as GameObject;
		}

		
		if(null == go)
			return null;
		
		Transform tran = go.transform;
		tran.parent = parent;
		go.layer = 10;
		go.name = "Item_Head_" + index;

		// Refresh the local position     -320 + index * 107;
		tran.localPosition = new Vector3(-320.0f + index * offset,0.0f,0.0f);
		tran.eulerAngles = new Vector3( -90, 0, 0);
		tran.localScale = Vector3.one;
		
		UIDragScrollView drag_scrollview = go.GetComponent<UIDragScrollView>();
		// Ties the item's drag handler to the parent's scroll view, so dragging an item scrolls
		// the whole strip.
		if(drag_scrollview)
			drag_scrollview.scrollView = parent.GetComponent<UIScrollView>();


		// Head Icon label
		if(!string.IsNullOrEmpty(friend.image_url))
		{
			UITexture uitexture = go.GetComponentInChildren<UITexture>();
			if(uitexture)
			{

				// The download coroutine gets a wrapper around the texture's object and runs on
				// this component, so it stops if this object is deactivated.
				Custom_GameObject middleObj = new Custom_GameObject(string.Empty);
				middleObj.gameObject = uitexture.gameObject;

				StartCoroutine(NetworkHelper.DownloadAsset(friend.image_url, AssetType.AT_UITexture, middleObj));
			}
		}
		
		
		// Friend Name
		UILabel uilabel_friend_name = go.GetComponentInChildren<UILabel>();
		// Only the first UILabel found in the item's hierarchy gets the name.
		if(uilabel_friend_name)
		{
			uilabel_friend_name.text = friend.user_name;
		}

		Item_Head head = go.GetComponent<Item_Head>();
		if(head)
		{
			head.Friend_Name = friend.user_name;
		}
		
		return go;
	}
	
	public void OnHeadItemClicked(Hashtable fellow_info)
	{
		if(null != DelegateObj)
		{
			DelegateObj.SendMessage("OnSelectedFriend",fellow_info,SendMessageOptions.DontRequireReceiver);
		}
	}
	
	
	
	
	public void OnDragOutBounds(int direction)
	{
		Debug.Log("On Drag OutBounds, direction: " + direction);
		// A direction of -1 does nothing; every other direction may request the next batch.
		if(-1 == direction)
		{
		}
		else
		{
			if(SynEnd && null != DelegateObj)
			{
				DelegateObj.SendMessage("OnLoadMore", SendMessageOptions.DontRequireReceiver);
			}
			
		}
		
	}
	
	public void SetLoadingActivityIndicatorEnabled(bool enabled = true)
	{
		if(null != LoadingActivityIndicator)
		{
			LoadingActivityIndicator.SetActive(enabled);
		}
	}


	
}
