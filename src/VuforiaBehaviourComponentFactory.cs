/*
 * Implements IBehaviourComponentFactory by adding the concrete behaviour class for each requested
 * abstract behaviour to the given GameObject. It returns the new component typed as its abstract
 * base. Every method follows this one pattern, so adding a behaviour type means adding one
 * matching method.
 */
using UnityEngine;

/// <summary>
/// implementation of the Behaviour Component Factory for Vuforia
/// </summary>
public class VuforiaBehaviourComponentFactory : IBehaviourComponentFactory
{
    #region IBehaviourComponentFactory implementation
    public MaskOutAbstractBehaviour AddMaskOutBehaviour(GameObject gameObject)
    {
        // MaskOutBehaviour's Start replaces every renderer material with maskMaterial when QCAR is
        // enabled.
        return gameObject.AddComponent<MaskOutBehaviour>() as MaskOutAbstractBehaviour;
    }

    public VirtualButtonAbstractBehaviour AddVirtualButtonBehaviour(GameObject gameObject)
    {
        return gameObject.AddComponent<VirtualButtonBehaviour>() as VirtualButtonAbstractBehaviour;
    }
    
    public TurnOffAbstractBehaviour AddTurnOffBehaviour(GameObject gameObject)
    {
        // TurnOffBehaviour's Awake destroys the object's MeshRenderer and MeshFilter when QCAR is
        // enabled.
        return gameObject.AddComponent<TurnOffBehaviour>() as TurnOffAbstractBehaviour;
    }

    public ImageTargetAbstractBehaviour AddImageTargetBehaviour(GameObject gameObject)
    {
        return gameObject.AddComponent<ImageTargetBehaviour>() as ImageTargetAbstractBehaviour;
    }

    public MarkerAbstractBehaviour AddMarkerBehaviour(GameObject gameObject)
    {
        return gameObject.AddComponent<MarkerBehaviour>() as MarkerAbstractBehaviour;
    }
    
    public MultiTargetAbstractBehaviour AddMultiTargetBehaviour(GameObject gameObject)
    {
        return gameObject.AddComponent<MultiTargetBehaviour>() as MultiTargetAbstractBehaviour;
    }
    
    public CylinderTargetAbstractBehaviour AddCylinderTargetBehaviour(GameObject gameObject)
    {
        return gameObject.AddComponent<CylinderTargetBehaviour>() as CylinderTargetAbstractBehaviour;
    }

    public WordAbstractBehaviour AddWordBehaviour(GameObject gameObject)
    {
        // WordBehaviour adds nothing to WordAbstractBehaviour.
        return gameObject.AddComponent<WordBehaviour>() as WordAbstractBehaviour;
    }
    #endregion // IBehaviourComponentFactory implementation
}
