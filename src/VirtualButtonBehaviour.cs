using UnityEngine;
using Vuforia;

/// <summary>
/// MonoBehaviour implementation for VirtualButtonAbstractBehaviour.
/// </summary>
public class VirtualButtonBehaviour : VirtualButtonAbstractBehaviour
{
}
