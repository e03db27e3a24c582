/*
 * Turns ShareSDK sign-in, friend listing and sharing into messages to one delegate object. Awake
 * must run first: it makes sure a ShareSDK component sits on this object, registers this object's
 * name as the SDK's callback target and opens the SDK. Each public request passes the SDK a
 * callback that turns the response into a UserObject, a Hashtable or a text and hands it to
 * Notify. Only a successful sign-in changes stored state, writing the login to PlayerPrefs.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using cn.sharesdk.unity3d;
using DataModels;

/// <summary>
/// Sign-in, friends and sharing through ShareSDK. Every answer is sent to DelegateObject:
/// OnGetUserInfoComplete(UserObject or error string), OnListFriendsComplete(Hashtable or error
/// string), OnShareComplete("success", a text containing "cancel", or the error text).
/// </summary>
public class ShareTool : MonoBehaviour {
	public GameObject DelegateObject;
	
	const string app_key = "football-android";
	
	void Awake() {
		// the SDK answers by a message to this object's ShareSDK
		if(null == GetComponent<ShareSDK>()) {
			gameObject.AddComponent<ShareSDK>();
		}
		ShareSDK.setCallbackObjectName(gameObject.name);
		ShareSDK.open(app_key);
	}
	
	public void GetUserInfo(PlatformType platform) {
		ShareSDK.getUserInfo(platform, (state, data) => {
			// On failure only the error text goes out, and nothing is stored.
			if(state != ResponseState.Success) {
				Notify("OnGetUserInfoComplete", ErrorText(state, data));
				return;
			}
			UserObject user = ToUser(data);
			
			// the stored login: auto login and the platform icon read these
			PlayerPrefs.SetInt("login_status", 1);
			PlayerPrefs.SetInt("selected_platform", (int)platform);
			// Platforms other than the three in SpriteName store an empty sprite name.
			PlayerPrefs.SetString("login_platform", SpriteName(platform));
			PlayerPrefs.SetString("user_name", user.user_name);
			PlayerPrefs.SetString("image_url", user.image_url);
			PlayerPrefs.Save();
			
			Notify("OnGetUserInfoComplete", user);
		});
	}
	
	public bool IsValid(PlatformType platform) {
		return ShareSDK.isValid(platform);
	}
	
	public void RemoveAccount(PlatformType platform) {
		ShareSDK.cancelAuthorie(platform);
	}
	
	/// <summary>
	/// page is passed through unchanged, and size defaults to 30.
	/// </summary>
	public void ListFriends(PlatformType platform, int page, int size = 30) {
		ShareSDK.getFriends(platform, page, size, (state, data) => {
			if(state != ResponseState.Success) {
				Notify("OnListFriendsComplete", ErrorText(state, data));
				return;
			}
			List<UserObject> friends = new List<UserObject>();
			ArrayList users = data["users"] as ArrayList;
			// A missing users list gives an empty friends list and still reports success.
			if(null != users) {
				foreach(object user in users) {
					friends.Add(ToUser(user as Hashtable));
				}
			}
			
			Hashtable result = new Hashtable();
			result.Add("friends", friends);
			// Convert.ToInt32 of a missing value gives 0, so an absent hasNext or next reads as 0.
			result.Add("hasNext", Convert.ToInt32(data["hasNext"]));
			result.Add("next", Convert.ToInt32(data["next"]));
			Notify("OnListFriendsComplete", result);
		});
	}
	
	public void Share(PlatformType platform, string text, string image, string url, ContentType type = ContentType.News,
		string title = null, string description = null, string site = null) {
		Hashtable content = new Hashtable();
		// content, image, url and type are always added, even when null; title, description and
		// site are added only when given.
		content.Add("content", text);
		content.Add("image", image);
		content.Add("url", url);
		content.Add("type", (int)type);
		if(null != title) {
			content.Add("title", title);
		}
		if(null != description) {
			content.Add("description", description);
		}
		if(null != site) {
			content.Add("site", site);
		}
		
		ShareSDK.shareContent(platform, content, (state, data) => {
			if(state == ResponseState.Success) {
				Notify("OnShareComplete", "success");
			} else {
				Notify("OnShareComplete", ErrorText(state, data));
			}
		});
	}
	
	void Notify(string method, object value) {
		// With no delegate the answer is dropped, and a delegate without the method raises no
		// error.
		if(null != DelegateObject) {
			DelegateObject.SendMessage(method, value, SendMessageOptions.DontRequireReceiver);
		}
	}
	
	static UserObject ToUser(Hashtable data) {
		// A missing or non-string field becomes null in the UserObject.
		return new UserObject(data["id"] as string, data["nickname"] as string, data["icon"] as string);
	}
	
	static string ErrorText(ResponseState state, Hashtable data) {
		// Cancel always gives "cancel". Otherwise the result is the error field as text, so an
		// error of 5 gives "5", or "error" when data has none.
		if(state == ResponseState.Cancel) {
			return "cancel";
		}
		if(null != data && data.ContainsKey("error")) {
			return Convert.ToString(data["error"]);
		}
		return "error";
	}
	
	// sprite names of the login platform icons
	static string SpriteName(PlatformType platform) {
		switch(platform) {
		case PlatformType.SinaWeibo:
			return "sina";
		case PlatformType.RenRen:
			return "renren";
		case PlatformType.TencentWeibo:
			return "tencent";
		default:
			return string.Empty;
		}
	}
}
