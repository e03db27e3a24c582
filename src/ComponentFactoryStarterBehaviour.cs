/*
 * Awake registers a new VuforiaBehaviourComponentFactory as the shared
 * BehaviourComponentFactory.Instance.
 */
using UnityEngine;
using Vuforia;

public class ComponentFactoryStarterBehaviour : MonoBehaviour
{
    #region UNITY_MONOBEHAVIOUR_METHODS
    void Awake()
    {
        BehaviourComponentFactory.Instance = new VuforiaBehaviourComponentFactory();
    }
    #endregion // UNITY_MONOBEHAVIOUR_METHODS
}
