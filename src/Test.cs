/*
 * Get asks Share_Tool for user info, and OnShareComplete logs the error text along with the user
 * name and image URL read from PlayerPrefs.
 */
using UnityEngine;
using cn.sharesdk.unity3d;

public class Test : MonoBehaviour {


	public ShareTool Share_Tool = null;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void Get(GameObject obj)
	{
		Debug.Log("get clicked");
		
		// Does nothing when no Share_Tool is assigned.
		if(Share_Tool)
		{

			Share_Tool.GetUserInfo(PlatformType.SinaWeibo);
              
		}
	}
	
	
	
	public void OnShareComplete(string error)
	{
		Debug.Log("OnShareComplete");
		Debug.Log("share error: " + error);
		Debug.Log("user info: " + PlayerPrefs.GetString("user_name") + " image url : " + PlayerPrefs.GetString("image_url"));
	}

}
