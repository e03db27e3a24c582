using UnityEngine;
using Vuforia;

/// <summary>
/// Sits on a target beside its TrackableBehaviour and tells DelegateObject (the object of
/// GameController) by message when the target is found or lost.
/// </summary>
public class TrackableEventHandler : MonoBehaviour, ITrackableEventHandler
{
    public GameObject DelegateObject;

    #region MONOBEHAVIOUR_METHODS
    void Start()
    {
        TrackableBehaviour trackableBehaviour = GetComponent<TrackableBehaviour>();
        if (trackableBehaviour)
        {
            trackableBehaviour.RegisterTrackableEventHandler(this);
        }
    }
    #endregion // MONOBEHAVIOUR_METHODS

    #region ITrackableEventHandler implementation
    public void OnTrackableStateChanged(TrackableBehaviour.Status previousStatus, TrackableBehaviour.Status newStatus)
    {
        if (null == DelegateObject)
        {
            return;
        }

        if (newStatus == TrackableBehaviour.Status.TRACKED)
        {
            DelegateObject.SendMessage("OnTrackingFound", SendMessageOptions.DontRequireReceiver);
        }
        else
        {
            DelegateObject.SendMessage("OnTrackingLost", SendMessageOptions.DontRequireReceiver);
        }
    }
    #endregion // ITrackableEventHandler implementation
}
