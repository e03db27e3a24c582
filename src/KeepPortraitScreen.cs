/*
 * Each frame, shows Label_PortraitScreen unless this object's up axis, flattened onto the
 * horizontal plane, nearly matches QC's forward direction.
 */
using System;
using UnityEngine;

[Serializable]
public class KeepPortraitScreen : MonoBehaviour
{
	public Transform QC;

	public GameObject Label_PortraitScreen;

	public virtual void Update()
	{
		Vector3 phoneHorizonDirection = transform.rotation * Vector3.up;
		phoneHorizonDirection.y = 0;
		phoneHorizonDirection = Vector3.Normalize(phoneHorizonDirection);
		
		Vector3 qcFacingDirection = QC.rotation * Vector3.forward;
		
		// If the up axis is vertical, the flattened vector normalizes to zero, the dot is 0 and
		// the label shows.
		if (Vector3.Dot(phoneHorizonDirection, qcFacingDirection) <= 0.95F)
			Label_PortraitScreen.SetActive(true);
		else
			Label_PortraitScreen.SetActive(false);
			
	}
}
