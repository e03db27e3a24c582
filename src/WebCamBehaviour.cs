using UnityEngine;
using Vuforia;

/// <summary>
/// MonoBehaviour implementation for WebCamAbstractBehaviour.
/// </summary>
[RequireComponent(typeof(Camera))]
public class WebCamBehaviour : WebCamAbstractBehaviour
{
}
