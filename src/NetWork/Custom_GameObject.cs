/*
 * Pairs a tag with the GameObject and AssetBundle that a bundle download fills in.
 */
using UnityEngine;


namespace NetWork
{
public class Custom_GameObject 
{
	//Tag Info
	public string tag;
	public GameObject gameObject;

	public AssetBundle assetBundle;

	public Custom_GameObject(string tag = "")
	{
		this.tag = tag;
	}


	 

	
	
}
}
