/*
 * Fetches a hint-message file from the streaming assets path into the shared message dictionary on
 * Start, unless it is already loaded; only a finished load sets the flag, so after a failure a
 * later Start tries again.
 */
using UnityEngine;
using DataModels;
using NetWork;

public class LoadData : MonoBehaviour,IBack {
	string file_name = "message.json";
		
	void Start () {
		if (!HintMessageObject.instance.DataLoaded) {
			string url = ToolObject.StreamAssetPath(file_name);
			LoadMessage(url);
		}
	}
	
	void LoadMessage(string url) {
		if (string.IsNullOrEmpty(url) || null==HintMessageObject.instance) {
			return;
		}
		
		StartCoroutine(NetworkHelper.GetDataFromURL(url, FormatModelObject.ObjectType.Hint, HintMessageObject.instance.Dictionary_Message, null, this));
	}
	
	public void DidFailWithError (string error)
	{
	}

	public void LoadingProgress (WWW www)
	{
	}

	public void LoadingDidFinished ()
	{
		HintMessageObject.instance.DataLoaded = true;
	}

}
