/*
 * Runs a horizontally paged view. Start lays out the Views one screen width apart, and PageScroll
 * animates the shared Pages parent by one width with iTween. When the tween completes, SetIndex
 * recolours the page indicator sprites. Left moves to the next page and Right to the previous one,
 * and the page number view is hidden on reaching the last page. OnClick_GameStart saves a
 * load_once flag and loads the Homepage scene.
 */
using UnityEngine;
using System.Collections;


using DataModels;

public class UIPageViewController : MonoBehaviour {
	public GameObject Pages = null;

	public GameObject[] Views = null;

	public GameObject PageNumberView = null;
	public UISprite[] PageNumbers = null;


	private float page_offset = 0.0f;


	/// <summary>
	/// Current page, kept between 0 and Views.Length - 1 by the guards in PageScroll.
	/// </summary>
	private int  index = 0;

	float animation_time = 0.3f;

	// Use this for initialization
	void Start () {

		// Example: with a screen 640 wide, view 2 sits at x = 1280.
		page_offset = Screen.width;

		if(null == Views || Views.Length <= 0)
			return;

		for (int i=0; i<Views.Length; ++i)
		{
			GameObject go = Views[i];
			go.transform.localPosition = new Vector3( i * page_offset,0,0);
		}


	}

	

	public void OnClick_GameStart(GameObject obj)
	{
		PlayerPrefs.SetInt("load_once",1);
		ToolObject.LoadScene("Homepage");
	}

	public void PageScroll(PageScrolling direction)
	{
		// can't go right anymore.
		if(0 == index && direction == PageScrolling.Right)
			return;
		// nor left past the last page.
		if(Views.Length - 1 <= index && direction == PageScrolling.Left)
			return;
       

		// The index changes before the tween starts, so SetIndex already sees the new page when
		// the tween completes.
		if(direction == PageScrolling.Left)
			++index;
		else
			--index;

		
		if(index >= Views.Length - 1 &&  direction == PageScrolling.Left && null != PageNumberView)
		{
			PageNumberView.SetActive(false);
		}


		ViewAnimation (direction);
	}


	private void ViewAnimation(PageScrolling direction)
	{
		if(null == Pages)
			return;

		float curPos = Pages.transform.localPosition.x;
		// Right shifts Pages one width to the right, which brings the previous view into place;
		// Left shifts it one width to the left.
		float destination = (direction == PageScrolling.Right)?( curPos + page_offset) : (curPos - page_offset);


		// When the move ends, iTween calls SetIndex on this object.
		Hashtable hash = iTween.Hash("x",destination,
	                             "islocal", true,
	                             "time",	animation_time,	
	                             "oncomplete", "SetIndex",
	                             "oncompletetarget", this.gameObject,
	                             "oncompleteparams", direction,
	                             "easetype", iTween.EaseType.easeOutExpo
	                             );
		
		iTween.MoveTo(Pages, hash);

	}

	private void SetIndex(PageScrolling direction)
	{
		for(int i = 0; i < PageNumbers.Length; ++i){
			UISprite sprite = PageNumbers[i];
			// The current page's sprite gets one colour and every other sprite gets the second
			// colour.
			if(i == index){
				sprite.color = new Color(36.0f/255.0f,193.0f/255.0f,6.0f/255.0f,1.0f);
			}
			else{
				sprite.color = new Color(1.0f,148.0f/255.0f,0.0f/255.0f,1.0f);
			}
		}
	}


}
