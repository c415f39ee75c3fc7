// Stand-in for the Unity engine's player loop: the host (the example program) registers scenes,
// loads the first one and calls Step once a frame with that frame's input. Each Step runs Start,
// Update, due Invokes, coroutines and LateUpdate, then destroys what is due and switches scene.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public static List<GameObject> objects = new List<GameObject>();
		internal class Timed { public Object target; public string method; public float at; }
		internal static List<Timed> invokes = new List<Timed>();
		internal static List<Coroutine> routines = new List<Coroutine>();
		internal static List<Timed> destroys = new List<Timed>();
		static Dictionary<string, int> sceneIndex = new Dictionary<string, int>();
		static Dictionary<int, KeyValuePair<string, Action>> scenes = new Dictionary<int, KeyValuePair<string, Action>>();
		internal static AsyncOperation pending;
		static bool building;
		static int frame;

		// Where Debug.Log lines, caught exceptions and scene changes go; the host prints them.
		public static Action<string> log = Console.WriteLine;
		public static Action<string> sceneLoaded = delegate { };
		public static int errors;

		public static void Reset(string prefsPath)
		{
			CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
			objects.Clear(); invokes.Clear(); routines.Clear(); destroys.Clear(); sceneIndex.Clear(); scenes.Clear();
			pending = null; frame = 0; errors = 0;
			Time.time = Time.deltaTime = 0;
			Random.rng = new System.Random(1);
			Application.loadedLevelName = "";
			PlayerPrefs.Open(prefsPath);
			SetInput(Vector3.zero, false, false, false, new Touch[0], new HashSet<KeyCode>());
		}

		public static void AddScene(string name, int index, Action build)
		{
			sceneIndex[name] = index;
			scenes[index] = new KeyValuePair<string, Action>(name, build);
		}

		internal static AsyncOperation RequestLoad(string name, int index)
		{
			if (name != null && !sceneIndex.TryGetValue(name, out index)) index = -1;
			if (!scenes.ContainsKey(index))
			{
				log("Error: Scene '" + (name ?? index.ToString()) + "' couldn't be loaded");
				return new AsyncOperation();
			}
			return pending = new AsyncOperation { scene = index, progress = 0.9f };
		}

		public static void LoadScene(string name)
		{
			int index = sceneIndex[name];
			foreach (GameObject go in objects.ToArray())
				if (!go.transform.root.gameObject.keep) Kill(go);
			Application.loadedLevelName = name;
			Application.loadedLevel = index;
			sceneLoaded(name);
			building = true;
			int first = objects.Count;
			try { scenes[index].Value(); }
			finally { building = false; }
			foreach (GameObject go in objects.GetRange(first, objects.Count - first))
				if (go.transform.parent == null) Activate(go);
			Destroys();
		}

		// Takes a finished object tree out of the scene: it stays a template for Instantiate.
		public static GameObject MakePrefab(GameObject go)
		{
			go.asset = true;
			objects.Remove(go);
			foreach (Transform c in go.transform) MakePrefab(c.gameObject);
			return go;
		}

		public static void SetInput(Vector3 mouse, bool down, bool held, bool up, Touch[] touches, HashSet<KeyCode> keys)
		{
			Input.mousePosition = mouse;
			Input.down = down; Input.held = held; Input.up = up;
			Input.touches = touches;
			Input.keys = keys;
		}

		public static void Step(float dt)
		{
			frame++;
			Time.deltaTime = dt;
			Time.time += dt;
			GameObject[] live = objects.ToArray();
			foreach (GameObject go in live)
				if (Alive(go))
					foreach (Component c in go.components.ToArray())
						if (!(c is Behaviour) || ((Behaviour)c).enabled) c.Tick(dt);
			// Start's return value is thrown away, so a Start written as an IEnumerator never runs
			// its body here, unlike Unity, which runs such a Start as a coroutine.
			ForBehaviours(live, b => { if (!b.started) { b.started = true; Call(b, "Start"); } });
			ForBehaviours(live, b => { if (b.started) Call(b, "Update"); });
			foreach (Timed i in invokes.ToArray())
				if (i.at <= Time.time)
				{
					invokes.Remove(i);
					if (!i.target.destroyed) Call((MonoBehaviour)i.target, i.method);
				}
			foreach (Coroutine c in routines.ToArray())
			{
				if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) routines.Remove(c);
				else if (c.frame < frame && Time.time >= c.until) Resume(c);
			}
			ForBehaviours(live, b => { if (b.started) Call(b, "LateUpdate"); });
			Destroys();
			if (pending != null && pending.allowSceneActivation)
			{
				AsyncOperation op = pending;
				pending = null;
				op.progress = 1;
				op.isDone = true;
				LoadScene(scenes[op.scene].Key);
			}
		}

		static bool Alive(GameObject go) { return !go.destroyed && go.activeInHierarchy; }

		static void ForBehaviours(GameObject[] live, Action<MonoBehaviour> act)
		{
			foreach (GameObject go in live)
				foreach (Component c in go.components.ToArray())
				{
					MonoBehaviour b = c as MonoBehaviour;
					if (b != null && !b.destroyed && b.enabled && Alive(go)) act(b);
				}
		}

		// Sends a Unity message (Awake, Start, OnMouseDown...) if the script defines it.
		public static object Call(MonoBehaviour b, string message)
		{
			for (Type t = b.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
			{
				// Only methods without parameters match this lookup, so a message method that
				// declares a parameter is never called here, whereas Unity also sends messages
				// that carry an argument.
				MethodInfo m = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				if (m == null) continue;
				try { return m.Invoke(b, null); }
				catch (TargetInvocationException e) { Error(e.InnerException); }
				return null;
			}
			return null;
		}

		static void Error(Exception e)
		{
			errors++;
			MethodBase at = null;
			foreach (var f in new System.Diagnostics.StackTrace(e).GetFrames())
				if (at == null && f.GetMethod().DeclaringType.Assembly != typeof(object).Assembly && f.GetMethod().DeclaringType.Assembly != typeof(Engine).Assembly) at = f.GetMethod();
			log("Exception: " + e.GetType().Name + ": " + e.Message + (at == null ? "" : " at " + at.DeclaringType.Name + "." + at.Name));
		}

		internal static void Resume(Coroutine c)
		{
			bool more;
			try { more = c.routine.MoveNext(); }
			catch (Exception e) { Error(e); more = false; }
			if (!more) { routines.Remove(c); return; }
			c.frame = frame;
			WaitForSeconds w = c.routine.Current as WaitForSeconds;
			// Any yielded value other than WaitForSeconds resumes on the next frame, so a yielded
			// nested coroutine is not waited for, where Unity waits until it finishes.
			c.until = w == null ? 0 : Time.time + w.seconds;
		}

		// Awake, once, for each script of an object tree that has become active.
		internal static void Activate(GameObject go)
		{
			if (building || go.asset || go.destroyed || !go.activeInHierarchy) return;
			foreach (Component c in go.components.ToArray())
			{
				c.Activated();
				MonoBehaviour b = c as MonoBehaviour;
				if (b != null && !b.awoken) { b.awoken = true; Call(b, "Awake"); }
			}
			foreach (Transform t in go.transform) Activate(t.gameObject);
		}

		static void Destroys()
		{
			foreach (Timed d in destroys.ToArray())
				if (d.at <= Time.time)
				{
					destroys.Remove(d);
					if (d.target is GameObject) Kill((GameObject)d.target);
					else if (d.target is Component) { d.target.destroyed = true; ((Component)d.target).gameObject.components.Remove((Component)d.target); }
					else d.target.destroyed = true;
				}
		}

		static void Kill(GameObject go)
		{
			if (go.destroyed) return;
			foreach (Transform t in go.transform) Kill(t.gameObject);
			go.destroyed = true;
			foreach (Component c in go.components) c.destroyed = true;
			if (go.transform._parent != null) go.transform._parent.children.Remove(go.transform);
			objects.Remove(go);
		}

		internal static Object Clone(Object original)
		{
			GameObject src = original is GameObject ? (GameObject)original : ((Component)original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject copy = CloneTree(src, map);
			copy.name = src.name + "(Clone)";
			copy.transform.position = src.transform.position;
			foreach (var pair in map)
				if (pair.Key is MonoBehaviour) CopyFields(pair.Key, pair.Value, map);
			Activate(copy);
			return map[original];
		}

		static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
		{
			GameObject go = new GameObject(src.name, src.transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]);
			go.active = src.active;
			go.tag = src.tag;
			map[src] = go;
			foreach (Component c in src.components)
			{
				Component n;
				if (c is MonoBehaviour)
				{
					n = (Component)Activator.CreateInstance(c.GetType());
					n.gameObject = go;
					((MonoBehaviour)n).enabled = ((MonoBehaviour)c).enabled;
				}
				else n = c.CloneTo(go);
				if (n != go.transform) go.components.Add(n);
				map[c] = n;
			}
			foreach (Transform child in src.transform)
				CloneTree(child.gameObject, map).transform.SetParent(go.transform, false);
			return go;
		}

		// Copies what Unity serializes: public and [SerializeField] fields, with references into
		// the cloned tree pointed at the clone's parts.
		static void CopyFields(Object src, Object dst, Dictionary<Object, Object> map)
		{
			for (Type t = src.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (!(f.IsPublic || f.IsDefined(typeof(SerializeField), false)) || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
					object v = f.GetValue(src);
					Array a = v as Array;
					if (a != null)
					{
						a = (Array)a.Clone();
						for (int i = 0; i < a.Length; i++)
						{
							Object e = a.GetValue(i) as Object;
							if (!ReferenceEquals(e, null) && map.ContainsKey(e)) a.SetValue(map[e], i);
						}
						v = a;
					}
					else if (v is Object && map.ContainsKey((Object)v)) v = map[(Object)v];
					// Only arrays get a new copy; a List or an instance of another serializable
					// class is handed over by reference, so original and clone share it, while
					// Unity's Instantiate gives the clone its own copy.
					f.SetValue(dst, v);
				}
		}
	}
}
