/*
 * A click logs AppQuit and asks the application to quit.
 */
using System;
using UnityEngine;

[Serializable]
public class QuitGameMsgbox : MonoBehaviour
{
	public virtual void Start()
	{
	}
	
	public virtual void OnClick()
	{
		print("AppQuit");
		Application.Quit();
	}
}
