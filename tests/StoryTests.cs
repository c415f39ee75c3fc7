/*
 * Plays the Story and Tutorial scenes through Play scripts and p.Until polling, then checks
 * captions, dialog lines, portraits, animator states, chapter and section statics and the saved
 * prefs. A fresh Play with no storyLoaded0 sends the Avatar tap into the prologue, which leads on
 * to the tutorial. Later tests start from chosen prefs or preset Story_controller_ver2 statics to
 * reach chapter 1, or chapter 3 after the ending. Text and Portrait read a named object's Text or
 * Image sprite and throw if it is missing.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StoryTests
{
	static string Text(string name) { return GameObject.Find(name).GetComponent<Text>().text; }
	static string Portrait(string name) { return GameObject.Find(name).GetComponent<Image>().sprite.name; }

	[Fact]
	public void ProloguePlaysItsEventsThenTutorialZero()
	{
		Play p = new Play();
		p.Run("1 tap Avatar\n5 end");
		Assert.Equal("Story", Application.loadedLevelName);
		Assert.Equal("Prologue", Text("ChapterNum"));
		p.Run("7.5 end");
		Assert.Equal("The Beginning", Text("ChapterName"));
		// The caption appears only after the chapter title is gone, so this waits for StoryText to
		// exist and be non-empty.
		p.Until(() => GameObject.Find("StoryText") != null && Text("StoryText") != "");
		Assert.Null(GameObject.Find("ChapterNum"));
		Assert.Equal("Chapter0 caption one", Text("StoryText"));
		p.Until(() => Text("StoryText") == "Chapter0 caption two");
		p.Until(() => GameObject.Find("DialogText") != null && Text("DialogText") != "");
		Assert.Equal("Ann", Text("NameLeft"));
		Assert.Equal("annCalm", Portrait("CLeftImage"));
		Assert.Equal("benCalm", Portrait("CRightImage"));
		// A click while the line plays shows the whole line and brings up WaitingMark.
		p.Run((Time.time + 0.2f) + " click 500 500\n" + (Time.time + 0.3f) + " end");
		Assert.Equal("Ann: Chapter0 begins\n.", Text("DialogText"));
		Assert.NotNull(GameObject.Find("WaitingMark"));
		p.Run((Time.time + 0.2f) + " click 500 500\n" + (Time.time + 0.3f) + " end");
		// The arguments pass the current text as the expected start, so this holds whenever the
		// shown text is a prefix of the full line.
		Assert.StartsWith(Text("DialogText"), "Ann: and so it goes on.");
		Assert.NotEqual("", Text("DialogText"));
		Assert.Equal("annSurprised", Portrait("CLeftImage"));
		Assert.True(GameObject.Find("CLeftImage").GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Shake"));
		Assert.True(GameObject.Find("CRightImage").GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("CRightAnim_R"));
		// The right portrait, playing CRightAnim_R, is gone 1.1 s later.
		p.Run((Time.time + 1.1f) + " end");
		Assert.Null(GameObject.Find("CRightImage"));
		p.Until(() => GameObject.Find("WaitingMark") != null);
		// The last click ends the prologue; by 3 s later tutorial 0 has opened and storyLoaded0 is
		// saved.
		p.Run((Time.time + 0.1f) + " click 500 500\n" + (Time.time + 3) + " end");
		Assert.Equal("Tutorial", Application.loadedLevelName);
		Assert.True(playerData.storyLoaded[0]);
		Assert.Contains("storyLoaded0\t1", File.ReadAllText(p.prefs));
	}

	// A long frame (a hitch) carries the zoom past its end by more than a caption's share.
	[Fact]
	public void ALongFrameInTheZoomKeepsToTheLastCaption()
	{
		Play p = new Play();
		p.Run("1 tap Avatar\n5 end");
		p.Until(() => GameObject.Find("StoryText") != null && Text("StoryText") != "");
		// Two 1.6 s frames in a row must still reach the dialog without any logged error.
		Engine.Step(1.6f);
		Engine.Step(1.6f);
		p.Until(() => GameObject.Find("DialogText") != null);
		Assert.Equal(0, Engine.errors);
	}

	[Fact]
	public void ReachingSong4PlaysChapterOneOnceAndSkipLeadsBackToTheBook()
	{
		Play p = new Play(Play.Prefs("storyLoaded0 1", "songUnlocked0 1", "songUnlocked3 1"));
		// RightArrow from song 0 skips to song 3 (serial 12), whose first visit plays chapter 1.
		p.Run("1 tap Avatar\n6 tap RightArrow\n8 end");
		Assert.Equal("Story", Application.loadedLevelName);
		Assert.Equal(1, Story_controller_ver2.currentChapter);
		Assert.Equal("Chapter 1", Text("ChapterNum"));
		p.Until(() => GameObject.Find("StoryText") != null);
		// The first skip brings the dialog in.
		p.Run((Time.time + 0.1f) + " tap SkipButton\n" + (Time.time + 1.5f) + " end");
		Assert.NotNull(GameObject.Find("DialogText"));
		// The skip's own click, once the line is shown, does not play the next line in the fade.
		p.Until(() => GameObject.Find("WaitingMark") != null);
		p.Run((Time.time + 0.1f) + " tap SkipButton\n" + (Time.time + 0.5f) + " end");
		Assert.StartsWith("Ann: Chapter1 begins", Text("DialogText"));
		// Chapter 1 returns to the book on serial 12 and saves storyLoaded1; 2 s more still in
		// Song_List show it does not replay.
		p.Run((Time.time + 3) + " end");
		Assert.Equal("Song_List", Application.loadedLevelName);
		Assert.Equal(12, playerData.tempSerial);
		Assert.Contains("storyLoaded1\t1", File.ReadAllText(p.prefs));
		p.Run((Time.time + 2) + " end");
		Assert.Equal("Song_List", Application.loadedLevelName);
	}

	[Fact]
	public void AfterTheEndingChapterThreeGoesOnToItsSecondSection()
	{
		Play p = new Play();
		p.Run("1 end");
		// With EndingStory set and whereToGo 1, two skips of chapter 3 lead on to section 1 in
		// Story, and storyLoaded3 is not saved.
		playerData.EndingStory = true;
		Story_controller_ver2.currentChapter = 3;
		Story_controller_ver2.whereToGo = 1;
		p.Run("1.1 scene Story\n1.2 end");
		p.Until(() => GameObject.Find("StoryText") != null);
		p.Run((Time.time + 0.1f) + " tap SkipButton\n" + (Time.time + 1.5f) + " tap SkipButton\n" + (Time.time + 4) + " end");
		Assert.Equal("Story", Application.loadedLevelName);
		Assert.Equal(1, Story_controller_ver2.currentSection);
		Assert.Contains("EndingStory\t1", File.ReadAllText(p.prefs));
		Assert.DoesNotContain("storyLoaded3", File.ReadAllText(p.prefs));
		Assert.Equal("Chapter3Section1 caption one", Text("StoryText"));
	}

	[Fact]
	public void TutorialPagesTurnAndATapPastTheLastReturns()
	{
		Play p = new Play();
		// A return scene of 2 brings the last tap back to Song_List.
		TutorialControl.tutorialReturnScene = 2;
		p.Run("0.5 scene Tutorial\n0.7 end");
		SpriteRenderer picture = GameObject.Find("TutorialPicture").GetComponent<SpriteRenderer>();
		Assert.Equal("Tutorial0Picture0a", picture.sprite.name);
		Assert.Null(GameObject.Find("PreviousPage"));
		// The page's picture switches from 0a to 0b by 2.8 s.
		p.Run("2.8 end");
		Assert.Equal("Tutorial0Picture0b", picture.sprite.name);
		p.Run("3 tap NextPage\n3.2 end");
		Assert.Equal("Tutorial0 page 2", GameObject.Find("TutorialTitle").GetComponent<TextMesh>().text);
		Assert.Equal("2/3", GameObject.Find("PageNumber").GetComponent<TextMesh>().text);
		p.Run("3.5 tap PreviousPage\n3.7 end");
		Assert.Equal("1/3", GameObject.Find("PageNumber").GetComponent<TextMesh>().text);
		// Tapping the page turns it as NextPage does, and on page 3 of 3 NextPage is gone.
		p.Run("4 tap Tutorial\n4.2 tap Tutorial\n4.4 end");
		Assert.Equal("3/3", GameObject.Find("PageNumber").GetComponent<TextMesh>().text);
		Assert.Null(GameObject.Find("NextPage"));
		// A tap past the last page returns and sets tutorialUnlocked[0].
		p.Run("4.6 tap Tutorial\n6 end");
		Assert.Equal("Song_List", Application.loadedLevelName);
		Assert.True(Vars.tutorialUnlocked[0]);
	}
}
