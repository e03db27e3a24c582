/*
 * Sends login, logout, add-points and friend-sync requests through NetworkHelper with itself as
 * the callback target. The public request_item must be set before each call, because both
 * callbacks switch on it and only DoAddPoints' retry sets nothing itself. Replies are written into
 * the shared CurrentUserObject and reported to delegateObject by SendMessage; login, logout and
 * sync report completion even when they fail. A failed add-points request is sent again five
 * seconds later with the stored event and points.
 */
using UnityEngine;
using System.Collections;
using DataModels;
using NetWork;
using Interface;

public class NetworkMedium : MonoBehaviour,IBack {
	public GameObject delegateObject;
	
	/// <summary>
	/// Arguments of the last DoAddPoints call, kept so a failed request can be repeated.
	/// </summary>
	int event_id = 0;
	int score_to_syn = 0;
	
	/// <summary>
	/// Shared result target for login and add-points replies; after either finishes, the same
	/// object becomes CurrentUserObject's userInfoObj.
	/// </summary>
	object userInfo = new UserInfoObject();
	
	public RequestItem request_item = RequestItem.None;
	
	void Start() {
	}
	
	IEnumerator ForTest() {
		int platform_id = 1;
		string user_id = "100000001";
		string user_name = "TestUser";
		string imgUrl = "http://avatar.example/temp/touxiang/1.jpg";
		// Sets request_item before each call because the callbacks decide what to do from it.
		request_item = RequestItem.DoLogin;
		DoLogin(platform_id, user_id, user_name, imgUrl);
		
		yield return new WaitForSeconds(10f);
		
		int event_id = 2;
		int points = 50;
		request_item = RequestItem.DoAddPoints;
		DoAddPoints(event_id, points);
	}
	
	/// <summary>
	/// Drops the references so later callbacks on this object hold nothing.
	/// </summary>
	void OnDestroy() {
		userInfo = null;
		delegateObject = null;
	}
	
	public void DoLogin(int platform_id, string user_id, string user_name, string imgUrl) {
		string deviceModel = SystemInfo.deviceModel;
		string deviceName = SystemInfo.deviceName;
		DeviceType deviceType = SystemInfo.deviceType;
		string deviceUniqueIdentifier = SystemInfo.deviceUniqueIdentifier;
		
		// Hardware identifiers are sent empty; only the model and deviceUniqueIdentifier, sent as
		// deviceToken, carry values.
		Hashtable device_info = new Hashtable();
		device_info.Add("imei", string.Empty);
		device_info.Add("idfv", string.Empty);
		device_info.Add("mac", string.Empty);
		device_info.Add("model", deviceModel);
		device_info.Add("osId", 1);
		device_info.Add("osVersion", string.Empty);
		device_info.Add("isJailbreak", 0);
		device_info.Add("deviceToken", deviceUniqueIdentifier);
		
		// Both callbacks stop this indicator, so it never stays on after a reply or a failure.
		ToolObject.StartActivityIndicator();
		
		StartCoroutine(NetworkHelper.PostJSONDataToURL(TORMENEX_Football_Interface.URL_Login_In(), TORMENEX_Football_Interface.Login(platform_id, user_id, user_name, imgUrl, device_info), FormatModelObject.ObjectType.UserInfo, userInfo, null, this));
	}
	
	public void DoLoginOut() {
		Debug.Log("DoLoginOut");
		
		// Local state is cleared before the server call, so the user is logged out here even if
		// the request fails.
		PlayerPrefs.DeleteKey("login_status");
		PlayerPrefs.DeleteKey("selected_platform");
		PlayerPrefs.DeleteKey("login_platform");
		PlayerPrefs.Save();
		
		CurrentUserObject.instance.userObj = null;
		CurrentUserObject.instance.userInfoObj = null;
		
		StartCoroutine(NetworkHelper.GetDataFromURL(TORMENEX_Football_Interface.URL_Login_Out(), FormatModelObject.ObjectType.UnHandled, null, null, this));
	}
	
	public void DoAddPoints(int event_id, int points) {
		Debug.Log("DoAddPoints");
		
		// Stored before sending so ReloadAddPoints can repeat the exact call.
		this.event_id = event_id;
		this.score_to_syn = points;
		
		StartCoroutine(NetworkHelper.PostJSONDataToURL(TORMENEX_Football_Interface.URL_AddPoints(), TORMENEX_Football_Interface.AddPoints(event_id, points), FormatModelObject.ObjectType.AddPoints, userInfo, null, this));
	}
	
	public void DoSynFriends(ArrayList friends) {
		Debug.Log("DoSynFriends");
		
		StartCoroutine(NetworkHelper.PostJSONDataToURL(TORMENEX_Football_Interface.URL_SynFriends(), TORMENEX_Football_Interface.SynFriends(friends), FormatModelObject.ObjectType.UnHandled, null, null, this));
	}
	
	public void DidFailWithError (string error)
	{
		Debug.Log("error code: "+error);
		ToolObject.StopActivityIndicator();
		
		switch(request_item) {
		case RequestItem.DoLogin:
			if (null!=delegateObject) {
				delegateObject.SendMessage("LoginComplete", SendMessageOptions.DontRequireReceiver);
			}
			break;
		case RequestItem.DoLoginOut:
			if (null!=delegateObject) {
				delegateObject.SendMessage("LoginoutComplete", SendMessageOptions.DontRequireReceiver);
			}
			break;
		case RequestItem.DoAddPoints:
			//reload
			StartCoroutine(ReloadAddPoints());
			break;
		case RequestItem.SynFriends:
			if (null!=delegateObject) {
				delegateObject.SendMessage("OnSynFriendListComplete", SendMessageOptions.DontRequireReceiver);
			}
			break;
		default:
			break;
		}
	}

	// Sends the points again a few seconds after a failure, not at once: an unreachable server
	// would otherwise be asked every frame.
	IEnumerator ReloadAddPoints() {
		yield return new WaitForSeconds(5f);
		DoAddPoints(event_id, score_to_syn);
	}

	public void LoadingDidFinished ()
	{
		ToolObject.StopActivityIndicator();
		switch(request_item) {
		case RequestItem.DoLogin:
			UserInfoObject loginInfo = userInfo as UserInfoObject;
			
			CurrentUserObject.instance.userInfoObj = loginInfo;
			// The token from the login reply is stored on the interface class for the requests
			// that follow.
			TORMENEX_Football_Interface.current_token = loginInfo.current_token;
			
			if (null!=delegateObject) {
				delegateObject.SendMessage("LoginComplete", SendMessageOptions.DontRequireReceiver);
			}
			break;
		case RequestItem.DoLoginOut:
			if (null!=delegateObject) {
				delegateObject.SendMessage("LoginoutComplete", SendMessageOptions.DontRequireReceiver);
			}
			break;
		case RequestItem.DoAddPoints:
			UserInfoObject addScoreInfo = userInfo as UserInfoObject;
			CurrentUserObject.instance.userInfoObj = addScoreInfo;
			Debug.Log("add points call back, total score: "+addScoreInfo.total_points);
			
			if (null!=delegateObject) {
				delegateObject.SendMessage("OnUserAddPointsComplete", SendMessageOptions.DontRequireReceiver);
			}
			break;
		// Updates the current user without notifying the delegate.
		case RequestItem.DoPontsRecovery:
			UserInfoObject recoveryInfo = userInfo as UserInfoObject;
			CurrentUserObject.instance.userInfoObj = recoveryInfo;
			Debug.Log("points recovery call back, total score: "+recoveryInfo.total_points);
			break;
		case RequestItem.SynFriends:
			if (null!=delegateObject) {
				delegateObject.SendMessage("OnSynFriendListComplete", SendMessageOptions.DontRequireReceiver);
			}
			break;
		default:
			break;
		}
	}
}
