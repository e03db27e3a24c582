using UnityEngine;
using Vuforia;

/// <summary>
/// MonoBehaviour implementation for ImageTargetAbstractBehaviour.
/// </summary>
public class ImageTargetBehaviour : ImageTargetAbstractBehaviour
{
}
