// The host example: does the engine's part on a phone. It registers the scene builders and the
// prefabs, opens the first scene `Loading`, then turns each line of standard input into what the
// phone or the engine would deliver (README lists the commands) and runs one frame after it.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public static class Program
{
	/// <summary>
	/// Reads until input ends or Host.Quitting is set; Quitting is checked before each read, so a
	/// command that quits stops the loop without reading another line.
	/// </summary>
	public static void Main()
	{
		Scenes.Register();
		Host.LoadFirstScene("Loading");
		string line;
		while (!Host.Quitting && (line = Console.ReadLine()) != null)
			Run(line);
	}

	// One command, then one frame.
	public static void Run(string line)
	{
		// Blank lines and lines starting with # return before the echo, so they print nothing and
		// run no frame.
		line = line.Trim();
		if (line.Length == 0 || line.StartsWith("#"))
			return;
		Console.WriteLine("> " + line);
		// A failing command, such as one with a missing word, a malformed number or an object Find
		// cannot see, prints one [host] line, and the frame below still runs, so a script goes on
		// after a bad line.
		try
		{
			// At most four parts, and the last keeps the rest of the line, so "send X M a b"
			// passes "a b" as the argument.
			Command(line.Split(' ', 4, StringSplitOptions.RemoveEmptyEntries));
		}
		catch (Exception e)
		{
			Console.WriteLine("[host] " + e.Message);
		}
		Host.Frame();
	}

	static void Command(string[] words)
	{
		switch (words[0])
		{
		case "wait":
			Host.Wait(Number(words[1]));
			break;
		case "load":
			Application.LoadLevel(words[1]);
			break;
		case "click":
			UICamera.HostClick(Find(words[1]));
			break;
		case "drag":
			UICamera.HostDrag(Find(words[1]), Number(words[2]));
			break;
		case "input":
			Find(words[1]).GetComponent<UIInput>().value = words.Length > 2 ? string.Join(" ", words, 2, words.Length - 2) : string.Empty;
			break;
		case "key":
			Input.HostKeyUp(KeyCode.Escape);
			break;
		case "shoot":
			// Press at the screen centre and run one frame so the press is seen on its own, then
			// release offset by the two numbers; the frame in Run sees the release.
			Vector3 centre = new Vector3(Screen.width / 2, Screen.height / 2, 0);
			Input.HostMouseDown(centre);
			Host.Frame();
			Input.HostMouseUp(centre + new Vector3(Number(words[1]), Number(words[2]), 0));
			break;
		case "track":
			foreach (Vuforia.TrackableBehaviour target in UnityEngine.Object.FindObjectsOfType<Vuforia.TrackableBehaviour>())
				target.SetTracked(words[1] == "found");
			break;
		case "hold":
			Find("ARCamera").transform.rotation = Quaternion.Euler(Number(words[1]), Number(words[2]), Number(words[3]));
			break;
		case "share":
			cn.sharesdk.unity3d.AndroidUtils.HostCancelShare = words[1] == "cancel";
			cn.sharesdk.unity3d.AndroidUtils.HostLoseShare = words[1] == "lost";
			break;
		case "trigger":
		case "exit":
			// The ball is found by its clone name, so this fails until a ball has been spawned and
			// is active.
			Collider ball = Find("Football(Clone)").GetComponent<Collider>();
			Find(words[1]).SendMessage(words[0] == "trigger" ? "OnTriggerEnter" : "OnTriggerExit", ball, SendMessageOptions.DontRequireReceiver);
			break;
		case "kick":
			// Flips the brightness across 0.5: a value above it becomes 0.3 and any other becomes
			// 0.7, so every kick makes a change.
			WebCamTexture.HostBrightness = WebCamTexture.HostBrightness > 0.5f ? 0.3f : 0.7f;
			break;
		case "send":
			if (words.Length > 3)
				Find(words[1]).SendMessage(words[2], words[3], SendMessageOptions.RequireReceiver);
			else
				Find(words[1]).SendMessage(words[2], SendMessageOptions.RequireReceiver);
			break;
		case "pause":
		case "resume":
			Host.Pause(words[0] == "pause");
			break;
		case "show":
			foreach (GameObject root in Host.Roots())
				Show(root.transform, 0);
			break;
		default:
			Console.WriteLine("[host] unknown command " + words[0]);
			break;
		}
	}

	static float Number(string text)
	{
		// Invariant culture, so "1.5" parses the same under every locale; text that is not a
		// number throws and Run reports it.
		return float.Parse(text, CultureInfo.InvariantCulture);
	}

	// An active object by name, or by the end of its path "A/B" where a name repeats.
	public static GameObject Find(string path)
	{
		// Matches are collected depth-first from the roots in order and the first one wins, so a
		// repeated name needs enough of its path to tell it apart.
		string[] names = path.Split('/');
		List<Transform> found = new List<Transform>();
		foreach (GameObject root in Host.Roots())
			Collect(root.transform, names, found);
		if (found.Count == 0)
			throw new Exception("no active object " + path);
		return found[0].gameObject;
	}

	static void Collect(Transform node, string[] names, List<Transform> found)
	{
		if (!node.gameObject.activeSelf)
			return;
		Transform up = node;
		int i = names.Length - 1;
		// Matches names from the last one backwards while walking up, so the path may start at any
		// depth: for "A/B", a node B under A ends with i at -1, and running out of parents leaves
		// i at 0 or more.
		while (i >= 0 && null != up && up.name == names[i])
		{
			up = up.parent;
			i--;
		}
		if (i < 0)
			found.Add(node);
		for (int c = 0; c < node.childCount; c++)
			Collect(node.GetChild(c), names, found);
	}

	static void Show(Transform node, int depth)
	{
		if (!node.gameObject.activeSelf)
			return;
		UILabel label = node.GetComponent<UILabel>();
		Console.WriteLine(new string(' ', 2 * depth) + node.name + (null != label ? "  \"" + (label.text ?? string.Empty).Replace("\r", "").Replace("\n", "\\n") + "\"" : string.Empty));
		for (int c = 0; c < node.childCount; c++)
			Show(node.GetChild(c), depth + 1);
	}
}
