using UnityEngine;
using Vuforia;

/// <summary>
/// MonoBehaviour implementation for MaskOutAbstractBehaviour.
/// </summary>
public class MaskOutBehaviour : MaskOutAbstractBehaviour
{
    #region MONOBEHAVIOUR_METHODS
    void Start()
    {
        // Materials are swapped only while tracking is enabled; otherwise the object keeps its own
        // look.
        if (QCARRuntimeUtilities.IsQCAREnabled())
        {
            // set the mask material depending on how many materials target object has
            int materialCount = GetComponent<Renderer>().materials.Length;
            // One slot takes the mask directly. Otherwise every slot gets it, e.g. three materials
            // become three copies of maskMaterial.
            if (materialCount == 1)
            {
                GetComponent<Renderer>().sharedMaterial = maskMaterial;
            }
            else
            {
                Material[] materials = new Material[materialCount];
                for (int i = 0; i < materialCount; ++i)
                {
                    materials[i] = maskMaterial;
                }
                GetComponent<Renderer>().sharedMaterials = materials;
            }
        }
    }
    #endregion // MONOBEHAVIOUR_METHODS

}
