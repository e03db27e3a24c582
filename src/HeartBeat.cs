using System;
using System.Collections;
using UnityEngine;

using NetWork;
using DataModels;
using Interface;

public class HeartBeat : MonoBehaviour, IBack
{

	private int 	inactive_day;
	private int 	inactive_hour;

	private object 	userInfo = new UserInfoObject();

	private float wait_time = 1800f;
	void Awake()
	{
		inactive_day = DateTime.Now.Day;
		inactive_hour = DateTime.Now.Hour;
		
	}

	void Start () 
	{
		StartCoroutine(DoHeartBeat(wait_time));
	}
	
	/* heart beat, when the game is active, log in again to renew the token automatically */
	IEnumerator DoHeartBeat(float time=30*60)
	{
		while(true)
		{
			
			// The wait comes before the first login, so the first renewal happens one full wait
			// after Start, 1800 seconds by default.
			yield return new WaitForSeconds(time);
			
			UserObject curUser = CurrentUserObject.instance.userObj;
			if(null != curUser)
			{
				DoLogin(PlatformID(), 
						curUser.user_id, 
						curUser.user_name, 
					curUser.image_url
						);
				
			}
		}
	}
	
	void OnApplicationPause(bool paused) 
	{
		Debug.Log ("game_OnApplicationPause: "+paused);
		if(paused)
		{//being background, record hour
			inactive_day = DateTime.Now.Day;
			inactive_hour = DateTime.Now.Hour;
		}
		if(!paused)
		{//be active, past over one hour
			int cur_day = DateTime.Now.Day;
			int cur_hour = DateTime.Now.Hour;
			// Only the calendar day and hour are compared, so a pause from 10:59 to 11:01 renews,
			// while one from 10:00 to 10:59 does not.
			if(cur_day == inactive_day && inactive_hour == cur_hour)
			{
				return;
			}
			
			print ("update token");
			
			UserObject curUser = CurrentUserObject.instance.userObj;
			if ( null != curUser )
			{
				DoLogin(PlatformID(), 
						curUser.user_id, 
						curUser.user_name, 
						
					curUser.image_url
						);
			}
		}
	}

	private int PlatformID()
	{
		cn.sharesdk.unity3d.PlatformType platform_type = cn.sharesdk.unity3d.PlatformType.WeChat;
		// The stored value overwrites the WeChat default; an unknown type falls to the default
		// case and is sent as 1.
		platform_type = 	(cn.sharesdk.unity3d.PlatformType)PlayerPrefs.GetInt("selected_platform");
		int _platform_id = 1; //1 sina, 2 tencent, 3 renren, as the login sends it
		switch(platform_type)
		{
			case cn.sharesdk.unity3d.PlatformType.SinaWeibo:
				_platform_id = 1;
			break;
			
			case cn.sharesdk.unity3d.PlatformType.RenRen:
				_platform_id = 3;
			break;
			
			case cn.sharesdk.unity3d.PlatformType.TencentWeibo:
				_platform_id = 2;
			break;
			
			default:
			break;
		}
		return _platform_id;
	}
	
	public void DoLogin(int platform_id, string user_id, string user_name, string imgUrl)
	{
		Debug.Log ("DoLogin");
		string model = SystemInfo.deviceModel;
		string deviceName = SystemInfo.deviceName;

		DeviceType deviceType = SystemInfo.deviceType;
		string deviceUniqueIdentifier = SystemInfo.deviceUniqueIdentifier;
		Debug.Log ("deviceModel: "+model
			         +" deviceName: "+deviceName
			         +" deviceType: "+deviceType
			         +" deviceUniqueIdentifier: "+deviceUniqueIdentifier
			         );
		
		//we create the hashtable that we will send to the server
		Hashtable deviceHash = new Hashtable();
		
		// Empty fields are still sent so the request always carries the same set of keys.
		deviceHash.Add("imei",string.Empty);//not in use
		deviceHash.Add("idfv",string.Empty);//not in use
		deviceHash.Add("mac",string.Empty);
		deviceHash.Add("model",model);
		deviceHash.Add("osId",1);//iphone 1 google 2
		deviceHash.Add("osVersion",string.Empty);//not in use
		deviceHash.Add("isJailbreak",0);
		deviceHash.Add("deviceToken",deviceUniqueIdentifier);
		

		
		//the webservice is called
		ToolObject.StartActivityIndicator();
		StartCoroutine(NetworkHelper.PostJSONDataToURL(TORMENEX_Football_Interface.URL_Login_In(),
		                                               TORMENEX_Football_Interface.Login(platform_id,//the UI data is sent to the webservice
														user_id,user_name,imgUrl,deviceHash),
		                                               FormatModelObject.ObjectType.UserInfo,
		                                               userInfo,null,this)//we send the object UserInfo that will be received from the server
		               );
	}
	
	public void DidFailWithError(string error)//from the callback
	{
		Debug.Log("error code: "+error);
		
		ToolObject.StopActivityIndicator();
	}
	
	/// <summary>
	/// The renewed token replaces the one used by later requests only here, so a failed login keeps
	/// the old token.
	/// </summary>
	public void LoadingDidFinished()//from the callback
	{
		ToolObject.StopActivityIndicator();
		
		// userInfo is reused across logins, so each response overwrites the previous one in the
		// same object.
		UserInfoObject obj = userInfo as UserInfoObject;
		CurrentUserObject.instance.userInfoObj = obj;
		Debug.Log ("login call back, total score: "+obj.total_points);
		TORMENEX_Football_Interface.current_token = obj.current_token;
	}

}
