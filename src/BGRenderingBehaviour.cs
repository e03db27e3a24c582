/*
 * Concrete background-rendering behaviour that adds nothing to its abstract base.
 */
using UnityEngine;

public class BGRenderingBehaviour : BGRenderingAbstractBehaviour
{
}
