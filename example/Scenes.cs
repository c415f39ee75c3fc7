// The scenes, built in code the way the editor's scene files would hold them: the objects each
// script looks up by name or tag and the fields a scene wires. Art and sound are blank
// placeholders: sprites and clips that carry only a name (and a clip's length).
using UnityEngine;
using AndroidAudioBypass;

public static partial class Scenes
{
	public static void Register()
	{
		// Each scene gets a name, an index and the method that builds it; Button_Manager loads
		// Loading by name and passes an index, 4 for Offset or 5 for Gallery, through
		// Loading_Manager.theSceneToLoad. No scene takes index 9.
		Engine.AddScene("Loading", 0, Loading);
		Engine.AddScene("Main_List", 1, MainList);
		Engine.AddScene("Song_List", 2, SongList);
		Engine.AddScene("Game_Play", 3, GamePlay);
		Engine.AddScene("Offset", 4, Offset);
		Engine.AddScene("Gallery", 5, Gallery);
		Engine.AddScene("Story", 6, Story);
		Engine.AddScene("Song_List_Old", 7, OldSongList);
		Engine.AddScene("Score_Show", 8, ScoreShowScene);
		Engine.AddScene("Tutorial", 10, Tutorial);
	}

	static GameObject Obj(string name, float x = 0, float y = 0, float z = 0, GameObject parent = null)
	{
		GameObject go = new GameObject(name);
		// SetParent with false keeps local values, so the position set below is relative to the
		// parent, or in world space when there is no parent.
		if (parent != null) go.transform.SetParent(parent.transform, false);
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}

	// A UI element: a RectTransform of the given size inside a canvas.
	static GameObject UI(string name, GameObject parent, float x, float y, float w = 100, float h = 100)
	{
		GameObject go = new GameObject(name, typeof(RectTransform));
		// parent is used without a null check, so every UI element needs a parent.
		go.transform.SetParent(parent.transform, false);
		go.transform.localPosition = new Vector3(x, y, 0);
		((RectTransform)go.transform).sizeDelta = new Vector2(w, h);
		return go;
	}

	/// <summary>
	/// Add returns the new component, which lets callers set a field in the same statement, as with
	/// Add&lt;AudioSource&gt;(go).clip.
	/// </summary>
	static T Add<T>(GameObject go) where T : Component { return go.AddComponent<T>(); }
	/// <summary>
	/// Inactive hands back its argument, so it can wrap an expression whose result is stored in a
	/// field.
	/// </summary>
	static GameObject Inactive(GameObject go) { go.SetActive(false); return go; }
	static GameObject Prefab(GameObject go) { return Engine.MakePrefab(go); }

	static Sprite Spr(string name) { return new Sprite { name = name }; }
	/// <summary>
	/// Names run from prefix0 to prefix plus count - 1; Sprs("rank", 5) gives rank0 to rank4.
	/// </summary>
	static Sprite[] Sprs(string prefix, int count)
	{
		Sprite[] s = new Sprite[count];
		for (int i = 0; i < count; i++) s[i] = Spr(prefix + i);
		return s;
	}
	/// <summary>
	/// The clip is mono at 1000 Hz with seconds * 1000 samples cast to an int, so the default 0.5 s
	/// gives 500 samples and any fraction of a millisecond is dropped.
	/// </summary>
	static AudioClip Clip(string name, float seconds = 0.5f) { return AudioClip.Create(name, (int)(seconds * 1000), 1, 1000, false); }
	static AudioClip[] Clips(string prefix, int count, float seconds = 0.5f)
	{
		AudioClip[] c = new AudioClip[count];
		for (int i = 0; i < count; i++) c[i] = Clip(prefix + i, seconds);
		return c;
	}
	static AnimationClip AnimClip(string name, float length) { return new AnimationClip { name = name, length = length }; }

	/// <summary>
	/// With no sprite name the sprite takes the object's name, so Sprite("SkipButton", 7, -4) shows
	/// a sprite named SkipButton.
	/// </summary>
	static SpriteRenderer Sprite(string name, float x, float y, float z = 0, string sprite = null, GameObject parent = null)
	{
		SpriteRenderer r = Add<SpriteRenderer>(Obj(name, x, y, z, parent));
		r.sprite = Spr(sprite ?? name);
		return r;
	}

	static TextMesh Label(string name, float x, float y, string text, GameObject parent = null)
	{
		TextMesh t = Add<TextMesh>(Obj(name, x, y, 0, parent));
		t.text = text;
		return t;
	}

	// The main camera of every scene: orthographic, size 5.4, at (0, 0, -10).
	static Camera MainCamera()
	{
		GameObject go = Obj("Main Camera", 0, 0, -10);
		// Camera.main finds the camera by this tag, and Button_Manager relies on Camera.main to
		// turn clicks into world points.
		go.tag = "MainCamera";
		Camera cam = Add<Camera>(go);
		cam.orthographicSize = 5.4f;
		return cam;
	}

	static void Fps()
	{
		Add<showFPS>(Obj("FPS"));
	}

	static GameObject Bypass()
	{
		GameObject go = Obj("BypassManager");
		// The manager holds the tag and its own AudioSource; its five sources are named BypassSE0
		// to BypassSE4, and SEs holds six clips, se0 to se5, of 0.2 s (200 samples) each.
		go.tag = "BypassManager";
		Add<AudioSource>(go);
		bypassSECtrol ctrl = Add<bypassSECtrol>(go);
		ctrl.mySEs = new BypassAudioSource[5];
		for (int i = 0; i < 5; i++) ctrl.mySEs[i] = Add<BypassAudioSource>(Obj("BypassSE" + i, 0, 0, 0, go));
		ctrl.SEs = Clips("se", 6, 0.2f);
		return go;
	}

	static void TouchEffects(Camera cam)
	{
		Touch_Performance tp = Add<Touch_Performance>(Obj("TouchEffects"));
		tp.myCamera = cam;
		GameObject tap = Sprite("TapEffect", 0, 0).gameObject;
		// The tap burst does not loop, so its particles end and the enabled EffectSelfDestruct
		// removes the object once IsAlive turns false.
		Add<ParticleSystem>(tap).loop = false;
		Add<EffectSelfDestruct>(tap);
		tp.touch = Prefab(tap);
		GameObject hold = Sprite("HoldEffect", 0, 0).gameObject;
		Add<ParticleSystem>(hold);
		Add<ParticleSystem>(Obj("HoldSparks", 0, 0, 0, hold));
		// The hold effect is not set to stop looping, and its EffectSelfDestruct starts disabled;
		// IsAlive also counts particles in the HoldSparks child.
		Add<EffectSelfDestruct>(hold).enabled = false;
		tp.hold = Prefab(hold);
	}

	static void Loading()
	{
		MainCamera();
		Add<Loading_Manager>(Obj("LoadingManager"));
		Label("LoadingText", 0, 0, "Now Loading");
	}

	static void MainList()
	{
		Camera cam = MainCamera();
		Fps();
		// Twelve song clips of 12 seconds each, song0 to song11.
		Add<playerData>(Obj("PlayerData")).songsClip = Clips("song", 12, 12);
		Bypass();
		GameObject avatar = Sprite("Avatar", 0, -1).gameObject;
		GameObject mask = Sprite("BlackMask", 0, 0, -5).gameObject;
		Button_Manager list = Add<Button_Manager>(Sprite("ButtonList", 8, 4).gameObject);
		// Both entries start hidden, 1.2 units apart below the button at y 4; entryScenes pairs
		// them by index with scenes 4 and 5.
		list.entries = new[] { Inactive(Label("OffsetEntry", 8, 2.8f, "Offset").gameObject), Inactive(Label("GalleryEntry", 8, 1.6f, "Gallery").gameObject) };
		list.entryScenes = new[] { 4, 5 };
		GameObject book = Obj("Book", -340, 5.8f, -10.4f);
		Book_Anim_MList anim = Add<Book_Anim_MList>(book);
		anim.myCamera = cam;
		anim.blackMask = mask;
		anim.myAvatar = avatar;
		anim.myButtonManager = list;
		Add<AudioSource>(book).clip = Clip("bookOpen");
		TouchEffects(cam);
	}
}
