// Stand-in for the Unity engine (UnityEngine): the engine's own loop (frames, lifecycle calls, messages,
// coroutines, scenes, prefabs, Instantiate/Destroy, physics), driven by the host through Host.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public static class Host
	{
		public static float FrameTime = 0.02f;
		public static bool Quitting;

		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly Dictionary<string, Func<GameObject>> prefabBuilders = new Dictionary<string, Func<GameObject>>();
		static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<Object> toDestroy = new List<Object>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<Action> posted = new List<Action>();
		static readonly List<(string name, bool additive, AsyncOperation op)> loads = new List<(string, bool, AsyncOperation)>();
		static List<GameObject> built;        // objects made while a scene builder runs (no lifecycle calls yet)
		static int assetDepth;                // > 0 while a prefab is built
		internal static double time;
		internal static int frameCount;

		public static void RegisterScene(string name, Action build) => scenes[name] = build;
		public static void RegisterPrefab(string name, Func<GameObject> build) => prefabBuilders[name] = build;
		// The scene is built at once, then its first frame runs (Start, Update, ...), as at launch.
		public static void LoadFirstScene(string name) { Application.LoadLevel(name); Loads(); Frame(); }
		public static void Post(Action action) { lock (posted) posted.Add(action); }
		public static List<GameObject> Roots() => objects.FindAll(o => o.transform.parent == null);
		public static void Wait(float seconds)
		{
			int frames = (int)Math.Round(seconds / FrameTime);
			for (int i = 0; i < frames; i++) Frame();
		}

		// A fresh engine (for tests): every object and coroutine dropped without lifecycle calls, time,
		// input, player preferences and built prefabs cleared; registered scenes and prefabs are kept.
		public static void Reset()
		{
			foreach (GameObject go in objects)
			{
				go.isDestroyed = true;
				foreach (Component c in go.components) c.isDestroyed = true;
			}
			objects.Clear(); toDestroy.Clear(); coroutines.Clear(); loads.Clear(); prefabs.Clear();
			lock (posted) posted.Clear();
			built = null; assetDepth = 0; time = 0; frameCount = 0; Quitting = false;
			Input.Clear(); Input.mousePosition = Vector3.zero;
			PlayerPrefs.DeleteAll();
			WebCamTexture.HostBrightness = 0.5f;
		}

		public static void Pause(bool paused)
		{
			foreach (MonoBehaviour mb in Behaviours())
				if (mb.lifeAwoken && !mb.isDestroyed) Message(mb, "OnApplicationPause", paused, true);
		}

		public static void Frame()
		{
			frameCount++;
			Action[] actions;
			lock (posted) { actions = posted.ToArray(); posted.Clear(); }
			foreach (Action a in actions) Guard(a);

			for (int round = 0; round < 100; round++)
			{
				var fresh = Behaviours().FindAll(mb => mb.lifeOn && !mb.lifeStarted);
				if (fresh.Count == 0) break;
				foreach (MonoBehaviour mb in fresh)
				{
					if (!mb.lifeOn || mb.lifeStarted || mb.isDestroyed) continue;
					mb.lifeStarted = true;
					Message(mb, "Start", null, false);
				}
			}
			// This stub runs FixedUpdate exactly once per frame, and physics steps by FrameTime.
			// Unity runs FixedUpdate zero or more times per frame, at its own fixed timestep.
			Tick("FixedUpdate");
			foreach (GameObject go in objects.ToArray())
				if (go.activeInHierarchy)
					foreach (Rigidbody rb in go.GetComponents<Rigidbody>()) rb.Step(FrameTime);
			Tick("Update");
			foreach (Coroutine co in coroutines.ToArray())
				if (!co.done && frameCount > co.yieldFrame && (co.wait == null || co.wait())) Step(co);
			coroutines.RemoveAll(c => c.done);
			foreach (GameObject go in objects.ToArray())
				if (go.activeInHierarchy)
					foreach (Animation a in go.GetComponents<Animation>()) if (a.enabled) a.Advance(FrameTime);
			Tick("LateUpdate");

			while (toDestroy.Count > 0)
			{
				Object o = toDestroy[0];
				toDestroy.RemoveAt(0);
				DestroyNow(o);
			}
			Loads();
			Input.Clear();
			// In this stub game time always moves by exactly FrameTime per frame, however long the
			// frame took. In Unity the step follows the real length of each frame.
			time += FrameTime;
		}

		static void Tick(string message)
		{
			foreach (MonoBehaviour mb in Behaviours())
				if (mb.lifeOn && mb.lifeStarted && !mb.isDestroyed) Message(mb, message, null, false);
		}

		internal static List<GameObject> SceneObjects() => new List<GameObject>(objects);

		static List<MonoBehaviour> Behaviours()
		{
			var list = new List<MonoBehaviour>();
			foreach (GameObject go in objects.ToArray())
				foreach (Component c in go.components)
					if (c is MonoBehaviour mb) list.Add(mb);
			return list;
		}

		// ---- objects and lifecycle ----

		internal static void Register(GameObject go)
		{
			if (assetDepth > 0) { go.isAsset = true; return; }
			objects.Add(go);
			built?.Add(go);
		}

		static bool Live(GameObject go) => !go.isAsset && built == null && !go.isDestroyed;

		internal static Component AttachComponent(GameObject go, Type type)
		{
			var c = (Component)Activator.CreateInstance(type, true);
			c.attachedTo = go;
			go.components.Add(c);
			return c;
		}

		// Brings every object below go in line with its active state: Awake the first time it is
		// active, OnEnable/OnDisable as behaviours turn on or off; coroutines die when it goes inactive.
		internal static void Refresh(GameObject go)
		{
			if (!Live(go)) return;
			bool active = go.activeInHierarchy;
			foreach (Component c in go.components.ToArray())
			{
				Activated(c, active);
				if (!(c is MonoBehaviour mb) || mb.isDestroyed) continue;
				if (active && go.activeInHierarchy) Wake(mb);
				else if (!active && mb.lifeOn) { mb.lifeOn = false; Message(mb, "OnDisable", null, false); }
				if (!go.activeInHierarchy) Stop(mb);
			}
			foreach (Transform child in go.transform.children.ToArray()) Refresh(child.gameObject);
		}

		// Animations and audio sources start their default clip when they become active (playAutomatically / playOnAwake).
		static void Activated(Component c, bool active)
		{
			if (c is Animation a) a.Activated(active && a.enabled);
			else if (c is AudioSource s) s.Activated(active && s.enabled);
		}

		static void Wake(MonoBehaviour mb)
		{
			if (!mb.lifeAwoken) { mb.lifeAwoken = true; Message(mb, "Awake", null, false); }
			if (mb.isDestroyed || !mb.attachedTo.activeInHierarchy) return;
			if (mb.enabled && !mb.lifeOn) { mb.lifeOn = true; Message(mb, "OnEnable", null, false); }
			else if (!mb.enabled && mb.lifeOn) { mb.lifeOn = false; Message(mb, "OnDisable", null, false); }
		}

		internal static void DestroyLater(Object obj)
		{
			if (obj && !toDestroy.Contains(obj)) toDestroy.Add(obj);
		}

		internal static void DestroyNow(Object obj)
		{
			// In this stub a Transform passed here is silently left alone. Unity refuses to
			// destroy a Transform and logs an error.
			if (!obj) return;
			if (obj is GameObject go)
			{
				// as Unity: every OnDisable of the hierarchy first, then every OnDestroy
				var all = new List<GameObject>();
				Collect(go, all);
				foreach (GameObject g in all)
					foreach (Component c in g.components.ToArray()) Disable(c);
				go.transform.SetParentKeepLocal(null);
				foreach (GameObject g in all)
				{
					foreach (Component c in g.components.ToArray()) EndComponent(c);
					g.isDestroyed = true;
					objects.Remove(g);
				}
			}
			else if (obj is Component comp && !(obj is Transform))
			{
				Disable(comp);
				EndComponent(comp);
				comp.attachedTo.components.Remove(comp);
			}
			else if (!(obj is Transform)) obj.isDestroyed = true;
		}

		static void Collect(GameObject go, List<GameObject> all)
		{
			all.Add(go);
			foreach (Transform child in go.transform.children) Collect(child.gameObject, all);
		}

		static void Disable(Component c)
		{
			if (c is MonoBehaviour mb && !c.attachedTo.isAsset && mb.lifeOn) { mb.lifeOn = false; Message(mb, "OnDisable", null, false); }
		}

		static void EndComponent(Component c)
		{
			if (c is MonoBehaviour mb && !c.attachedTo.isAsset)
			{
				if (mb.lifeAwoken) Message(mb, "OnDestroy", null, false);
				Stop(mb);
			}
			c.isDestroyed = true;
		}

		// ---- scenes and prefabs ----

		internal static bool HasScene(string name) => scenes.ContainsKey(name);

		static void Loads()
		{
			foreach (var load in loads.ToArray())
			{
				if (load.op != null && !load.op.allowSceneActivation) continue;
				loads.Remove(load);
				if (!load.additive)
					foreach (GameObject root in Roots()) DestroyNow(root);
				Build(load.name);
				if (load.op != null) load.op.isDone = true;
			}
		}

		internal static void QueueLoad(string name, bool additive, AsyncOperation op) => loads.Add((name, additive, op));

		static void Build(string name)
		{
			Console.WriteLine("[scene] " + name);
			built = new List<GameObject>();
			try { scenes[name](); }
			finally
			{
				var made = built;
				built = null;
				foreach (GameObject go in made)
				{
					if (go.isDestroyed || !go.activeInHierarchy) continue;
					foreach (Component c in go.components.ToArray())
					{
						Activated(c, go.activeInHierarchy);
						if (c is MonoBehaviour mb && !mb.isDestroyed && go.activeInHierarchy) Wake(mb);
					}
				}
			}
		}

		internal static GameObject LoadPrefab(string name)
		{
			if (prefabs.TryGetValue(name, out GameObject go) && go) return go;
			if (!prefabBuilders.TryGetValue(name, out Func<GameObject> build)) return null;
			assetDepth++;
			try { go = build(); }
			finally { assetDepth--; }
			prefabs[name] = go;
			return go;
		}

		// ---- Instantiate: a deep copy of the hierarchy; references inside it point to the copies ----

		internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
		{
			if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			var pairs = new List<(Component from, Component to)>();
			GameObject copy = CopyTree(source, null, map, pairs);
			copy.name = source.name + "(Clone)";
			foreach (var (from, to) in pairs)
			{
				// This stub copies every instance field of the script's own classes, private and
				// non-serialized ones too. Unity's Instantiate copies only serialized fields and
				// leaves the others at their initial values.
				for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						object v = CopyValue(f.GetValue(from), map, out bool copied);
						if (copied) f.SetValue(to, v);
					}
				if (from is Behaviour b) ((Behaviour)to).lifeEnabled = b.lifeEnabled;
				to.OnCloned();
			}
			if (position.HasValue) copy.transform.position = position.Value;
			if (rotation.HasValue) copy.transform.rotation = rotation.Value;
			if (built == null && assetDepth == 0) Refresh(copy);
			return original is GameObject ? copy : (Object)map[original];
		}

		static GameObject CopyTree(GameObject source, Transform parent, Dictionary<object, object> map, List<(Component, Component)> pairs)
		{
			var copy = new GameObject(source.name) { layer = source.layer, lifeActive = source.lifeActive };
			map[source] = copy;
			map[source.transform] = copy.transform;
			Transform st = source.transform, ct = copy.transform;
			ct.SetParentKeepLocal(parent);
			ct.localPosition = st.localPosition; ct.localRotation = st.localRotation; ct.localScale = st.localScale;
			foreach (Component c in source.components)
			{
				if (c is Transform || c.isDestroyed) continue;
				Component nc = AttachComponent(copy, c.GetType());
				map[c] = nc;
				pairs.Add((c, nc));
			}
			foreach (Transform child in st.children) CopyTree(child.gameObject, ct, map, pairs);
			return copy;
		}

		// Engine objects inside the copied hierarchy are remapped; arrays, lists and [Serializable]
		// plain classes are copied; other references (dictionaries, delegates) keep the new object's own.
		static object CopyValue(object v, Dictionary<object, object> map, out bool copied)
		{
			copied = true;
			if (v == null || v is string || v.GetType().IsValueType) return v;
			if (v is Object o) return map.TryGetValue(o, out object m) ? m : o;
			if (map.TryGetValue(v, out object done)) return done;
			if (v is Array arr)
			{
				var na = Array.CreateInstance(arr.GetType().GetElementType(), arr.Length);
				map[v] = na;
				for (int i = 0; i < arr.Length; i++) na.SetValue(CopyValue(arr.GetValue(i), map, out _), i);
				return na;
			}
			Type t = v.GetType();
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				var list = (IList)Activator.CreateInstance(t);
				map[v] = list;
				foreach (object e in (IList)v) list.Add(CopyValue(e, map, out _));
				return list;
			}
			if (t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != typeof(object).Assembly && !typeof(Delegate).IsAssignableFrom(t))
			{
				object n = RuntimeHelpers.GetUninitializedObject(t);
				map[v] = n;
				for (Type bt = t; bt != null && bt != typeof(object); bt = bt.BaseType)
					foreach (FieldInfo f in bt.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						f.SetValue(n, CopyValue(f.GetValue(v), map, out _));
				return n;
			}
			copied = false;
			return v;
		}

		// ---- messages ----

		static readonly Dictionary<(Type, string), List<MethodInfo>> methodCache = new Dictionary<(Type, string), List<MethodInfo>>();

		// The method the engine would call by name: any access, declared in the class or a base class.
		internal static MethodInfo FindMethod(Type type, string name, bool hasArg, object arg = null)
		{
			if (!methodCache.TryGetValue((type, name), out List<MethodInfo> found))
			{
				found = new List<MethodInfo>();
				for (Type t = type; t != null && t != typeof(MonoBehaviour) && found.Count == 0; t = t.BaseType)
					foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition) found.Add(m);
				methodCache[(type, name)] = found;
			}
			MethodInfo none = found.Find(m => m.GetParameters().Length == 0);
			MethodInfo one = found.Find(m => m.GetParameters().Length == 1 && (arg == null || m.GetParameters()[0].ParameterType.IsInstanceOfType(arg)))
				?? found.Find(m => m.GetParameters().Length == 1);
			return hasArg ? one ?? none : none ?? one;
		}

		internal static object Call(MonoBehaviour mb, MethodInfo m, object arg, bool hasArg)
		{
			ParameterInfo[] ps = m.GetParameters();
			object[] args = null;
			if (ps.Length == 1)
			{
				Type pt = ps[0].ParameterType;
				object a = hasArg ? arg : null;
				if (a == null) a = pt.IsValueType ? Activator.CreateInstance(pt) : null;
				else if (!pt.IsInstanceOfType(a)) a = pt.IsEnum ? Enum.ToObject(pt, a) : Convert.ChangeType(a, pt);
				args = new[] { a };
			}
			try { return m.Invoke(mb, args); }
			catch (TargetInvocationException e) { LogException(e.InnerException); return null; }
		}

		// Calls the named method on one behaviour when it has it; an IEnumerator result runs as a coroutine.
		static bool Message(MonoBehaviour mb, string name, object arg, bool hasArg)
		{
			MethodInfo m = FindMethod(mb.GetType(), name, hasArg, arg);
			if (m == null) return false;
			object result = Call(mb, m, arg, hasArg);
			if (result is IEnumerator e) StartCoroutine(mb, e, null);
			return true;
		}

		// To every behaviour of an active object (and, broadcast, of its active descendants).
		internal static void Send(GameObject go, string name, object arg, bool hasArg, SendMessageOptions options, bool broadcast = false)
		{
			if (!Deliver(go, name, arg, hasArg, broadcast) && options == SendMessageOptions.RequireReceiver)
				Debug.LogError((broadcast ? "BroadcastMessage " : "SendMessage ") + name + " has no receiver!");
		}

		static bool Deliver(GameObject go, string name, object arg, bool hasArg, bool broadcast)
		{
			bool found = false;
			if (!go.activeInHierarchy) return false;
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour mb && !mb.isDestroyed) found |= Message(mb, name, arg, hasArg);
			if (broadcast)
				foreach (Transform child in go.transform.children.ToArray())
					found |= Deliver(child.gameObject, name, arg, hasArg, true);
			return found;
		}

		static void Guard(Action a)
		{
			try { a(); }
			catch (Exception e) { LogException(e); }
		}

		internal static void LogException(Exception e) =>
			Console.WriteLine(e.GetType().Name + ": " + e.Message + Environment.NewLine + e.StackTrace);

		// ---- coroutines ----

		internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine, string name)
		{
			if (routine == null) return null;
			if (!mb.attachedTo.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + mb.name + "' is inactive!");
				return null;
			}
			var co = new Coroutine { owner = mb, name = name };
			co.stack.Push(routine);
			coroutines.Add(co);
			Step(co);
			return co;
		}

		static void Step(Coroutine co)
		{
			while (!co.done)
			{
				if (co.owner.isDestroyed || !co.owner.attachedTo.activeInHierarchy) { co.done = true; return; }
				IEnumerator top = co.stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { LogException(e); co.done = true; return; }
				if (co.done) return;
				if (!more)
				{
					co.stack.Pop();
					if (co.stack.Count == 0) co.done = true;
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator nested) { co.stack.Push(nested); continue; }
				co.yieldFrame = frameCount;
				co.wait = null;
				if (y is WaitForSeconds w) { double until = time + w.seconds; co.wait = () => time + 1e-4 >= until; }
				else if (y is AsyncOperation op) co.wait = () => op.isDone;
				else if (y is Coroutine other) co.wait = () => other.done;
				else if (y is WWW www) co.wait = () => www.isDone;
				return;
			}
		}

		static void Stop(MonoBehaviour mb)
		{
			foreach (Coroutine co in coroutines) if (co.owner == mb) co.done = true;
		}

		internal static void StopCoroutines(MonoBehaviour mb, string name)
		{
			foreach (Coroutine co in coroutines)
				if (co.owner == mb && co.name == name) co.done = true;
		}

	}

	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal string name;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal bool done;
		internal int yieldFrame;
		internal Func<bool> wait;
		internal Coroutine() { }
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
		public bool allowSceneActivation { get; set; } = true;
	}
}
