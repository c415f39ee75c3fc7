// Stand-in for the Unity engine's runtime services (UnityEngine): time, input, scenes through
// Application, PlayerPrefs kept in a file, WWW on local files, logging, and the asset types.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed at 1920 by 1080 here; Unity reports the actual screen or window size.
		/// </summary>
		public static int width { get { return 1920; } }
		public static int height { get { return 1080; } }
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public enum KeyCode { None, A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z, Space, Escape, Return }

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public TouchPhase phase;
	}

	public static class Input
	{
		internal static bool down, held, up;
		internal static Touch[] touches;
		internal static HashSet<KeyCode> keys;
		public static Vector3 mousePosition { get; internal set; }
		/// <summary>
		/// Only button 0 is ever reported here; Unity also reports buttons 1 and 2.
		/// </summary>
		public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
		public static bool GetMouseButton(int button) { return button == 0 && held; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && up; }
		public static int touchCount { get { return touches.Length; } }
		public static Touch GetTouch(int index)
		{
			if (index < 0 || index >= touches.Length) throw new ArgumentException("Index out of bounds.");
			return touches[index];
		}
		public static bool GetKey(KeyCode key) { return keys.Contains(key); }
	}

	public enum RuntimePlatform { WindowsEditor, LinuxPlayer, Android, IPhonePlayer }

	public class YieldInstruction { }

	public class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class AsyncOperation : YieldInstruction
	{
		internal int scene;
		public bool allowSceneActivation = true;
		public float progress { get; internal set; }
		public bool isDone { get; internal set; }
	}

	public static class Application
	{
		public static string loadedLevelName { get; internal set; }
		public static int loadedLevel { get; internal set; }
		/// <summary>
		/// Always LinuxPlayer here, whatever the machine.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
		public static string streamingAssetsPath { get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); } }
		public static void LoadLevel(string name) { Engine.RequestLoad(name, 0); }
		public static void LoadLevel(int index) { Engine.RequestLoad(null, index); }
		public static AsyncOperation LoadLevelAsync(string name) { return Engine.RequestLoad(name, 0); }
		public static AsyncOperation LoadLevelAsync(int index) { return Engine.RequestLoad(null, index); }
	}

	public static class PlayerPrefs
	{
		static string path;
		static Dictionary<string, string> values = new Dictionary<string, string>();

		internal static void Open(string file)
		{
			path = file;
			values.Clear();
			if (File.Exists(file))
				foreach (string line in File.ReadAllLines(file))
				{
					int tab = line.IndexOf('\t');
					if (tab > 0) values[line.Substring(0, tab)] = line.Substring(tab + 1);
				}
		}

		public static int GetInt(string key, int defaultValue = 0) { string v; return values.TryGetValue(key, out v) ? int.Parse(v, CultureInfo.InvariantCulture) : defaultValue; }
		public static float GetFloat(string key, float defaultValue = 0) { string v; return values.TryGetValue(key, out v) ? float.Parse(v, CultureInfo.InvariantCulture) : defaultValue; }
		public static void SetInt(string key, int value) { values[key] = value.ToString(CultureInfo.InvariantCulture); }
		public static void SetFloat(string key, float value) { values[key] = value.ToString("R", CultureInfo.InvariantCulture); }
		public static void Save()
		{
			List<string> lines = new List<string>();
			foreach (var kv in values) lines.Add(kv.Key + "\t" + kv.Value);
			File.WriteAllLines(path, lines);
		}
	}

	public class WWW
	{
		public string text;
		public string error;
		/// <summary>
		/// Reads a local file at once, with no network access; Unity's WWW also fetches http URLs
		/// and completes asynchronously.
		/// </summary>
		public WWW(string url)
		{
			string file = url.StartsWith("file://") ? url.Substring(7) : url;
			if (File.Exists(file)) text = File.ReadAllText(file);
			else { text = ""; error = "404 Not Found"; }
		}
	}

	public static class Resources
	{
		/// <summary>
		/// Unloads nothing here and returns an operation that is already done.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { progress = 1, isDone = true }; }
	}

	public static class Debug
	{
		public static void Log(object message) { Engine.log(message == null ? "Null" : message.ToString()); }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public class HeaderAttribute : Attribute
	{
		public HeaderAttribute(string header) { }
	}

	public class Sprite : Object { }

	public class TextAsset : Object
	{
		public string text;
	}

	public class AudioClip : Object
	{
		public float length { get; private set; }
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			return new AudioClip { name = name, length = (float)lengthSamples / frequency };
		}
	}

	public class AnimationClip : Object
	{
		public float length;
	}

	public class Material : Object
	{
		public Material() { }
		/// <summary>
		/// Copies only the name here; Unity's copy constructor also copies the shader and its
		/// properties.
		/// </summary>
		public Material(Material source) { name = source.name; }
	}

	public class RuntimeAnimatorController : Object
	{
		public AnimationClip[] animationClips = new AnimationClip[0];
	}
}
