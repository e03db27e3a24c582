// Stand-in for the Unity engine (UnityEngine): sound (audio source and clips), textures and the phone camera.
using System;

namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
		public float length { get; }
		// The host makes a clip with its name and length in seconds.
		public AudioClip(string name, float length) { this.name = name; this.length = length; }
	}

	// Logs "[audio] CLIP" whenever a clip starts; it counts as playing for the clip's length.
	public sealed class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public bool playOnAwake = true;
		float vol = 1f;
		double end = double.MinValue;
		internal bool wasActive;

		public float volume { get => vol; set => vol = Math.Clamp(value, 0f, 1f); }
		public bool isPlaying => Host.time < end;

		public void Play()
		{
			if (clip == null) return;
			Console.WriteLine("[audio] " + clip.name);
			end = loop ? double.MaxValue : Host.time + clip.length;
		}
		public void PlayOneShot(AudioClip oneShot, float volumeScale)
		{
			if (oneShot == null) return;
			Console.WriteLine("[audio] " + oneShot.name);
			end = Math.Max(end, Host.time + oneShot.length);
		}
		public void Stop() => end = double.MinValue;
		public void Pause() => end = double.MinValue;

		internal void Activated(bool active)
		{
			if (active && !wasActive && playOnAwake) Play();
			wasActive = active;
		}
		internal override void OnCloned() { end = double.MinValue; wasActive = false; }
	}

	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
	}

	public sealed class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }

		// Only the picture's size is kept, read from a PNG header (the pictures the server sends); else it stays as it is.
		internal void LoadImage(byte[] data)
		{
			if (data == null || data.Length < 24 || data[0] != 0x89 || data[1] != (byte)'P' || data[2] != (byte)'N' || data[3] != (byte)'G')
				return;
			width = BigEndian(data, 16);
			height = BigEndian(data, 20);
		}

		static int BigEndian(byte[] d, int at) => d[at] << 24 | d[at + 1] << 16 | d[at + 2] << 8 | d[at + 3];
	}

	public struct WebCamDevice
	{
		public string name { get; internal set; }
	}

	// One back camera. Its picture is a plain grey of WebCamTexture.HostBrightness, which the host sets.
	public sealed class WebCamTexture : Texture
	{
		public static float HostBrightness = 0.5f;
		public static WebCamDevice[] devices => new[] { new WebCamDevice { name = "Camera 0" } };

		public WebCamTexture(string deviceName, int requestedWidth, int requestedHeight, int requestedFPS)
		{
			width = requestedWidth;
			height = requestedHeight;
		}

		public bool isPlaying { get; private set; }
		public void Play() => isPlaying = true;
		public void Stop() => isPlaying = false;

		public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
		{
			if (blockWidth <= 0 || blockHeight <= 0 || x < 0 || y < 0 || x + blockWidth > width || y + blockHeight > height)
				throw new ArgumentException("Texture rectangle is out of bounds");
			var pixels = new Color[blockWidth * blockHeight];
			float g = HostBrightness;
			for (int i = 0; i < pixels.Length; i++) pixels[i] = new Color(g, g, g, 1f);
			return pixels;
		}
	}
}
