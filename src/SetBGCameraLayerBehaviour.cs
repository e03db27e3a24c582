using UnityEngine;
using Vuforia;

/// <summary>
/// MonoBehaviour implementation for SetBGCameraLayerAbstractBehaviour.
/// Please see SetBGCameraLayerAbstractBehaviour.cs to see what this class does.
/// </summary>
[RequireComponent(typeof(Camera))]
public class SetBGCameraLayerBehaviour : SetBGCameraLayerAbstractBehaviour
{
}
