using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the example's host as a fresh process would: the game's statics back at their
// initial values and PlayerPrefs in a file of the test's own.
public class Play
{
	static Dictionary<FieldInfo, object> initial;
	public readonly StringWriter output = new StringWriter();
	public readonly Host host;
	public readonly string prefs;

	public Play(string prefsPath = null)
	{
		if (initial == null)
		{
			initial = new Dictionary<FieldInfo, object>();
			foreach (Type t in typeof(playerData).Assembly.GetTypes())
				foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
					if (!f.IsLiteral) initial[f] = f.GetValue(null);
		}
		foreach (var f in initial)
			f.Key.SetValue(null, f.Value is Array ? ((Array)f.Value).Clone() : f.Value);
		prefs = prefsPath ?? Path.GetTempFileName();
		if (prefsPath == null) File.Delete(prefs);
		host = new Host(prefs, output);
	}

	public string Run(string script)
	{
		host.Run(script);
		return output.ToString();
	}

	// A PlayerPrefs file as an earlier run would have saved it, one "key value" a line.
	public static string Prefs(params string[] lines)
	{
		string path = Path.GetTempFileName();
		File.WriteAllLines(path, Array.ConvertAll(lines, l => l.Replace(' ', '\t')));
		return path;
	}

	// Steps frame by frame until the game reaches a state; returns the time then.
	public float Until(Func<bool> reached)
	{
		for (int i = 0; i < 6000 && !reached(); i++)
			host.Run((UnityEngine.Time.time + 1.5f * Host.FrameTime).ToString("R") + " end");
		Assert.True(reached());
		return UnityEngine.Time.time;
	}
}
