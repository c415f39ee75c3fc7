// Offset calibration, the gallery, the older songbook and the two older results screens.
using UnityEngine;
using UnityEngine.UI;
using AndroidAudioBypass;

public static partial class Scenes
{
	static void Offset()
	{
		// Camera and FPS counter come first, as in the other scenes; Bypass then adds the tagged
		// BypassManager with its five BypassAudioSource children.
		MainCamera();
		Fps();
		Bypass();
		// Each of the two sound objects gets its own tag, so the perfect and the good hit sounds
		// can be found by tag rather than through a field.
		foreach (string tag in new[] { "perfectSE", "goodSE" })
		{
			GameObject se = Obj(tag);
			se.tag = tag;
			Add<BypassAudioSource>(se);
		}

		GameObject metronome = Obj("Metronome");
		// At 1000 samples a second, Clip makes this metronome clip 600 s long, 600000 samples.
		Add<AudioSource>(metronome).clip = Clip("metronome", 600);
		PlayMetronome play = Add<PlayMetronome>(metronome);
		play.count = Label("Count", 0, 3, "");
		play._explain = Label("Explain", 0, 1.5f, "");
		// ExplainWord sits on the same object as the Explain label that the metronome holds as
		// _explain.
		ExplainWord explain = Add<ExplainWord>(play._explain.gameObject);

		SpriteRenderer button = Sprite("TapButton", 0, -2, 0, "tapButton");
		OffsetAdjust adjust = Add<OffsetAdjust>(button.gameObject);
		adjust.pressed = Spr("tapButtonPressed");
		adjust.unpressed = Spr("tapButton");
		adjust.wave = Sprite("Wave", 0, -2, 0, "wave");
		adjust.hint = Sprite("Hint", 0, -2, 0, "hint");
		// The links run both ways: adjust reaches the metronome through _playaudio, while the
		// metronome and the explain label reach adjust through _offsetadjust.
		adjust._playaudio = play;
		play._offsetadjust = adjust;
		explain._offsetadjust = adjust;

		SkipToTest skip = Add<SkipToTest>(Sprite("SkipButton", 7, -4).gameObject);
		skip._playaudio = play;
		skip.text = Label("SkipLabel", 7, -4.6f, "Skip").gameObject;

		// Everything built with manual as parent sits under ManualControl, which the metronome
		// also holds; the object is deactivated only after all its children exist.
		GameObject manual = play.manualcontrol = Obj("ManualControl");
		TextMesh offsetText = Label("OffsetText", 7, -3, "", manual);
		ManualOffset up = Add<ManualOffset>(Sprite("OffsetUp", 8, -3, 0, "arrowUp", manual).gameObject);
		up.offset = offsetText;
		up.num = 1;
		ManualOffset down = Add<ManualOffset>(Sprite("OffsetDown", 6, -3, 0, "arrowDown", manual).gameObject);
		down.offset = offsetText;
		down.num = -1;
		foreach (ManualOffset arrow in new[] { up, down })
		{
			buttonBehavior swap = Add<buttonBehavior>(arrow.gameObject);
			swap.unpressed = arrow.GetComponent<SpriteRenderer>().sprite;
			// The pressed sprite's name is the unpressed one plus Pressed, so arrowUp pairs with
			// arrowUpPressed and arrowDown with arrowDownPressed.
			swap.pressed = Spr(swap.unpressed.name + "Pressed");
		}
		TestOffset test = play._testoffset = Add<TestOffset>(Sprite("TestTarget", -6, -3, 0, "testTarget", manual).gameObject);
		test.note = Prefab(Sprite("TestNote", 0, 0).gameObject);
		test.judge = new GameObject[4];
		string[] judges = { "Perfect", "Great", "Good", "Bad" };
		// judge follows the order of judges: index 0 is JudgePerfect and index 3 is JudgeBad.
		for (int i = 0; i < 4; i++) test.judge[i] = Prefab(Sprite("Judge" + judges[i], 0, 0).gameObject);
		// Deactivating the parent hides the offset text, both arrows and the test target together.
		Inactive(manual);

		Add<OffsetSceneRetrun>(Sprite("ReturnButton", -8, 4).gameObject);
	}

	static void Gallery()
	{
		Camera cam = MainCamera();
		Fps();
		Camera_Ctrl_IllBrowse browse = Add<Camera_Ctrl_IllBrowse>(cam.gameObject);
		// Sprs numbers from zero, so the gallery gets illustration0, illustration1 and
		// illustration2.
		browse.illustrations = Sprs("illustration", 3);
		browse.myIllustration = Sprite("Illustration", 0, 0, 0);
		browse.sideBar = Obj("SideBar", 0, 620, 0);
		browse.moveSPD = 5;
		// A click on the back button calls the browse controller's backToMainMenu.
		Add<Button>(Sprite("BackButton", -1800, 1000, 0, "back").gameObject).onClick.AddListener(browse.backToMainMenu);
	}

	static void OldSongList()
	{
		Camera cam = MainCamera();
		Fps();
		Book_Usage book = Add<Book_Usage>(Obj("Book"));
		// The song list manager is the diffChoices added to the camera, not a separate object.
		book.mySongListManager = Add<diffChoices>(cam.gameObject);
		book.openBook = AnimClip("openBook", 1);
		book.pageDown = AnimClip("page_down", 1);
		Animation anim = Add<Animation>(book.gameObject);
		anim.AddClip(book.pageDown, "page_down");
		Add<AudioSource>(book.gameObject);
		book.bookUp = Obj("BookUp", 0, 0, 0, book.gameObject);
		// Page16 takes lastPage (UV01) and Page17 takes nextPage (UV02) below.
		book.lastPage = new Material { name = "UV01" };
		book.nextPage = new Material { name = "UV02" };
		book.page16 = Obj("Page16", 0, 0, 0, book.gameObject);
		Add<SkinnedMeshRenderer>(book.page16).material = book.lastPage;
		Add<AudioSource>(book.page16).clip = Clip("listBGM", 30);
		Add<SongListBGM>(book.page16);
		book.page17 = Obj("Page17", 0, 0, 0, book.gameObject);
		Add<SkinnedMeshRenderer>(book.page17).material = book.nextPage;
		book.pressSE = Clip("press");
		book.pageChangingSE = Clip("pageChange");
		// A count of 2 at 20 seconds gives preview0 and preview1, each 20000 samples.
		book.theSongs = Clips("preview", 2, 20);
		Sprite("NextCorner", 6.8f, -4.8f);
		Sprite("PreviousCorner", -9, -4.8f);
	}

	static GameObject[] ResultTexts(string prefix, float x)
	{
		string[] names = { "Perfect", "Great", "Good", "Miss", "Combo", "Score", "HighScore" };
		GameObject[] texts = new GameObject[7];
		// Rows go down one world unit at a time, from Perfect at y 3 to HighScore at y -3, and
		// each object is named prefix plus row, such as ShownPerfect.
		for (int i = 0; i < 7; i++) texts[i] = Add<Text>(Obj(prefix + names[i], x, 3 - i)).gameObject;
		return texts;
	}

	// ScoreShow shows the last play at once on the left, ScoreShow02 counts it up on the right.
	static void ScoreShowScene()
	{
		MainCamera();
		ScoreShow show = Add<ScoreShow>(Obj("ScoreShow"));
		// The shown set sits at x -4 and the counted set at x 4, and each has its own seven texts.
		show.texts = ResultTexts("Shown", -4);
		// grades is a seven-slot array whose entries stay null.
		show.grades = new Text[7];
		GameObject go = Obj("ScoreShow02");
		Add<AudioSource>(go);
		ScoreShow02 count = Add<ScoreShow02>(go);
		count.texts = ResultTexts("Counted", 4);
		count.countingSE = Clip("counting", 0.03f);
		count.backSE = Clip("back");
	}
}
