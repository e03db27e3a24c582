// Stand-in for the Unity engine (UnityEngine): the built-in components the scripts use (physics body,
// collider, particles, animation, animator, renderers, materials, camera).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	// Moved once per frame by Host.Frame: forces, gravity, drag, and the ground at y = 0.
	public sealed class Rigidbody : Component
	{
		public bool isKinematic;
		public float drag;
		public Vector3 velocity;
		Vector3 force;

		public void AddForce(Vector3 f) => force += f;

		internal void Step(float dt)
		{
			Vector3 f = force;
			force = Vector3.zero;
			if (isKinematic) return;
			// Unity divides an added force by Rigidbody.mass, but this stub has no mass, so a
			// force changes velocity as if the mass were 1.
			velocity += f * dt;   // a mass of 1
			// In this stub gravity is always a fixed -9.81 on y for every body that is not
			// kinematic. Unity uses Physics.gravity instead and skips it when useGravity is off.
			velocity.y += -9.81f * dt;
			velocity *= Math.Max(0f, 1f - drag * dt);
			Vector3 p = transform.position + velocity * dt;
			// In this stub every body stops at y = 0 and loses its downward speed. Unity has no
			// built-in ground and stops bodies only against colliders.
			if (p.y <= 0f)
			{
				p.y = 0f;
				if (velocity.y < 0f) velocity.y = 0f;
			}
			transform.position = p;
		}
	}

	/// <summary>
	/// This stub never tests colliders against each other, so nothing collides. In Unity, colliders
	/// take part in physics contacts.
	/// </summary>
	public class Collider : Component
	{
	}

	/// <summary>
	/// This stub only holds the settings and never makes or draws particles, unlike the engine's
	/// emitter.
	/// </summary>
	public class ParticleEmitter : Component
	{
		public bool emit = true;
		public float minEmission, maxEmission, minSize, maxSize;
		public Vector3 rndVelocity;
	}

	public enum WrapMode { Default = 0, Once = 1, Loop = 2 }

	public sealed class AnimationClip : Object
	{
		public float length;
		// The host makes a clip with its name and length in seconds.
		public AnimationClip(string name, float length) { this.name = name; this.length = length; }
	}

	public sealed class AnimationState
	{
		internal Animation owner;
		public AnimationClip clip { get; internal set; }
		internal bool playing;
		public string name { get; internal set; }
		public float speed = 1f;
		public float time;
		public float length => clip.length;
		public float normalizedTime
		{
			get => length > 0 ? time / length : 0f;
			set => time = value * length;
		}
		internal bool Loops => owner.wrapMode == WrapMode.Loop;
	}

	// Clips are added by the host: AddClip(new AnimationClip(name, length), name), and `clip` is the default one.
	public sealed class Animation : Behaviour
	{
		readonly List<AnimationState> states = new List<AnimationState>();
		public AnimationClip clip;
		public bool playAutomatically = true;
		public WrapMode wrapMode = WrapMode.Default;
		internal bool wasActive;

		public void AddClip(AnimationClip clip, string newName)
		{
			states.RemoveAll(s => s.name == newName);
			states.Add(new AnimationState { owner = this, clip = clip, name = newName });
		}

		public AnimationState this[string name]
		{
			get
			{
				AnimationState s = states.Find(x => x.name == name);
				if (s == null && clip != null && clip.name == name) { AddClip(clip, name); s = states.Find(x => x.name == name); }
				return s;
			}
		}

		public bool isPlaying => states.Exists(s => s.playing);
		public bool IsPlaying(string name) => states.Exists(s => s.playing && s.name == name);
		public bool Play() => clip != null && Play(clip.name);
		public bool Play(string name)
		{
			AnimationState s = this[name];
			if (s == null) return false;
			foreach (AnimationState other in states) if (other != s) { other.playing = false; other.time = 0; }
			s.playing = true;
			return true;
		}
		public void Stop()
		{
			foreach (AnimationState s in states) { s.playing = false; s.time = 0; }
		}

		// Playing states advance by deltaTime * speed; a state that isn't looping stops at its end.
		internal void Advance(float dt)
		{
			foreach (AnimationState s in states)
			{
				if (!s.playing) continue;
				s.time += dt * s.speed;
				if (s.Loops) { if (s.length > 0) s.time = Mathf.Repeat(s.time, s.length); }
				else if (s.time >= s.length || s.time < 0) { s.playing = false; s.time = 0; }
			}
		}

		internal void Activated(bool active)
		{
			if (active && !wasActive && playAutomatically) Play();
			wasActive = active;
		}

		internal override void OnCloned()
		{
			var old = states.ToArray();
			states.Clear();
			foreach (AnimationState s in old)
				states.Add(new AnimationState { owner = this, clip = s.clip, name = s.name, speed = s.speed, time = s.time, playing = s.playing });
			wasActive = false;
		}
	}

	public enum AvatarIKGoal { LeftFoot, RightFoot, LeftHand, RightHand }

	// Keeps its parameters; inverse kinematics calls do nothing here.
	public sealed class Animator : Behaviour
	{
		readonly Dictionary<string, float> floats = new Dictionary<string, float>();
		readonly Dictionary<string, int> ints = new Dictionary<string, int>();
		public void SetFloat(string name, float value) => floats[name] = value;
		public float GetFloat(string name) => floats.TryGetValue(name, out float v) ? v : 0f;
		public void SetInteger(string name, int value) => ints[name] = value;
		public int GetInteger(string name) => ints.TryGetValue(name, out int v) ? v : 0;
		public void SetIKPositionWeight(AvatarIKGoal goal, float value) { }
		public void SetIKRotationWeight(AvatarIKGoal goal, float value) { }
		public void SetLookAtWeight(float weight) { }
		public void SetLookAtWeight(float weight, float bodyWeight, float headWeight, float eyesWeight, float clampWeight) { }
		public void SetLookAtPosition(Vector3 position) { }
	}

	public class Material : Object
	{
		readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
		public Texture mainTexture;
		public int renderQueue = -1;
		public Material() { }
		public Material(Material source)
		{
			name = source.name;
			mainTexture = source.mainTexture;
			renderQueue = source.renderQueue;
			foreach (var kv in source.offsets) offsets[kv.Key] = kv.Value;
		}
		public void SetTextureOffset(string propertyName, Vector2 offset) => offsets[propertyName] = offset;
		public Vector2 GetTextureOffset(string propertyName) => offsets.TryGetValue(propertyName, out Vector2 v) ? v : Vector2.zero;
	}

	// `material`/`materials` give this renderer its own copies on first use (like the engine), then
	// the same objects each time; the shared ones are what the object was made with.
	public class Renderer : Component
	{
		Material[] shared = new Material[0];
		bool own;
		public Material sharedMaterial
		{
			get => shared.Length > 0 ? shared[0] : null;
			set
			{
				shared = shared.Length == 0 ? new Material[1] : (Material[])shared.Clone();
				shared[0] = value;
				own = false;
			}
		}
		public Material[] sharedMaterials
		{
			get => (Material[])shared.Clone();
			set { shared = (Material[])value.Clone(); own = false; }
		}
		public Material material
		{
			get => materials.Length > 0 ? shared[0] : null;
			set => sharedMaterial = value;
		}
		public Material[] materials
		{
			get
			{
				if (!own)
				{
					for (int i = 0; i < shared.Length; i++)
						if (shared[i] != null) shared[i] = new Material(shared[i]) { name = shared[i].name + " (Instance)" };
					own = true;
				}
				return (Material[])shared.Clone();
			}
			set => sharedMaterials = value;
		}
		internal override void OnCloned() => own = false;
	}

	public class MeshRenderer : Renderer { }
	public class MeshFilter : Component { }
	public class Camera : Behaviour { }
}
