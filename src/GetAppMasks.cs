/*
 * Fetches the app's feature masks on start and stores them on the current user once the network
 * helper reports success through the IBack callbacks; on failure it only logs and stops the
 * activity indicator.
 */
using UnityEngine;

using DataModels;
using NetWork;

using Interface;

public class GetAppMasks : MonoBehaviour, IBack
{

	
	/// <summary>
	/// The network helper fills this object, and LoadingDidFinished casts it back.
	/// </summary>
	private object 	masks = new MaskObject();
	
	void Start()
	{
		DoGetMasks();
		YumSendCount.YumSendMesg("打开应用-"+SystemInfo.deviceUniqueIdentifier);
	}
	
	private void DoGetMasks()
	{
		StartCoroutine(NetworkHelper.GetDataFromURL(TORMENEX_Football_Interface.URL_GetMasks(), FormatModelObject.ObjectType.AppMasks, masks, null,this));
	}
	
	public void DidFailWithError(string error)
	{
		Debug.Log("error code: "+error);
		
		ToolObject.StopActivityIndicator();
	}
	
	public void LoadingDidFinished()
	{
		ToolObject.StopActivityIndicator();
		
		MaskObject obj = masks as MaskObject;
		Debug.Log("enable prize ? : "+ obj.enable_prize +" burger mask: "+ obj.disable_burger +" luck draw mask: "+ obj.disable_lucky_draw+" share writing mask: "+ obj.disable_share_copywriting);
		CurrentUserObject.instance.maskObj = obj;
	}

}// end of class
