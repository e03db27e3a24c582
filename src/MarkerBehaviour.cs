using UnityEngine;
using Vuforia;

/// <summary>
/// MonoBehaviour implementation for MarkerAbstractBehaviour.
/// </summary>
public class MarkerBehaviour : MarkerAbstractBehaviour
{
}
