// The host's part of the game: registers the scenes, loads Main_List, steps 60 frames a second on
// the engine stand-in, feeds the script's input and prints what the game logs and shows.
//   dotnet run --project example -- SCRIPT [PREFS]
// SCRIPT lines are "SECONDS ACTION ARGS": click X Y, press X Y, move X Y, release, tap NAME,
// touch F X Y, touchmove F X Y, touchend F, key K SECONDS, scene NAME, end.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class Host
{
	public const float FrameTime = 1f / 60;
	/// <summary>
	/// Log lines go out through this writer only once Flush runs, so nothing written to it is out
	/// of order with the pending repeat count.
	/// </summary>
	readonly TextWriter output;
	string lastLine;
	/// <summary>
	/// repeats counts how many times in a row lastLine has been logged, so three identical lines
	/// come out as one "line (x3)". frame counts stepped frames across every Run.
	/// </summary>
	int repeats, frame;
	Vector3 mouse;
	/// <summary>
	/// Click and tap set releaseNext, so the button is released at the start of the following
	/// frame, after exactly one Step held down.
	/// </summary>
	bool held, releaseNext;
	GameObject tapped;
	/// <summary>
	/// Sorted by finger id, so the touches array passed to the engine is always in finger order.
	/// </summary>
	readonly SortedDictionary<int, Touch> touches = new SortedDictionary<int, Touch>();
	/// <summary>
	/// Each key maps to the game time until which it counts as held.
	/// </summary>
	readonly Dictionary<KeyCode, float> keys = new Dictionary<KeyCode, float>();

	public Host(string prefsPath, TextWriter output)
	{
		this.output = output;
		Engine.Reset(prefsPath);
		Engine.log = Log;
		Engine.sceneLoaded = name => Log("== scene " + name);
		Scenes.Register();
		Engine.LoadScene("Main_List");
	}

	void Log(string line)
	{
		if (line == lastLine) { repeats++; return; }
		Flush();
		lastLine = line;
		repeats = 1;
	}

	void Flush()
	{
		if (lastLine != null) output.WriteLine(repeats > 1 ? lastLine + " (x" + repeats + ")" : lastLine);
		lastLine = null;
	}

	// Script times count from the start of the game, so a second Run goes on where one ended.
	public void Run(string script)
	{
		// Split(' ', 3) leaves all arguments in p[2]. OrderBy is stable, so actions with the same
		// time keep their script order.
		var lines = script.Split('\n').Select(l => l.Trim()).Where(l => l.Length > 0 && !l.StartsWith("#"))
			.Select(l => l.Split(' ', 3)).OrderBy(p => float.Parse(p[0], CultureInfo.InvariantCulture)).ToList();
		for (; ; frame++)
		{
			float now = frame * FrameTime;
			// An action is due when its time is within half a frame of now: at frame 30, now is
			// 0.5, so a line at 0.51 runs. Returning here leaves frame unchanged, so the next Run
			// starts on this frame.
			if (lines.Count > 0 && lines[0][1] == "end" && float.Parse(lines[0][0], CultureInfo.InvariantCulture) <= now + FrameTime / 2) { Flush(); Shows(); lines.Clear(); return; }
			bool down = false, up = releaseNext;
			// The release is applied before this frame's actions, so a click in this frame can
			// press again.
			if (releaseNext) { held = releaseNext = false; if (tapped) Send(tapped, "OnMouseUp"); tapped = null; }
			GameObject tapNow = null;
			while (lines.Count > 0 && float.Parse(lines[0][0], CultureInfo.InvariantCulture) <= now + FrameTime / 2)
			{
				string[] p = lines[0];
				// The end line stays queued, and the check above picks it up on the next frame,
				// after this frame's actions have stepped.
				if (p[1] == "end") break;
				lines.RemoveAt(0);
				string[] a = p.Length > 2 ? p[2].Split(' ') : new string[0];
				switch (p[1])
				{
					case "click": mouse = Point(a, 0); down = held = releaseNext = true; break;
					case "press": mouse = Point(a, 0); down = held = true; break;
					case "move": mouse = Point(a, 0); break;
					case "release": up = true; held = false; break;
					case "tap":
						// The whole rest of the line is the object name, so names may contain
						// spaces.
						tapNow = GameObject.Find(p[2]);
						if (tapNow == null) { Log("host: no active object " + p[2]); break; }
						mouse = Camera.main.WorldToScreenPoint(tapNow.transform.position);
						down = held = releaseNext = true;
						break;
					case "touch": touches[int.Parse(a[0])] = new Touch { fingerId = int.Parse(a[0]), position = Point(a, 1), phase = TouchPhase.Began }; break;
					case "touchmove": touches[int.Parse(a[0])] = new Touch { fingerId = int.Parse(a[0]), position = Point(a, 1), phase = TouchPhase.Moved }; break;
					case "touchend": Touch t = touches[int.Parse(a[0])]; t.phase = TouchPhase.Ended; touches[t.fingerId] = t; break;
					// For example, "key Space 0.5" at time 1.0 counts Space as held while now is
					// below 1.5.
					case "key": keys[(KeyCode)Enum.Parse(typeof(KeyCode), a[0])] = now + float.Parse(a[1], CultureInfo.InvariantCulture); break;
					case "scene": Application.LoadLevel(p[2]); break;
					default: Log("host: unknown action " + p[1]); break;
				}
			}
			Engine.SetInput(mouse, down, held, up, touches.Values.ToArray(), new HashSet<KeyCode>(keys.Where(k => k.Value > now).Select(k => k.Key)));
			// The tap's OnMouseDown and the button's onClick run after the input is set and before
			// the Step.
			if (tapNow)
			{
				tapped = tapNow;
				Send(tapNow, "OnMouseDown");
				Button button = tapNow.GetComponent<Button>();
				if (button != null) button.onClick.Invoke();
			}
			Engine.Step(FrameTime);
			// After each step, Began and Moved touches become Stationary and Ended touches are
			// removed, so every phase is seen for one frame.
			foreach (Touch t in touches.Values.ToArray())
			{
				Touch n = t;
				n.phase = TouchPhase.Stationary;
				if (t.phase == TouchPhase.Ended) touches.Remove(t.fingerId); else touches[t.fingerId] = n;
			}
			// The return skips the loop's own increment, hence frame++. Waiting for releaseNext
			// lets a final click's release frame run.
			if (lines.Count == 0 && !releaseNext) { frame++; Flush(); Shows(); return; }
		}
	}

	static Vector3 Point(string[] a, int i)
	{
		return new Vector3(float.Parse(a[i], CultureInfo.InvariantCulture), float.Parse(a[i + 1], CultureInfo.InvariantCulture), 0);
	}

	static void Send(GameObject go, string message)
	{
		foreach (MonoBehaviour b in go.GetComponents<MonoBehaviour>())
			Engine.Call(b, message);
	}

	// What the current scene shows: each active object's text and enabled sprite.
	void Shows()
	{
		output.WriteLine("-- " + Application.loadedLevelName + " shows:");
		foreach (GameObject go in Engine.objects)
		{
			if (!go.activeInHierarchy) continue;
			Text text = go.GetComponent<Text>();
			TextMesh mesh = go.GetComponent<TextMesh>();
			SpriteRenderer sr = go.GetComponent<SpriteRenderer>();
			Image image = go.GetComponent<Image>();
			// Newlines are escaped so each object stays on one output line.
			string s = text != null && text.enabled && text.text != "" ? " \"" + text.text.Replace("\n", "\\n") + "\"" : "";
			if (mesh != null && mesh.text != "") s += " \"" + mesh.text.Replace("\n", "\\n") + "\"";
			if (sr != null && sr.enabled && sr.sprite != null) s += " [" + sr.sprite.name + "]";
			if (image != null && image.enabled && image.sprite != null) s += " [" + image.sprite.name + "]";
			if (s != "") output.WriteLine(go.name + ":" + s);
		}
	}

	public static void Main(string[] args)
	{
		// Prefs default to PlayerPrefs.txt when only the script path is given.
		new Host(args.Length > 1 ? args[1] : "PlayerPrefs.txt", Console.Out).Run(File.ReadAllText(args[0]));
	}
}
