using UnityEngine;
using Vuforia;

/// <summary>
/// MonoBehaviour implementation for UserDefinedTargetBuildingAbstractBehaviour.
/// Please see UserDefinedTargetBuildingAbstractBehaviour.cs to see what this class does.
/// </summary>
public class UserDefinedTargetBuildingBehaviour : UserDefinedTargetBuildingAbstractBehaviour
{
}
