// Stand-in of the Prime31 Android plug-ins' event side: a hidden kept object that answers the billing and social calls on a later frame.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Made on first use ("Prime31PluginHost", kept across loads). Answers queued during a frame (up
/// to its LateUpdate) are delivered in the next frame's Update, so the caller always finishes
/// first. It also holds the social sign-in state, so Engine.Reset (which destroys it) starts a
/// fresh install: no Facebook session, no Twitter login.
/// </summary>
public class Prime31PluginHost : MonoBehaviour
{
	static Prime31PluginHost instance;

	readonly List<Action> queued = new List<Action>();
	readonly List<Action> ready = new List<Action>();

	[NonSerialized] public bool facebookSession;
	[NonSerialized] public List<object> facebookPermissions = new List<object>();
	[NonSerialized] public bool twitterLoggedIn;

	public static Prime31PluginHost Get()
	{
		if (instance == null)
		{
			GameObject go = new GameObject("Prime31PluginHost");
			DontDestroyOnLoad(go);
			instance = go.AddComponent<Prime31PluginHost>();
		}
		return instance;
	}

	/// <summary>Runs answer in a later frame's Update.</summary>
	public static void Later(Action answer)
	{
		Get().queued.Add(answer);
	}

	void Update()
	{
		Action[] now = ready.ToArray();
		ready.Clear();
		foreach (Action a in now) a();
	}

	void LateUpdate()
	{
		ready.AddRange(queued);
		queued.Clear();
	}

	/// <summary>Writes a post into persistentDataPath/outbox as NAME_N.png (+ NAME_N.txt with the text); returns the image path.</summary>
	public static string WriteOutbox(string prefix, byte[] image, string text)
	{
		string dir = Path.Combine(Application.persistentDataPath, "outbox");
		Directory.CreateDirectory(dir);
		int n = 1;
		while (File.Exists(Path.Combine(dir, prefix + "_" + n + ".png")) || File.Exists(Path.Combine(dir, prefix + "_" + n + ".txt"))) n++;
		string imagePath = Path.Combine(dir, prefix + "_" + n + ".png");
		if (image != null) File.WriteAllBytes(imagePath, image);
		File.WriteAllText(Path.Combine(dir, prefix + "_" + n + ".txt"), text ?? "");
		return imagePath;
	}
}
