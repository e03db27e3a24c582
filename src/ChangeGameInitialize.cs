/*
 * On wake, a FromDianQiuGame PlayerPrefs value of 1 plays Take 001 and swaps the scan page for the
 * select page and both football objects.
 */
using System;
using UnityEngine;

[Serializable]
public class ChangeGameInitialize : MonoBehaviour
{
	public GameObject GO_ScanPage;
	
	public GameObject GO_SelectPage;
	
	public GameObject GO_FootballPeople;
	
	public GameObject GO_FootballModel;
	
	public Animation QCAnim;

	public virtual void Awake()
	{
		if (1 == PlayerPrefs.GetInt("FromDianQiuGame")){
			QCAnim.Play("Take 001");
			GO_ScanPage.SetActive(false);
			GO_SelectPage.SetActive(true);
			GO_FootballPeople.SetActive(true);
			GO_FootballModel.SetActive(true);
		}
		// The key is removed whatever its value, so the swap happens only once each time the key
		// is set.
		PlayerPrefs.DeleteKey("FromDianQiuGame");
	}

	public virtual void Update()
	{
	}
}
