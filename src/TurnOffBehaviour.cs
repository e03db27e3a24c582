using UnityEngine;
using Vuforia;

/// <summary>
/// MonoBehaviour implementation for TurnOffAbstractBehaviour.
/// </summary>
public class TurnOffBehaviour : TurnOffAbstractBehaviour
{
    #region MONOBEHAVIOUR_METHODS
    void Awake()
    {
        // Removes the mesh renderer and filter only while tracking runs. With tracking disabled,
        // the target's mesh stays and is drawn.
        if (QCARRuntimeUtilities.IsQCAREnabled())
        {
            // bit of a hack. Don't want to access the internal variable directly
            // since the behaviour abstract class does lots of setup and cleanup
            // in the property.
            MeshRenderer meshRenderer = GetComponent<MeshRenderer>();
            Destroy(meshRenderer);
            MeshFilter meshFilter = GetComponent<MeshFilter>();
            Destroy(meshFilter);
        }
    }
    #endregion // MONOBEHAVIOUR_METHODS
}
