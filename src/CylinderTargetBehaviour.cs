using UnityEngine;
using Vuforia;

/// <summary>
/// MonoBehaviour implementation for CylinderTargetAbstractBehaviour.
/// </summary>
public class CylinderTargetBehaviour : CylinderTargetAbstractBehaviour
{
}
