// Stand-in of the iTween tweening plug-in: MoveTo (position or path), Stop and Hash, advanced each frame.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A running tween is an iTween component on its target. Arguments (keys case-insensitive, as
/// iTween): "position" (Vector3) or "path" (Vector3[], started from the current position and
/// followed as iTween's Catmull-Rom spline), "time" (seconds, default 1), "delay" (default 0),
/// "easetype" (linear, easeInQuint, easeOutQuint, easeInOutQuad; default easeOutExpo),
/// "oncomplete" (method name sent by SendMessage to "oncompletetarget" or the target at the end),
/// "islocal" (move localPosition). The start point is taken when the delay is over; a move that
/// starts replaces the other moves running on the same object.
/// </summary>
public class iTween : MonoBehaviour
{
	static readonly List<iTween> running = new List<iTween>();

	Hashtable args;
	float delay;
	float duration = 1f;
	string easeType = "easeoutexpo";
	bool isLocal;
	bool started;
	bool done;
	float waited;
	float elapsed;
	Vector3 startPos;
	Vector3 endPos;
	Vector3[] spline;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable table = new Hashtable(args.Length / 2);
		if (args.Length % 2 != 0)
		{
			Debug.LogError("Tween Error: Hash requires an even number of arguments!");
			return null;
		}
		for (int i = 0; i < args.Length - 1; i += 2)
		{
			table.Add(args[i], args[i + 1]);
		}
		return table;
	}

	public static void MoveTo(GameObject target, Hashtable args)
	{
		Hashtable clean = new Hashtable();
		foreach (DictionaryEntry e in args) clean[e.Key.ToString().ToLowerInvariant()] = e.Value;
		running.RemoveAll(t => t == null);
		iTween tween = target.AddComponent<iTween>();
		tween.Setup(clean);
		running.Add(tween);
	}

	/// <summary>Stops every tween running on target.</summary>
	public static void Stop(GameObject target)
	{
		foreach (iTween t in running.ToArray())
		{
			if (t == null) { running.Remove(t); continue; }
			if (t.gameObject == target) t.Dispose();
		}
	}

	void Setup(Hashtable a)
	{
		args = a;
		if (a.Contains("time")) duration = Convert.ToSingle(a["time"]);
		if (a.Contains("delay")) delay = Convert.ToSingle(a["delay"]);
		if (a.Contains("easetype")) easeType = a["easetype"].ToString().ToLowerInvariant();
		if (a.Contains("islocal")) isLocal = Convert.ToBoolean(a["islocal"]);
	}

	void Dispose()
	{
		done = true;
		running.Remove(this);
		Destroy(this);
	}

	Vector3 current
	{
		get { return isLocal ? transform.localPosition : transform.position; }
		set { if (isLocal) transform.localPosition = value; else transform.position = value; }
	}

	void Begin()
	{
		started = true;
		foreach (iTween t in running.ToArray())
		{
			if (t != null && t != this && t.started && !t.done && t.gameObject == gameObject) t.Dispose();
		}
		startPos = current;
		if (args.Contains("path"))
		{
			Vector3[] path = (Vector3[])args["path"];
			Vector3[] pts = new Vector3[path.Length + 3];
			pts[1] = startPos;
			Array.Copy(path, 0, pts, 2, path.Length);
			pts[0] = pts[1] + (pts[1] - pts[2]);
			int last = pts.Length - 1;
			pts[last] = pts[last - 1] + (pts[last - 1] - pts[last - 2]);
			spline = pts;
		}
		else
		{
			endPos = args.Contains("position") ? (Vector3)args["position"] : startPos;
		}
	}

	void Update()
	{
		if (done) return;
		if (args == null) { Dispose(); return; }
		if (!started)
		{
			waited += Time.deltaTime;
			if (waited < delay) return;
			Begin();
		}
		elapsed += Time.deltaTime;
		float t = duration > 0f ? elapsed / duration : 1f;
		if (t > 1f) t = 1f;
		Apply(t);
		if (t >= 1f)
		{
			Dispose();
			if (args.Contains("oncomplete"))
			{
				GameObject receiver = args.Contains("oncompletetarget") ? (GameObject)args["oncompletetarget"] : gameObject;
				if (receiver != null) receiver.SendMessage(args["oncomplete"].ToString());
			}
		}
	}

	void Apply(float t)
	{
		if (spline != null)
		{
			float e = Ease(0f, 1f, t);
			current = Interp(spline, e < 0f ? 0f : (e > 1f ? 1f : e));
		}
		else
		{
			current = new Vector3(Ease(startPos.x, endPos.x, t), Ease(startPos.y, endPos.y, t), Ease(startPos.z, endPos.z, t));
		}
	}

	/// <summary>iTween's Catmull-Rom interpolation, sections evenly spread over t.</summary>
	static Vector3 Interp(Vector3[] pts, float t)
	{
		int numSections = pts.Length - 3;
		int currPt = Math.Min((int)Math.Floor(t * numSections), numSections - 1);
		float u = t * numSections - currPt;
		Vector3 a = pts[currPt], b = pts[currPt + 1], c = pts[currPt + 2], d = pts[currPt + 3];
		return 0.5f * ((-a + 3f * b - 3f * c + d) * (u * u * u)
			+ (2f * a - 5f * b + 4f * c - d) * (u * u)
			+ (-a + c) * u
			+ 2f * b);
	}

	float Ease(float start, float end, float value)
	{
		switch (easeType)
		{
			case "linear":
				return start + (end - start) * value;
			case "easeinquint":
				end -= start;
				return end * value * value * value * value * value + start;
			case "easeoutquint":
				value--;
				end -= start;
				return end * (value * value * value * value * value + 1f) + start;
			case "easeinoutquad":
				value /= 0.5f;
				end -= start;
				if (value < 1f) return end * 0.5f * value * value + start;
				value--;
				return -end * 0.5f * (value * (value - 2f) - 1f) + start;
			default: // easeOutExpo, iTween's default
				end -= start;
				return end * (-(float)Math.Pow(2, -10 * value) + 1f) + start;
		}
	}
}
