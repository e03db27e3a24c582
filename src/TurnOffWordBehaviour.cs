using UnityEngine;
using Vuforia;

public class TurnOffWordBehaviour : MonoBehaviour
{
    #region MONOBEHAVIOUR_METHODS
    void Awake()
    {
        // Since word are dynamically set at runtime, we don't want the word
        // quad to show up randomly in a scene until a word is set at runtime
        if (QCARRuntimeUtilities.IsQCAREnabled())
        {
            MeshRenderer meshRenderer = GetComponent<MeshRenderer>();
            Destroy(meshRenderer);
            // FindChild searches direct children only, and a missing Text child is skipped.
            Transform child = transform.FindChild("Text");
            if (child != null)
            {
                Destroy(child.gameObject);
            }
        }
    }
    #endregion //MONOBEHAVIOUR_METHODS
}
