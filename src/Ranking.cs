/*
 * Shows a paged ranking list in a scroll panel, fetching one page of fellows per network request
 * and cloning a row for each. Enabling the component starts the first request unless the network
 * is unreachable or login_status is 0. Dragging past the scroll bounds asks for the next page, and
 * syn_end allows only one request at a time. The network helper fills list_fellow and then calls
 * LoadingDidFinished or DidFailWithError, which hide the indicator, advance page_index and build
 * the rows. Disabling the component or switching tabs resets the paging and destroys the rows.
 */
using UnityEngine;
using System.Collections.Generic;
using NetWork;
using DataModels;
using System.Linq;

public class Ranking : MonoBehaviour, IBack {

	
	public GameObject DelegateObject;
	public GameObject Panel_ScrollView;
	public GameObject[] Buttons_RankingList;

	private UIPanel uipanel_ranking;
	private UIScrollView scrollview_ranking_panel;
	public GameObject ScrollBar;
	private GameObject load_item_ranking;
	
	public int Layer = 9;

	private Vector4 clipRange = Vector4.zero;
	private Vector3 default_position_panel_scroll_view = Vector3.zero;

	private List<object> list_fellow = new List<object>();

	public GameObject LoadingActivityIndicator;
	public GameObject Network_Error_Box;

	/// <summary>
	/// 1 selects the global list and 2 the friend list; it is sent as the last argument of the
	/// ranking URL.
	/// </summary>
	private int rank_type = 1;
	/// <summary>
	/// 1-based page for the next request; LoadingDidFinished increments it after each non-empty
	/// page, so it is already one ahead when rows are built.
	/// </summary>
	private int page_index = 1;
	private int page_size = 6;
	/// <summary>
	/// Set when a page comes back empty or short, which stops drag-triggered requests until
	/// Reset_Ranking clears it.
	/// </summary>
	private bool load_all = false;
	private bool syn_end = true;

	void Awake()
	{
		if (null != Panel_ScrollView)
		{
			default_position_panel_scroll_view = Panel_ScrollView.transform.localPosition;

			scrollview_ranking_panel = Panel_ScrollView.GetComponent<UIScrollView>();
			uipanel_ranking = Panel_ScrollView.GetComponent<UIPanel>();
			if (uipanel_ranking)
			{
				clipRange = uipanel_ranking.finalClipRegion;
				// On screens taller than 960 pixels the clip region moves down 75 and grows 100
				// taller; y is then zeroed so Reset_ScrollView can reuse clipRange as the clip
				// offset.
				if (Screen.height > 960)
				{
					clipRange.y -= 75;
					clipRange.w += 100;
					
					uipanel_ranking.baseClipRegion = clipRange;
					
					clipRange.y = 0;
				}
			}
			if (scrollview_ranking_panel)
			{
				scrollview_ranking_panel.onDragOutBounds += OnDragOutBounds;
			}
		}
		
		load_item_ranking = Resources.Load("item_ranking") as GameObject;
	}
	
	void OnEnable()
	{
		if (!NetworkReachable())
		{
			return;
		}
		
		// With login_status 0, the delegate is asked to show a warning and no request is made.
		if (PlayerPrefs.GetInt("login_status") == 0)
		{
			if (null != DelegateObject)
			{
				DelegateObject.SendMessage("ShowWarningPanel", null, SendMessageOptions.DontRequireReceiver);
			}
			return;
		}
		
		List_Ranking();
	}

	void OnDisable()
	{
		ToolObject.StopActivityIndicator();
		SetLoadingActivityIndicatorEnabled(false);
		
		Reset_Ranking();
	}
	
	void OnDestroy()
	{
		Reset_ScrollView();
		
		load_item_ranking = null;
		
		Resources.UnloadUnusedAssets();
	}

	private void Reset_Ranking()
	{
		Destroy_Ranking();
		Reset_ScrollView();

		load_all = false;
		page_index = 1;
		
		list_fellow.Clear();
		syn_end = true;
	}

	
	public void OnRankignListSwitchButtonClicked(GameObject obj)
	{
		if (Buttons_RankingList == null || Buttons_RankingList.Length < 2) 
		{
			return;
		}
		// Names containing "Friend" pick the friend list and "Global" the global one; any other
		// name keeps the old rank_type, sends an empty event name and shows the global button.
		bool show_friend_ranking = obj.name.Contains("Friend") ? true : false;

		string eventName = "";

		if (obj.name.Contains("Friend"))
		{
			rank_type = 2;
			eventName = "排行榜-好友排行" ;
		}
		else if (obj.name.Contains("Global"))
		{
			rank_type = 1;
			eventName = "排行榜-全球排行" ;
		}

		Buttons_RankingList[0].SetActive(!show_friend_ranking);
		Buttons_RankingList[1].SetActive(show_friend_ranking);
		
		// Resetting first makes the new tab start at page 1 with no leftover rows.
		Reset_Ranking();

		List_Ranking();

		YumSendCount.YumSendMesg(eventName);
	}
	
	
	private void UpdateRanking()
	{
		// Only FellowObject entries count, and at most page_size of them become rows.
		List<FellowObject> fellows = list_fellow.OfType<FellowObject>().ToList();
		int maxSize = (page_size > fellows.Count) ? fellows.Count : page_size;
		for (int index = 0; index < maxSize; index++)
		{
			FellowObject fellowObject = fellows[index];
			Clone_Item_Ranking(index, Panel_ScrollView.transform, fellowObject);
		}
	}

	private void Clone_Item_Ranking(int position_index, Transform parent, FellowObject fellow)
	{
		float y_axis_offset = 120.0f;
		float y_axis_start = 230.0f;
		
		if (null == load_item_ranking)
		{
			load_item_ranking = Resources.Load("item_ranking") as GameObject;
		}
		
		// 克隆对象
		GameObject item = Instantiate(load_item_ranking) as GameObject;
		if (null == item)
		{
			return;
		}
		
		// 设置属性
		item.layer = Layer;
		// page_size * (page_index - 2) is the number of rows from earlier pages. For the second
		// page (page_index 3 after the increment), index 0 is named item_ranking_7 and sits at y =
		// 230 - 6 * 120 = -490.
		item.name = "item_ranking_" + (position_index + page_size * (page_index - 2) + 1);
		item.transform.parent = parent;
		item.transform.localPosition = new Vector3(0, y_axis_start - (position_index + page_size * (page_index - 2)) * y_axis_offset, -1);
		item.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		item.transform.localEulerAngles = new Vector3(0, 0, 0);
		
		
		// 下载 Fellow Image
		UITexture uiTexture = item.GetComponentInChildren<UITexture>();
		Custom_GameObject custom_game_object = new Custom_GameObject(string.Empty);
		
		if (null != uiTexture)
		{
			custom_game_object.gameObject = uiTexture.gameObject;
			
			// The image arrives later through the coroutine; the labels below are filled at once.
			StartCoroutine(NetworkHelper.DownloadAsset(fellow.image_url, AssetType.AT_UITexture, custom_game_object, null));
		}
		
		// 其它属性
		UILabel[] labels = item.GetComponentsInChildren<UILabel>();
		// Labels are matched by exact child name, so a row whose labels are named otherwise keeps
		// the prefab text.
		foreach (UILabel label in labels)
		{
			if (label.name.Equals("Label_Fellow_Name"))
			{
				label.text = fellow.fellow_name;
			}
			else if (label.name.Equals("Label_Total_Score"))
			{
				label.text = fellow.points.ToString();
			}
			else if (label.name.Equals("Label_Ranking"))
			{
				label.text = fellow.ranking.ToString();
			}
		}
	}
	
	private void Reset_ScrollView()
	{
		if (null != scrollview_ranking_panel)
		{
			scrollview_ranking_panel.ResetPosition();
		}
		if (uipanel_ranking)
		{
			// Only x and y of clipRange go into the two-component clip offset.
			uipanel_ranking.clipOffset = clipRange;
		}
		if (null != Panel_ScrollView)
		{
			Panel_ScrollView.transform.localPosition = default_position_panel_scroll_view;
		}
	}
	
	private void Destroy_Ranking()
	{
		if (null == Panel_ScrollView || Panel_ScrollView.transform.childCount <= 0)
		{
			return;
		}
		
		for (int index=0; index < Panel_ScrollView.transform.childCount; index++)
		{
			Transform child = Panel_ScrollView.transform.GetChild(index);
			if (null != child)
			{
				Destroy(child.gameObject);
			}
		}
		Resources.UnloadUnusedAssets();
	}

	// 网络请求
	private void List_Ranking()
	{
		syn_end = false;
		
		// list_fellow holds only the page being fetched; the helper fills it and UpdateRanking
		// reads it.
		list_fellow.Clear();
		
		// The offset comes from (page_index - 1) * page_size; for example, page 3 asks for 6 rows
		// starting at 12.
		StartCoroutine(NetworkHelper.GetDataFromURL(Interface.TORMENEX_Football_Interface.URL_Ranking((page_index - 1) * page_size, page_size, rank_type), FormatModelObject.ObjectType.Ranking, list_fellow, null, this));
	}

	public void OnDragOutBounds(int direction)
	{
		if (-1 == direction)
		{
			
		}
		else 
		{
			// A drag in any direction other than -1 loads the next page, but only if pages remain
			// and no request is in flight.
			if (!load_all && syn_end)
			{
				SetLoadingActivityIndicatorEnabled();
				List_Ranking();
			}
		}
	}
	
	public void DidFailWithError(string error)
	{
		Debug.Log("error code: " + error);
		
		ToolObject.StopActivityIndicator();
		SetLoadingActivityIndicatorEnabled(false);
		// The request is over: a later drag may ask again.
		syn_end = true;
	}
	
	public void LoadingDidFinished()
	{
		ToolObject.StopActivityIndicator();
		SetLoadingActivityIndicatorEnabled(false);
		
		// An empty page returns without advancing page_index or building rows.
		if (null == list_fellow || list_fellow.Count <= 0)
		{
			load_all = true;
			return;
		}
		// A short page, such as 4 of 6, is still shown but marks the list as complete.
		if (list_fellow.Count < page_size)
		{
			load_all = true;
		}
		page_index ++;
		syn_end = true;
		
		UpdateRanking();
	}

	/*
	 * 
	 * IBack Interface
	 * 
	 */
	public void LoginFinished()
	{
		// A finished login fetches the current page; Logout clears all rows and paging.
		List_Ranking();
	}

	public void Logout()
	{
		Reset_Ranking();
	}

	private void SetLoadingActivityIndicatorEnabled(bool enabled = true)
	{
		if (null != LoadingActivityIndicator)
		{
			LoadingActivityIndicator.SetActive(enabled);
		}
	}
	
	private bool NetworkReachable()
	{
		bool reachable = ToolObject.NetworkReachable();
		if (!reachable)
		{
			ShowNetworkErrorMessage();
		}
		return reachable;
	}
	
	private void ShowNetworkErrorMessage()
	{
		if (null != Network_Error_Box)
		{
			Network_Error_Box.SetActive(true);
		}
	}
}
