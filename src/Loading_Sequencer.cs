/*
 * Starts a low-priority asynchronous load of the scene named by
 * DataModels.LoadingSequencerObject.instance.seneName; the loaded scene replaces the current one.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class Loading_Sequencer : MonoBehaviour
{
	internal AsyncOperation async;

	public virtual void Start()
	{
		Application.backgroundLoadingPriority = ThreadPriority.Low;
		string sceneName = DataModels.LoadingSequencerObject.instance.seneName;
		StartCoroutine(loadScene(sceneName));
	}

	private IEnumerator loadScene(string sceneName)
	{
		async = Application.LoadLevelAsync(sceneName);
		yield return async;
	}
}
