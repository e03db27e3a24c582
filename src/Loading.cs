/*
 * Shows a timed progress bar while a scene loads additively with activation held off. DrawLoading
 * and loadScene run side by side. DrawLoading adds 1% every animTime_renew seconds, whatever the
 * real load progress is, so the bar takes at least six seconds. At 100% it lets the scene activate
 * and destroys the loader's parent object.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class Loading : MonoBehaviour
{
	public UISprite Foreground;

	public UILabel Label_Progress;

	public Transform Cursor;

	internal Vector3 init_position_cursor = Vector3.zero;

	public UILabel HintMessage;

	internal bool bool_readTextonce;

	internal string scene_name;

	internal AsyncOperation async;

	internal float progress_length = 300F;

	internal float animTime_renew = 0.06F;

	public virtual void Awake()
	{
		Application.backgroundLoadingPriority = ThreadPriority.High;
		scene_name = "PageViews";
		// A load_once value of 1 switches the target scene from PageViews to Homepage.
		if (PlayerPrefs.GetInt("load_once") == 1)
			scene_name = "Homepage";
		if (null != Cursor)
			init_position_cursor = Cursor.localPosition;
	}

	public virtual void Start()
	{
		StartCoroutine_Auto(DrawLoading());
		StartCoroutine(loadScene());
	}

	public virtual void Update()
	{
	}

	private IEnumerator DrawLoading()
	{
		float progress = 0;
		HintMessage.text = string.Empty;
		while (progress < 100)
		{
			yield return new WaitForSeconds(animTime_renew);
			progress += 1;
			// Asks on each tick until a non-empty load hint arrives, then stops asking.
			if (!bool_readTextonce && HintMessage)
			{
				string tmp_str = DataModels.HintMessageObject.instance.RandomMessageWithTag("load");
				
				if (!string.IsNullOrEmpty(tmp_str))
				{
					HintMessage.text = tmp_str;
					bool_readTextonce = true;
				}
			}
				
			DrawLoadingAnimation(progress / 100F);
		}
		
		async.allowSceneActivation = true;
		DestroyImmediate(transform.parent.gameObject);
	}

	private void DrawLoadingAnimation(float progress)
	{
		if (null == Foreground) return;
		
		if (null != Foreground)
			Foreground.fillAmount = progress;
			
		if (null != Label_Progress)
			Label_Progress.text = "Loading   " + (int)(progress * 100) + " %";
			
		// At progress 0.5 the cursor sits 150 units right of its starting position.
		if (null != Cursor)
			Cursor.localPosition = init_position_cursor + new Vector3(progress * progress_length, 0, 0);
	}

	private IEnumerator loadScene()
	{
		async = Application.LoadLevelAdditiveAsync(scene_name);
		async.allowSceneActivation = false;
		yield return async;
	}
}
