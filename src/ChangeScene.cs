/*
 * A click loads the scene named in SceneName in place of the current one.
 */
using System;
using UnityEngine;

[Serializable]
public class ChangeScene : MonoBehaviour
{
	public string SceneName;

	public virtual void OnClick()
	{
		Application.LoadLevel(SceneName);
	}
}
