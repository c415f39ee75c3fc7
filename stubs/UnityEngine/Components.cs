// Stand-in for the Unity engine's built-in components (UnityEngine): camera projection, audio
// and animation that advance with frame time, renderers, TextMesh and particle lifetime.
using System.Collections.Generic;

namespace UnityEngine
{
	// An orthographic camera looking along +z, on a 1920x1080 screen.
	public class Camera : Behaviour
	{
		public bool orthographic = true;
		public float orthographicSize = 5;

		public static Camera main
		{
			get
			{
				foreach (GameObject go in Engine.objects)
					if (go.tag == "MainCamera" && go.activeInHierarchy && !go.destroyed && go.GetComponent<Camera>() != null) return go.GetComponent<Camera>();
				return null;
			}
		}

		float halfWidth { get { return orthographicSize * Screen.width / Screen.height; } }

		/// <summary>
		/// Always maps orthographically, even when orthographic is false, unlike Unity, which uses
		/// a perspective projection for such a camera and then reads p.z as the distance from it.
		/// </summary>
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			Vector3 local = new Vector3((p.x / Screen.width * 2 - 1) * halfWidth, (p.y / Screen.height * 2 - 1) * orthographicSize, p.z);
			return transform.position + transform.rotation * local;
		}

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			return new Vector3((local.x / halfWidth + 1) / 2 * Screen.width, (local.y / orthographicSize + 1) / 2 * Screen.height, local.z);
		}
	}

	public static class RectTransformUtility
	{
		public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
		{
			Vector3 world = cam.ScreenToWorldPoint(new Vector3(screenPoint.x, screenPoint.y, rect.position.z - cam.transform.position.z));
			localPoint = rect.InverseTransformPoint(world);
			// Always reports a hit in this stub, unlike Unity, which returns false when the screen
			// ray misses the rectangle's plane.
			return true;
		}
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1;
		public bool mute;
		public float time;
		bool playing, paused;
		float delay;

		public bool isPlaying { get { return playing && !paused; } }
		public void Play() { PlayDelayed(0); }
		public void PlayDelayed(float delay) { this.delay = delay; time = 0; playing = true; paused = false; }
		public void Stop() { playing = paused = false; time = 0; }
		public void Pause() { paused = true; }
		public void UnPause() { paused = false; }
		/// <summary>
		/// Both PlayOneShot overloads are empty here, so nothing sounds and isPlaying is left as it
		/// was, while Unity plays the clip once on top of the source.
		/// </summary>
		public void PlayOneShot(AudioClip clip) { }
		public void PlayOneShot(AudioClip clip, float volumeScale) { }

		internal override void Tick(float dt)
		{
			if (!isPlaying) return;
			if (delay > 0) { delay -= dt; return; }
			time += dt;
			if (clip == null || time >= clip.length) Stop();
		}
	}

	public class AnimationState
	{
		public AnimationClip clip;
		public float time;
		public float speed = 1;
		internal bool playing;
		public float length { get { return clip.length; } }
		public float normalizedTime { get { return time / clip.length; } set { time = value * clip.length; } }
	}

	// Legacy animation: clips by name, each played once at its speed, then stopped and rewound.
	public class Animation : Behaviour
	{
		Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

		public void AddClip(AnimationClip clip, string newName) { states[newName] = new AnimationState { clip = clip }; }
		/// <summary>
		/// An unknown name throws KeyNotFoundException here, where Unity's indexer returns null.
		/// </summary>
		public AnimationState this[string name] { get { return states[name]; } }
		public AnimationClip GetClip(string name) { AnimationState s; return states.TryGetValue(name, out s) ? s.clip : null; }
		public bool IsPlaying(string name) { AnimationState s; return states.TryGetValue(name, out s) && s.playing; }

		public bool Play(string name)
		{
			if (!states.ContainsKey(name)) return false;
			foreach (AnimationState s in states.Values) if (s != states[name]) { s.playing = false; s.time = 0; }
			states[name].playing = true;
			return true;
		}

		public void Stop()
		{
			foreach (AnimationState s in states.Values) { s.playing = false; s.time = 0; }
		}

		internal override void Tick(float dt)
		{
			foreach (AnimationState s in states.Values)
			{
				if (!s.playing) continue;
				s.time += dt * s.speed;
				if (s.speed >= 0 ? s.time >= s.clip.length : s.time <= 0) { s.playing = false; s.time = 0; }
			}
		}

		internal override Component CloneTo(GameObject go)
		{
			Animation a = (Animation)base.CloneTo(go);
			a.states = new Dictionary<string, AnimationState>();
			foreach (var kv in states) a.AddClip(kv.Value.clip, kv.Key);
			return a;
		}
	}

	public struct AnimatorStateInfo
	{
		internal string state;
		public float normalizedTime;
		public bool IsName(string name) { return state == name; }
	}

	// States are the controller's clips by name; the first is the default, entered on activation.
	public class Animator : Behaviour
	{
		public RuntimeAnimatorController runtimeAnimatorController;
		string state;
		float time;

		public void Play(string stateName) { state = stateName; time = 0; }
		/// <summary>
		/// Switches at once and ignores transitionDuration, unlike Unity, which blends from the old
		/// state over that time.
		/// </summary>
		public void CrossFade(string stateName, float transitionDuration) { Play(stateName); }

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			float length = 1;
			foreach (AnimationClip c in runtimeAnimatorController.animationClips)
				if (c.name == state) length = c.length;
			return new AnimatorStateInfo { state = state, normalizedTime = time / length };
		}

		internal override void Tick(float dt) { time += dt; }
		internal override void Activated()
		{
			AnimationClip[] clips = runtimeAnimatorController == null ? new AnimationClip[0] : runtimeAnimatorController.animationClips;
			Play(clips.Length > 0 ? clips[0].name : "");
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		Material shared, instance;

		public Material sharedMaterial { get { return shared; } set { shared = value; instance = null; } }
		// The first read makes the renderer's own copy, named "<name> (Instance)".
		public Material material
		{
			get
			{
				if (instance == null && shared != null) instance = shared = new Material(shared) { name = shared.name + " (Instance)" };
				return instance;
			}
			set { sharedMaterial = value; }
		}
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class SkinnedMeshRenderer : Renderer { }

	public class TextMesh : Component
	{
		public string text = "";
	}

	public class ParticleSystem : Component
	{
		public bool loop = true;
		float lifetime = 1, aliveUntil;

		// A one-shot burst lives its start lifetime from when it is made.
		internal override void Activated() { if (!loop) aliveUntil = Time.time + lifetime; }

		// Particles already emitted live out the lifetime they were emitted with.
		public float startLifetime
		{
			get { return lifetime; }
			set { aliveUntil = Mathf.Max(aliveUntil, Time.time + lifetime); lifetime = value; }
		}
		public bool IsAlive() { return loop && lifetime > 0 || Time.time < aliveUntil; }
	}
}
