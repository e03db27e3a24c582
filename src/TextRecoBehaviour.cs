using UnityEngine;
using Vuforia;

/// <summary>
/// MonoBehaviour implementation for TextRecoAbstractBehaviour.
/// </summary>
public class TextRecoBehaviour : TextRecoAbstractBehaviour
{
}
