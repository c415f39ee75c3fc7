// Game_Play: the 24-cell board 100 units in front of the camera (80 canvas units a cell, one
// world unit), the note prefabs, the progress and score lines, the pause button and the fade.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	// A note's prefab: child 0 the line image and child 1 the middle image, as the note scripts
	// read them, then the prompt, the long note's line and its hold score.
	static GameObject NotePrefab(string name, GameObject canvas, GameObject[] grade, GameObject[] aside)
	{
		// Every note starts at 80 by 80 canvas units, one cell; NoteBehavior.Start later resizes
		// it to 80 times xSize by 80 times ySize, which stays the same while both are 1.
		GameObject go = UI(name, canvas, 0, 0, 80, 80);
		Img(name + "Line", go, "noteLine");
		Img(name + "Middle", go, "noteMiddle");
		NoteBehavior nb = Add<NoteBehavior>(go);
		nb.myPrompt = Img(name + "Prompt", go, "prompt").gameObject;
		// The hold line starts hidden and LongNoteCheck shows it; HoldScoreUpdate fills this Image
		// by holdScore / 300, so a hold score of 150 fills half the line.
		nb.myLine = Inactive(Img(name + "HoldLine", go, "holdLine").gameObject);
		// HoldScoreUpdate shows this object and writes the whole score into its Text, and
		// HoldScoreFinish rewrites it with a leading plus sign.
		nb.myHoldScore = Inactive(Txt(name + "HoldScore", go).gameObject);
		note_SelfCheck check = Add<note_SelfCheck>(go);
		check.buttonType = 1;
		check.grade = grade;
		check.gradeAside = aside;
		return go;
	}

	static GameObject[] Effects(string suffix)
	{
		string[] names = { "Perfect", "Great", "Good", "Miss" };
		GameObject[] effects = new GameObject[4];
		for (int i = 0; i < 4; i++)
		{
			// Names join the grade and the suffix, such as PerfectEffect or MissAside, in the
			// index order Perfect, Great, Good, Miss.
			effects[i] = Sprite(names[i] + suffix, 0, 0).gameObject;
			Add<noteSelfDestruct>(effects[i]).life = 0.3f;
			Prefab(effects[i]);
		}
		return effects;
	}

	static Animator Badge(string name)
	{
		GameObject go = Obj(name);
		Animator a = Add<Animator>(go);
		a.runtimeAnimatorController = new RuntimeAnimatorController { animationClips = new[] { AnimClip("badge", 1) } };
		// Substring(4) drops the leading Rank, so RankPerfect uses the sprite rankPerfect and
		// RankS uses rankS; the badge sprite is a child of the animated object.
		Sprite(name + "Badge", 0, 0, 0, "rank" + name.Substring(4), go);
		// The whole badge starts hidden, and the Animator returned is the one added above.
		return Inactive(go).GetComponent<Animator>();
	}

	static void GamePlay()
	{
		Camera cam = MainCamera();
		Fps();
		Bypass();
		GameObject pause = Sprite("PauseButton", 8.5f, 4.5f).gameObject;
		// NoteBehavior.Start looks up the object tagged timeOut and reads its TimeOut, so this tag
		// and component must be in the scene before any note starts.
		pause.tag = "timeOut";
		Add<TimeOut>(pause);

		GameObject canvas = new GameObject("boardCanvas", typeof(RectTransform));
		canvas.transform.position = new Vector3(0, 0, 90);
		canvas.transform.localScale = new Vector3(0.0125f, 0.0125f, 0.0125f);
		GameObject manager = Obj("button_Manager");
		Add<AudioSource>(manager);
		Add<VolumeCtrl>(manager);
		board_Controller board = Add<board_Controller>(manager);
		board.temp = new GameObject[24];
		for (int i = 0; i < 24; i++)
		{
			// Cells fill six columns by four rows around the canvas origin: i % 6 gives the column
			// and the integer i / 6 gives the row, so cell 7 (column 1, row 1) sits at x -120, y
			// 40, and the cells span x -200 to 200 and y 120 to -120.
			board.temp[i] = UI("Cell" + i, canvas, (i % 6 - 2.5f) * 80, (1.5f - i / 6) * 80, 80, 80);
			Add<Image>(board.temp[i]).sprite = Spr("cell");
			Add<button_Transform>(board.temp[i]);
		}

		// Every note kind below receives these same two arrays of effects.
		GameObject[] grade = Effects("Effect"), aside = Effects("Aside");
		board.note = Prefab(NotePrefab("note01", canvas, grade, aside));
		GameObject reset = NotePrefab("resetNote", canvas, grade, aside);
		// The reset note is a normal note with resetBoard added, kept as its own prefab.
		Add<resetBoard>(reset);
		board.resetNote = Prefab(reset);

		GameObject slide = UI("slideNote", canvas, 0, 0, 80, 80);
		Img("slideLine", slide, "noteLine");
		Img("slideMiddle", slide, "slideMiddle");
		slideNote_SelfCheck s = Add<slideNote_SelfCheck>(slide);
		s.mySubPrompt = Inactive(Img("slideSubPrompt", slide, "subPrompt").gameObject);
		s.grade = grade;
		s.gradeAside = aside;
		board.slideNote = Prefab(slide);

		GameObject prompt = UI("multiPrompt", canvas, 0, 0, 80, 80);
		// The multi-tap prompt is a NoteBehavior whose ring shrinks from scale 3 to 1 over
		// noteSpeed / 1000 seconds; since it is not a long note, it is removed 0.85 s after that.
		Add<NoteBehavior>(prompt).myPrompt = Img("multiPromptRing", prompt, "prompt").gameObject;
		GameObject multi = UI("multiTapNote", canvas, 0, 0, 80, 80);
		Add<Image>(multi).sprite = Spr("multiTap");
		multiTapNote_Behavior m = Add<multiTapNote_Behavior>(multi);
		m.myPrompt = Prefab(prompt);
		m.grade = grade;
		m.gradeAside = aside;
		board.multiTapNote = Prefab(multi);

		GameObject hint = UI("hintNote", canvas, 0, 0, 80, 80);
		Add<Image>(hint).sprite = Spr("hint");
		Add<transformHintSelfCheck>(hint);
		board.hintNote = Prefab(hint);
		GameObject stretch = UI("note03", canvas, 0, 0, 80, 80);
		Add<Image>(stretch).sprite = Spr("stretchNote");
		// The stretch note's noteSelfDestruct gets a life of 2, against 0.3 for the hit effects.
		Add<noteSelfDestruct>(stretch).life = 2;
		board.note03 = Prefab(stretch);

		GameObject ui = Canvas();
		// The ui canvas is scaled 0.01, so this line sits at world y 5 and is 19 world units wide;
		// the score line mirrors it at y -5.
		GameObject progress = UI("ProgressLine", ui, 0, 500, 1900, 10);
		Add<Image>(progress).sprite = Spr("progressLine");
		progress_Line_Anim p = Add<progress_Line_Anim>(progress);
		p.myBoardController = board;
		GameObject scoreLine = UI("ScoreLine", ui, 0, -500, 1900, 10);
		Add<Image>(scoreLine).sprite = Spr("scoreLine");
		score_Line_Anim line = Add<score_Line_Anim>(scoreLine);
		line.myBoardController = board;
		line.myPen = Sprite("Pen", -1029, 0, 0, "pen", scoreLine).gameObject;
		// One hidden, animated badge per rank, from RankPerfect down to RankD.
		line.rankPerfect = Badge("RankPerfect");
		line.rankS = Badge("RankS");
		line.rankA = Badge("RankA");
		line.rankB = Badge("RankB");
		line.rankC = Badge("RankC");
		line.rankD = Badge("RankD");

		// The fade mask sits at z -5, nearer the camera than the sprites placed at z 0.
		Add<game_Play>(Obj("GamePlay")).blackMask = Sprite("FadeMask", 0, 0, -5).gameObject;
		TouchEffects(cam);
	}
}
