// Stand-in for the AR tracker (Vuforia): the types that VuforiaBehaviourComponentFactory and BGRenderingBehaviour
// use without `using Vuforia;`, so they live in the global namespace.
using UnityEngine;
using Vuforia;

public interface IBehaviourComponentFactory
{
	MaskOutAbstractBehaviour AddMaskOutBehaviour(GameObject gameObject);
	VirtualButtonAbstractBehaviour AddVirtualButtonBehaviour(GameObject gameObject);
	TurnOffAbstractBehaviour AddTurnOffBehaviour(GameObject gameObject);
	ImageTargetAbstractBehaviour AddImageTargetBehaviour(GameObject gameObject);
	MarkerAbstractBehaviour AddMarkerBehaviour(GameObject gameObject);
	MultiTargetAbstractBehaviour AddMultiTargetBehaviour(GameObject gameObject);
	CylinderTargetAbstractBehaviour AddCylinderTargetBehaviour(GameObject gameObject);
	WordAbstractBehaviour AddWordBehaviour(GameObject gameObject);
}

public abstract class MaskOutAbstractBehaviour : MonoBehaviour
{
	// put on every material slot of the target's renderer while the tracker runs
	public Material maskMaterial;
}

public abstract class TurnOffAbstractBehaviour : MonoBehaviour { }
public abstract class VirtualButtonAbstractBehaviour : MonoBehaviour { }
public abstract class BGRenderingAbstractBehaviour : MonoBehaviour { }

// the trackables
public abstract class ImageTargetAbstractBehaviour : TrackableBehaviour { }
public abstract class CylinderTargetAbstractBehaviour : TrackableBehaviour { }
public abstract class MultiTargetAbstractBehaviour : TrackableBehaviour { }
public abstract class MarkerAbstractBehaviour : TrackableBehaviour { }
public abstract class WordAbstractBehaviour : TrackableBehaviour { }
