using UnityEngine;
using Vuforia;

/// <summary>
/// MonoBehaviour implementation for KeepAliveAbstractBehaviour.
/// Please see KeepAliveAbstractBehaviour.cs to see what this class does.
/// </summary>
[RequireComponent(typeof(QCARBehaviour))]
public class KeepAliveBehaviour : KeepAliveAbstractBehaviour
{
}
