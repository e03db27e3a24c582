using UnityEngine;
using Vuforia;

/// <summary>
/// MonoBehaviour implementation for WordAbstractBehaviour.
/// </summary>
public class WordBehaviour : WordAbstractBehaviour
{
}
