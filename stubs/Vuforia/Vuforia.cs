// Stand-in for the AR tracker (Vuforia): the tracker's own types that the scripts reach through `using Vuforia;`,
// and trackables that tell their handlers when the host finds or loses the card (SetTracked).
using System.Collections.Generic;
using UnityEngine;

namespace Vuforia
{
	public class AndroidUnityPlayer
	{
	}

	public abstract class QCARAbstractBehaviour : MonoBehaviour
	{
		// set by QCARBehaviour's constructor
		protected AndroidUnityPlayer mAndroidUnityPlayer;
	}

	public static class QCARRuntimeUtilities
	{
		// the tracker runs on a phone, which is what this build stands in for
		public static bool IsQCAREnabled()
		{
			return Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer;
		}
	}

	public static class BehaviourComponentFactory
	{
		// adds the concrete behaviours; registered by ComponentFactoryStarterBehaviour
		public static IBehaviourComponentFactory Instance { get; set; }
	}

	public interface ITrackableEventHandler
	{
		void OnTrackableStateChanged(TrackableBehaviour.Status previousStatus, TrackableBehaviour.Status newStatus);
	}

	public abstract class TrackableBehaviour : MonoBehaviour
	{
		public enum Status { NOT_FOUND, TRACKED }

		readonly List<ITrackableEventHandler> handlers = new List<ITrackableEventHandler>();
		Status status = Status.NOT_FOUND;

		public void RegisterTrackableEventHandler(ITrackableEventHandler handler)
		{
			handlers.Add(handler);
		}

		// host: the tracker finds (true) or loses (false) this target
		public void SetTracked(bool found)
		{
			Status previous = status;
			status = found ? Status.TRACKED : Status.NOT_FOUND;
			foreach (ITrackableEventHandler handler in handlers.ToArray())
				handler.OnTrackableStateChanged(previous, status);
		}
	}

	public abstract class WebCamAbstractBehaviour : MonoBehaviour { }
	public abstract class TextRecoAbstractBehaviour : MonoBehaviour { }
	public abstract class KeepAliveAbstractBehaviour : MonoBehaviour { }
	public abstract class SetBGCameraLayerAbstractBehaviour : MonoBehaviour { }
	public abstract class UserDefinedTargetBuildingAbstractBehaviour : MonoBehaviour { }
}
