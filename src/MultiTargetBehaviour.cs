using UnityEngine;
using Vuforia;

/// <summary>
/// MonoBehaviour implementation for MultiTargetAbstractBehaviour.
/// </summary>
public class MultiTargetBehaviour : MultiTargetAbstractBehaviour
{
}
