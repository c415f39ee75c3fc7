// The story scene (chapters 0 to 3, chapter 3 with two sections) and the tutorial scene.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	static Animator Animated(GameObject go, params AnimationClip[] clips)
	{
		// The controller is built from its clip list alone, so callers pass every clip the object
		// plays.
		Animator a = Add<Animator>(go);
		a.runtimeAnimatorController = new RuntimeAnimatorController { animationClips = clips };
		return a;
	}

	static GameObject Portrait(string name, GameObject canvas)
	{
		GameObject go = UI(name, canvas, 0, 0, 400, 800);
		Img(name + "Image", go);
		// GetChild(0) is the Image that Img has just made, so the clips go on the picture and not
		// on the 400 by 800 holder: the name plus Anim, the name plus Anim_R, and Shake.
		Animated(go.transform.GetChild(0).gameObject, AnimClip(name + "Anim", 0.5f), AnimClip(name + "Anim_R", 0.5f), AnimClip("Shake", 0.5f));
		// The controller keeps the returned prefab as CLeft or CRight.
		return Prefab(go);
	}

	static DialogInfo.CharacterInfo Chara(DialogInfo.CharacterPosition pos, string name, string sprite, DialogInfo.FadeType fade, DialogInfo.Act act = DialogInfo.Act.None)
	{
		// Each call makes a fresh named sprite, so two entries using the same name, such as
		// benCalm, hold separate Sprite objects.
		return new DialogInfo.CharacterInfo { cPosition = pos, cName = name, cSprite = Spr(sprite), fadeType = fade, CharaAct = act };
	}

	// A section: one story event (two captions, a pan and a zoom), then one dialog event of two
	// lines in which Ann and Ben come in, Ann stays with a new sprite and shakes, Ben leaves.
	static GameObject Section(string name, GameObject parent)
	{
		GameObject section = Obj(name, 0, 0, 0, parent);
		StoryInfo story = Add<StoryInfo>(Obj(name + "Story", 0, 0, 0, section));
		// The event pans about the background's origin toward (1, 0.5, 0) and zooms from 1 to 1.3
		// over a moveTime of 2.
		story.storyEvent.Add(new StoryInfo.StoryEvent { BGPivot = Vector3.zero, BGPosition = new Vector3(1, 0.5f, 0), camScale_Start = 1, camScale_End = 1.3f, moveTime = 2, storyTexts = new[] { name + " caption one", name + " caption two" } });
		DialogInfo dialog = Add<DialogInfo>(Obj(name + "Dialog", 0, 0, 0, section));
		dialog.usingBG = Spr("dialogBackground");
		var L = DialogInfo.CharacterPosition.Left;
		var R = DialogInfo.CharacterPosition.Right;
		dialog.dialogEvent.Add(new DialogInfo.DialogEvent { dialogTexts = new[] { "Ann: " + name + " begins." }, Characters = new List<DialogInfo.CharacterInfo> { Chara(L, "Ann", "annCalm", DialogInfo.FadeType.In), Chara(R, "Ben", "benCalm", DialogInfo.FadeType.In) } });
		// Only the second event carries a sound, the surprise clip.
		dialog.dialogEvent.Add(new DialogInfo.DialogEvent { SE = Clip("surprise"), dialogTexts = new[] { "Ann: and so it goes on." }, Characters = new List<DialogInfo.CharacterInfo> { Chara(L, "Ann", "annSurprised", DialogInfo.FadeType.Stay, DialogInfo.Act.Shake), Chara(R, "Ben", "benCalm", DialogInfo.FadeType.Out) } });
		return section;
	}

	static void Story()
	{
		MainCamera();
		Fps();
		GameObject canvas = Canvas();
		GameObject go = Obj("StoryController");
		Add<AudioSource>(go);
		// The controller shares its object with the AudioSource added just before.
		Story_controller_ver2 story = Add<Story_controller_ver2>(go);

		story.SC = Add<StoryChapters>(Obj("StoryChapters"));
		string[] names = { "The Beginning", "The Harvest", "White Road", "Moon Dance" };
		story.SC.Chapter = new StoryChapters.ChapterInfo[4];
		for (int c = 0; c < 4; c++)
		{
			// Chapter 3 gets two sections, Chapter3Section0 and Chapter3Section1, and the other
			// chapters one each, Chapter0 to Chapter2, all under StoryChapters.
			GameObject[] sections = c == 3 ? new[] { Section("Chapter3Section0", story.SC.gameObject), Section("Chapter3Section1", story.SC.gameObject) } : new[] { Section("Chapter" + c, story.SC.gameObject) };
			// Chapter 0 is labelled Prologue and the rest Chapter 1 to Chapter 3; each gets one 30
			// s music clip, storyBGM0 to storyBGM3, and one background, storyBackground0 to
			// storyBackground3.
			story.SC.Chapter[c] = new StoryChapters.ChapterInfo { chapterNum = c == 0 ? "Prologue" : "Chapter " + c, chapterName = names[c], sections = sections, backgroundmusics = new[] { Clip("storyBGM" + c, 30) }, backgrounds = new[] { Spr("storyBackground" + c) } };
		}
		// Deactivating StoryChapters also takes every section, with its StoryInfo and DialogInfo,
		// out of the active hierarchy.
		Inactive(story.SC.gameObject);

		GameObject title = UI("TitleCard", canvas, 0, 0);
		story.chapterNum = Txt("ChapterNum", title);
		story.chapterName = Txt("ChapterName", title);
		// BGPos is a child of BGPivot and the background a child of BGPos at z 1, so moving the
		// pivot or the position also moves the background.
		story.BGPivot = Obj("BGPivot").transform;
		story.BGPos = Obj("BGPos", 0, 0, 0, story.BGPivot.gameObject).transform;
		story.background = Sprite("Background", 0, 0, 1, "blank", story.BGPos.gameObject);
		story.storyGroup = Inactive(UI("StoryGroup", canvas, 0, 0));
		// The story text is nested StoryGroup, StoryView, StoryFrame, StoryText, and it starts
		// hidden along with its group.
		story.storyText = Txt("StoryText", UI("StoryFrame", UI("StoryView", story.storyGroup, 0, 0), 0, 0));
		Add<TextBehavior>(story.storyText.gameObject);
		story.CharaGroup = UI("Characters", canvas, 0, 0);
		story.DialogBG = Img("DialogBackground", canvas);
		story.dialogGroup = UI("DialogGroup", canvas, 0, -400);
		story.DialogText = Txt("DialogText", story.dialogGroup);
		// The name plates sit 800 canvas units left and right of the dialog group and 120 above
		// it.
		story.CNameLeft = Txt("NameLeft", UI("NamePlateLeft", story.dialogGroup, -800, 120));
		story.CNameRight = Txt("NameRight", UI("NamePlateRight", story.dialogGroup, 800, 120));
		// The waiting mark starts hidden.
		story.WaitingMark = Inactive(Sprite("WaitingMark", 0, -4.5f, 0).gameObject);
		story.CLeft = Portrait("CLeft", canvas);
		story.CRight = Portrait("CRight", canvas);

		story.Mask = Sprite("Mask", 0, 0, -5).gameObject;
		// FadeOutAndIn lasts 1.3, so AnimBoolControl raises fadeMiddle once per play at half of
		// it, 0.65 in; the mask's z of -5 puts it nearer the camera than the sprites at z 0.
		Animated(story.Mask, AnimClip("Idle", 1), AnimClip("FadeOutAndIn", 1.3f), AnimClip("FadeOut", 1));
		// AnimBoolControl reads the Animator on its own object every frame, so both components
		// must sit on the mask.
		Add<AnimBoolControl>(story.Mask);
		// A click on the skip button calls the controller's SkipToNextEvent.
		Add<Button>(Sprite("SkipButton", 8.5f, 4.5f).gameObject).onClick.AddListener(story.SkipToNextEvent);
	}

	static GameObject TutorialPages(string name, GameObject parent, int pages)
	{
		GameObject tutorial = Obj(name, 0, 0, 0, parent);
		for (int i = 0; i < pages; i++)
		{
			TutorialVars page = Add<TutorialVars>(Obj(name + "Page" + i, 0, 0, 0, tutorial));
			// Page 0 of each set has two pictures, the name plus Picture0a and Picture0b, and
			// later pages have one each, such as Tutorial1Picture1.
			page.tutorialPic = i == 0 ? new[] { Spr(name + "Picture" + i + "a"), Spr(name + "Picture" + i + "b") } : new[] { Spr(name + "Picture" + i) };
			// Titles and texts count pages from 1, so index 0 reads Tutorial0 page 1.
			page.tutorialTitle = name + " page " + (i + 1);
			page.tutorialText = new[] { "First line of " + name + " page " + (i + 1), "Second line" };
		}
		return tutorial;
	}

	static void Tutorial()
	{
		MainCamera();
		Fps();
		GameObject go = Obj("Tutorial");
		TutorialControl control = Add<TutorialControl>(go);
		// All the page sets sit under one inactive TutorialPages object, eight pages in all:
		// three, two, one and two.
		GameObject pages = Inactive(Obj("TutorialPages"));
		control.tutorialPrefab = new[] { TutorialPages("Tutorial0", pages, 3), TutorialPages("Tutorial1", pages, 2), TutorialPages("Tutorial2", pages, 1), TutorialPages("Tutorial3", pages, 2) };
		control.tutorialPic = Sprite("TutorialPicture", 0, 1, 0, null, go);
		control.tutorialTitle = Label("TutorialTitle", 0, 4, "", go);
		control.tutorialText = Label("TutorialText", 0, -3, "", go);
		control.pageText = Label("PageNumber", 8, -4.5f, "", go);
		control.previous = Sprite("PreviousPage", -8, 0).gameObject;
		control.next = Sprite("NextPage", 8, 0).gameObject;
		ChangePage back = Add<ChangePage>(control.previous);
		back.TutorialController = control;
		// The two ChangePage buttons step the same controller by -1 and +1.
		back.num = -1;
		ChangePage forward = Add<ChangePage>(control.next);
		forward.TutorialController = control;
		forward.num = 1;
	}
}
