using UnityEngine;
using Vuforia;


/// <summary>
/// MonoBehaviour implementation for QCARBehaviour.
/// Please see QCARAbstractBehaviour.cs to see what this class does.
/// </summary>
[RequireComponent(typeof (Camera))]
public class QCARBehaviour : QCARAbstractBehaviour
{
	#region CONSTRUCTOR
	private QCARBehaviour() {
		// Assigned in the constructor, which Unity runs before Awake.
		mAndroidUnityPlayer = new AndroidUnityPlayer ();
	}
	#endregion // CONSTRUCTOR
}
