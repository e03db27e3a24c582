// Stand-in for the Unity engine (UnityEngine): objects, game objects, components, behaviours and transforms.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		string objName = "";
		internal bool isDestroyed;

		public virtual string name { get => objName; set => objName = value; }

		public static implicit operator bool(Object o) => !ReferenceEquals(o, null) && !o.isDestroyed;
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = !a, bNull = !b;
			if (aNull || bNull) return aNull && bNull;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) => !(a == b);
		public override bool Equals(object o) => o is Object other ? this == other : o == null && !this;
		public override int GetHashCode() => base.GetHashCode();
		public override string ToString() => name + " (" + GetType().Name + ")";

		public static void Destroy(Object obj) => Host.DestroyLater(obj);
		public static void DestroyImmediate(Object obj) => Host.DestroyNow(obj);
		public static Object Instantiate(Object original) => Host.Instantiate(original, null, null);
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Host.Instantiate(original, position, rotation);

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			var found = new List<T>();
			foreach (Object o in FindObjectsOfType(typeof(T))) found.Add((T)o);
			return found.ToArray();
		}

		public static Object[] FindObjectsOfType(Type type)
		{
			var found = new List<Object>();
			foreach (GameObject go in Host.SceneObjects())
			{
				if (!go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) found.Add(go);
				foreach (Component c in go.components)
					if (type.IsInstanceOfType(c) && !c.isDestroyed) found.Add(c);
			}
			return found.ToArray();
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool lifeActive = true;
		internal bool isAsset;
		public Transform transform { get; }
		public int layer;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform();
			transform.attachedTo = this;
			components.Add(transform);
			Host.Register(this);
		}

		public bool activeSelf => lifeActive;
		public bool activeInHierarchy => lifeActive && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		[Obsolete("use activeSelf / activeInHierarchy / SetActive")]
		public bool active { get => activeInHierarchy; set => SetActive(value); }

		public void SetActive(bool value)
		{
			if (lifeActive == value) return;
			lifeActive = value;
			Host.Refresh(this);
		}

		public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
				if (type.IsInstanceOfType(c) && !c.isDestroyed) return c;
			return null;
		}
		public T[] GetComponents<T>()
		{
			var list = new List<T>();
			foreach (Component c in components)
				if (c is T t && !c.isDestroyed) list.Add(t);
			return list.ToArray();
		}

		// Like the engine: only objects that are active in the hierarchy are searched unless asked.
		public T GetComponentInChildren<T>()
		{
			T[] all = GetComponentsInChildren<T>();
			return all.Length > 0 ? all[0] : default;
		}
		public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			var list = new List<T>();
			Collect(this, list, includeInactive);
			return list.ToArray();
		}
		static void Collect<T>(GameObject go, List<T> list, bool includeInactive)
		{
			if (!includeInactive && !go.activeInHierarchy) return;
			foreach (Component c in go.components)
				if (c is T t && !c.isDestroyed) list.Add(t);
			foreach (Transform child in go.transform.children.ToArray())
				Collect(child.gameObject, list, includeInactive);
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component AddComponent(Type type)
		{
			Component c = Host.AttachComponent(this, type);
			Host.Refresh(this);
			return c;
		}

		public void SendMessage(string methodName) => Host.Send(this, methodName, null, false, SendMessageOptions.RequireReceiver);
		public void SendMessage(string methodName, object value) => Host.Send(this, methodName, value, true, SendMessageOptions.RequireReceiver);
		public void SendMessage(string methodName, object value, SendMessageOptions options) => Host.Send(this, methodName, value, true, options);
		public void SendMessage(string methodName, SendMessageOptions options) => Host.Send(this, methodName, null, false, options);
		public void BroadcastMessage(string methodName, object value, SendMessageOptions options) => Host.Send(this, methodName, value, true, options, true);

		public Renderer renderer => GetComponent<Renderer>();
		public Rigidbody rigidbody => GetComponent<Rigidbody>();

		// "Name" finds any active object of that name; "A/B/C" is a path from a root object.
		public static GameObject Find(string name)
		{
			if (name.Contains('/'))
			{
				string[] parts = name.TrimStart('/').Split('/');
				foreach (GameObject root in Host.Roots())
				{
					if (root.name != parts[0] || !root.activeInHierarchy) continue;
					Transform t = root.transform;
					for (int i = 1; i < parts.Length && t != null; i++)
						t = t.children.Find(c => c.name == parts[i] && c.gameObject.activeInHierarchy);
					if (t != null) return t.gameObject;
				}
				return null;
			}
			foreach (GameObject go in Host.SceneObjects())
				if (go.name == name && go.activeInHierarchy) return go;
			return null;
		}
	}

	public class Component : Object
	{
		internal GameObject attachedTo;
		public GameObject gameObject => attachedTo;
		public Transform transform => attachedTo?.transform;
		public override string name { get => attachedTo?.name; set => attachedTo.name = value; }

		public T GetComponent<T>() => attachedTo.GetComponent<T>();
		public Component GetComponent(Type type) => attachedTo.GetComponent(type);
		public T GetComponentInChildren<T>() => attachedTo.GetComponentInChildren<T>();
		public T[] GetComponentsInChildren<T>() => attachedTo.GetComponentsInChildren<T>();
		public T[] GetComponentsInChildren<T>(bool includeInactive) => attachedTo.GetComponentsInChildren<T>(includeInactive);

		public void SendMessage(string methodName) => attachedTo.SendMessage(methodName);
		public void SendMessage(string methodName, object value) => attachedTo.SendMessage(methodName, value);
		public void SendMessage(string methodName, object value, SendMessageOptions options) => attachedTo.SendMessage(methodName, value, options);
		public void SendMessage(string methodName, SendMessageOptions options) => attachedTo.SendMessage(methodName, options);
		public void BroadcastMessage(string methodName, object value, SendMessageOptions options) => attachedTo.BroadcastMessage(methodName, value, options);

		public Renderer renderer => GetComponent<Renderer>();
		public Rigidbody rigidbody => GetComponent<Rigidbody>();
		public Collider collider => GetComponent<Collider>();
		public Animation animation => GetComponent<Animation>();
		public AudioSource audio => GetComponent<AudioSource>();

		// Fixes up what a field-by-field copy (Instantiate) must not share with the original.
		internal virtual void OnCloned() { }
	}

	public class Behaviour : Component
	{
		internal bool lifeEnabled = true;
		public bool enabled
		{
			get => lifeEnabled;
			set
			{
				if (lifeEnabled == value) return;
				lifeEnabled = value;
				if (attachedTo != null) Host.Refresh(attachedTo);
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool lifeAwoken, lifeStarted, lifeOn;

		public Coroutine StartCoroutine(IEnumerator routine) => Host.StartCoroutine(this, routine, null);
		public Coroutine StartCoroutine_Auto(IEnumerator routine) => Host.StartCoroutine(this, routine, null);
		// By name: the method may be private; StopCoroutine(name) stops what was started this way.
		public Coroutine StartCoroutine(string methodName)
		{
			var m = Host.FindMethod(GetType(), methodName, false);
			if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
			return Host.Call(this, m, null, false) is IEnumerator e ? Host.StartCoroutine(this, e, methodName) : null;
		}
		public void StopCoroutine(string methodName) => Host.StopCoroutines(this, methodName);

		public static void print(object message) => Debug.Log(message);
	}

	public class Transform : Component
	{
		internal readonly List<Transform> children = new List<Transform>();
		Transform parentT;
		public Vector3 localPosition { get; set; } = Vector3.zero;
		public Quaternion localRotation { get; set; } = Quaternion.identity;
		public Vector3 localScale { get; set; } = Vector3.one;

		internal Transform() { }

		// Like the engine, re-parenting keeps the world position, rotation and scale.
		public Transform parent
		{
			get => parentT;
			set
			{
				if (value == parentT) return;
				Vector3 pos = position, scale = lossyScale;
				Quaternion rot = rotation;
				SetParentKeepLocal(value);
				position = pos;
				rotation = rot;
				Vector3 ps = parentT == null ? Vector3.one : parentT.lossyScale;
				localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
				Host.Refresh(gameObject);
			}
		}

		internal void SetParentKeepLocal(Transform value)
		{
			parentT?.children.Remove(this);
			parentT = value;
			value?.children.Add(this);
		}

		static float Div(float a, float b) => b == 0 ? 0 : a / b;

		public Transform root => parentT == null ? this : parentT.root;
		public int childCount => children.Count;
		public Transform GetChild(int index) => children[index];

		// A direct child's name, or a path "A/B" below this transform.
		public Transform Find(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/'))
			{
				t = t.children.Find(c => c.name == part);
				if (t == null) return null;
			}
			return t;
		}
		public Transform FindChild(string name) => Find(name);

		public Vector3 position
		{
			get => parentT == null ? localPosition : parentT.TransformPoint(localPosition);
			set => localPosition = parentT == null ? value : parentT.InverseTransformPoint(value);
		}
		public Quaternion rotation
		{
			get => parentT == null ? localRotation : parentT.rotation * localRotation;
			set => localRotation = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value;
		}
		public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
		public Vector3 localEulerAngles { get => localRotation.eulerAngles; set => localRotation = Quaternion.Euler(value); }
		/// <summary>
		/// This is internal here, while Unity's Transform.lossyScale is public, so scripts built
		/// against this stub cannot read it.
		/// </summary>
		internal Vector3 lossyScale => parentT == null ? localScale : Vector3.Scale(parentT.lossyScale, localScale);

		internal Vector3 TransformPoint(Vector3 p)
		{
			Vector3 q = localPosition + localRotation * Vector3.Scale(localScale, p);
			return parentT == null ? q : parentT.TransformPoint(q);
		}
		internal Vector3 InverseTransformPoint(Vector3 p)
		{
			if (parentT != null) p = parentT.InverseTransformPoint(p);
			Vector3 q = Quaternion.Inverse(localRotation) * (p - localPosition);
			return new Vector3(Div(q.x, localScale.x), Div(q.y, localScale.y), Div(q.z, localScale.z));
		}

		public void Rotate(float x, float y, float z) => Rotate(new Vector3(x, y, z), Space.Self);
		public void Rotate(Vector3 eulers, Space relativeTo)
		{
			Quaternion q = Quaternion.Euler(eulers);
			if (relativeTo == Space.Self) localRotation = localRotation * q;
			else rotation = q * rotation;
		}
	}

	public enum Space { World, Self }
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		/// <summary>
		/// The type argument is thrown away, so nothing can later find which component is required.
		/// Unity's attribute keeps the type, and AddComponent then also adds the required
		/// component.
		/// </summary>
		public RequireComponent(Type type) { }
	}
}
