/*
 * Drives the song-list book, its hold-to-open quick-pick carousel, the results board, the
 * Score_Show screen and the older Song_List_Old book through Play scripts. The tests then check
 * scene names, shown text or sprite names, static game fields and the saved prefs file. Each Play
 * starts from prefs given as "key value" strings, and each script line is a time, a verb and a
 * target, closed by an "end" time. Songbook opens the book through the Avatar tap. Results loads
 * Song_List with Score and billing preset so the results board appears. The asserted serials fit
 * serial = 4 × song index + difficulty.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SongbookTests
{
	// Song_List is open and its book animation over at 6 s.
	static Play Songbook(params string[] prefs)
	{
		Play p = new Play(Play.Prefs(prefs));
		// Callers pass storyLoaded0 1, so this tap reaches Song_List; StoryTests shows that with
		// no prefs the same tap opens the prologue instead.
		p.Run("1 tap Avatar\n6 end");
		Assert.Equal("Song_List", Application.loadedLevelName);
		return p;
	}

	static string Shown(string name)
	{
		// Tries Text first, then Image, then SpriteRenderer, so a name with none of these, or one
		// not found at all, throws rather than returning a value.
		GameObject go = GameObject.Find(name);
		if (go.GetComponent<Text>() != null) return go.GetComponent<Text>().text;
		return go.GetComponent<Image>() != null ? go.GetComponent<Image>().sprite.name : go.GetComponent<SpriteRenderer>().sprite.name;
	}

	[Fact]
	public void PagesFlipByArrowSwipeAndTabAndShowTheSong()
	{
		// Songs 0, 1 and 3 are unlocked and song 2 is locked; the song4m keys belong to serial 4
		// (song 1) and the song1m keys to serial 1 (song 0, Normal), both 950 of 1000.
		Play p = Songbook("storyLoaded0 1", "storyLoaded1 1", "songUnlocked0 1", "songUnlocked1 1", "songUnlocked3 1", "song4mhighScore 950", "song4mMaxScore 1000", "song4mAchievement 1", "song1mhighScore 950", "song1mMaxScore 1000");
		p.Run("6.1 tap RightArrow\n7 end");
		Assert.Equal(4, playerData.tempSerial);
		Assert.Equal("1", Shown("Page02Song"));
		// 950 / 1000 = 95.00%, taken from the song4m keys for the page now shown.
		Assert.Equal("95.00%", Shown("Page02Score"));
		Assert.True(GameObject.Find("Page02ClearSeal").GetComponent<SpriteRenderer>().enabled);
		Assert.Equal("achievement0", Shown("Page02Achievement"));
		Assert.Equal("equipmentHint1", Shown("Page02EquipmentHint"));
		Assert.Equal("level5", Shown("Page02LevelNormal"));
		// A leftward drag from 1200 to 900 turns one page forward, from serial 4 to 12, skipping
		// locked song 2.
		p.Run("8.5 press 1200 300\n8.6 move 900 300\n8.7 release\n9.5 end");
		Assert.Equal(12, playerData.tempSerial);
		// A click on the right of the screen from song 3 wraps past the end to serial 0.
		p.Run("10 click 1780 720\n11 end");
		Assert.Equal(0, playerData.tempSerial);
		// Normal adds difficulty 1 to song 0, giving serial 1, whose board then shows 950 and
		// rank1.
		p.Run("11.5 tap Normal\n12 end");
		Assert.Equal(1, playerData.tempSerial);
		Assert.Equal(1, Camera.main.GetComponent<diffChoices>().difficulty);
		p.Run("12.5 tap BoardTab\n13 end");
		Assert.Equal("950", Shown("HighScore"));
		Assert.Equal("rank1", GameObject.Find("Rank").GetComponent<Image>().sprite.name);
		// The click hides the start hint, and the hint is back by 17.6 s.
		p.Run("13.5 click 500 300\n14 end");
		Assert.Null(GameObject.Find("Page01StartHint"));
		p.Run("17.6 end");
		Assert.NotNull(GameObject.Find("Page01StartHint"));
		p.Run("18 tap BackButton\n19.5 end");
		Assert.Equal("Main_List", Application.loadedLevelName);
	}

	[Fact]
	public void LockedSongsAreSkippedBothWaysWithWrapAround()
	{
		// Only songs 0 and 2 are open, so right goes 0 → 8, right again wraps to 0, and left from
		// 0 wraps back to 8.
		Play p = Songbook("storyLoaded0 1", "songUnlocked0 1", "songUnlocked2 1");
		p.Run("6.1 tap RightArrow\n7.5 end");
		Assert.Equal(8, playerData.tempSerial);
		p.Run("7.6 tap RightArrow\n9 end");
		Assert.Equal(0, playerData.tempSerial);
		p.Run("9.1 tap LeftArrow\n10.5 end");
		Assert.Equal(8, playerData.tempSerial);
	}

	[Theory]
	[InlineData(980, "rank0")]
	[InlineData(950, "rank1")]
	[InlineData(850, "rank2")]
	[InlineData(750, "rank3")]
	[InlineData(500, "rank4")]
	[InlineData(400, null)]
	public void LeftBoardRankFollowsTheHighScoreShare(int highScore, string rank)
	{
		// Each case divides highScore by the max of 1000: 98%, 95%, 85%, 75% and 50% give rank0 to
		// rank4, and 40% disables the Image, whose sprite is then not checked.
		Songbook("storyLoaded0 1", "songUnlocked0 1", "song0mhighScore " + highScore, "song0mMaxScore 1000");
		Image image = GameObject.Find("Rank").GetComponent<Image>();
		Assert.Equal(rank != null, image.enabled);
		if (rank != null) Assert.Equal(rank, image.sprite.name);
	}

	[Fact]
	public void HoldOpensTheCarouselAndReleaseFlipsToTheSongUnderIt()
	{
		Play p = Songbook("storyLoaded0 1", "songUnlocked0 1", "songUnlocked1 1", "songUnlocked2 1", "songUnlocked3 1");
		// Holding at 960 for 0.8 s opens the carousel, which sets floating to 3.
		p.Run("6.1 press 960 300\n6.9 end");
		Assert.Equal(3, Book_Usage2.floating);
		// Dragging 400 px left and releasing flips to serial 8 (song 2) and sets floating back to
		// 0.
		p.Run("7 move 560 300\n7.3 release\n7.5 end");
		Assert.Equal(8, playerData.tempSerial);
		Assert.Equal(0, Book_Usage2.floating);
		QSongSelection q = GameObject.Find("QSongSelection").GetComponent<QSongSelection>();
		Assert.Equal("songTag3", q.Songtags[3].GetComponent<Image>().sprite.name);
		Assert.Equal("songTag12", q.Songtags[4].GetComponent<Image>().sprite.name);
	}

	// Past the sixth tag, and a release on the song already shown, which only closes the list.
	[Fact]
	public void QuickPickReachesEveryUnlockedTagAndClosingTurnsNoPage()
	{
		// Eight songs are open, more than the carousel's tags, so reaching song 7 takes two drags.
		Play p = Songbook("storyLoaded0 1", "songUnlocked0 1", "songUnlocked1 1", "songUnlocked2 1", "songUnlocked3 1", "songUnlocked4 1", "songUnlocked5 1", "songUnlocked6 1", "songUnlocked7 1");
		// A 200 px drag to the right that ends on song 0, the song already shown, leaves the
		// serial at 0 and starts no page animation.
		p.Run("6.1 press 960 300\n6.8 move 1160 300\n7 release\n7.1 end");
		Assert.Equal(0, playerData.tempSerial);
		Assert.False(Book_Usage2.animating);
		// Drags of 800 px and then 600 px to the left end on serial 28 (song 7), with the
		// carousel's own tempSerial left at -7.
		p.Run("7.2 press 960 300\n7.9 move 160 300\n8.1 release\n9.5 press 960 300\n10.2 move 360 300\n10.4 release\n10.45 end");
		QSongSelection q = GameObject.Find("QSongSelection").GetComponent<QSongSelection>();
		Assert.Equal(-7, q.tempSerial);
		Assert.Equal(28, playerData.tempSerial);
	}

	[Fact]
	public void DoubleTapOnThePageStartsTheSong()
	{
		Play p = Songbook("storyLoaded0 1", "songUnlocked0 1", "tutorialUnlocked0 1", "tutorialUnlocked1 1");
		// Two clicks 0.6 s apart on the page count as a double tap; with tutorials 0 and 1 already
		// unlocked, it goes straight to Game_Play.
		p.Run("6.1 click 960 700\n6.7 click 960 700\n8 end");
		Assert.Equal("Game_Play", Application.loadedLevelName);
	}

	[Fact]
	public void DoubleTapWithTheTutorialLockedPlaysThePendingTutorialsFirst()
	{
		Play p = Songbook("storyLoaded0 1", "songUnlocked0 1", "tutorialUnlocked0 1");
		// With Hard chosen and only tutorial 0 unlocked, the double tap opens tutorial 1 first,
		// with playerData.tutorials at 2.
		p.Run("6.1 tap Hard\n6.3 click 960 700\n6.9 click 960 700\n8 end");
		Assert.Equal("Tutorial", Application.loadedLevelName);
		Assert.Equal(1, TutorialControl.currentTutorial);
		Assert.Equal(2, playerData.tutorials);
		// Two taps finish tutorial 1 and one tap finishes tutorial 2; the last two taps finish
		// tutorial 3, set tutorialUnlocked[3] and go on to Game_Play.
		p.Run("8.1 tap Tutorial\n8.3 tap Tutorial\n10 end");
		Assert.Equal(2, TutorialControl.currentTutorial);
		p.Run("10.1 tap Tutorial\n11.5 end");
		Assert.Equal(3, TutorialControl.currentTutorial);
		p.Run("11.6 tap Tutorial\n11.8 tap Tutorial\n13 end");
		Assert.Equal("Game_Play", Application.loadedLevelName);
		Assert.True(Vars.tutorialUnlocked[3]);
	}

	// Results as the board leaves them: Score, the chart and billing set, then Song_List.
	static Play Results(int serial, int[] grade, float score)
	{
		Play p = new Play(Play.Prefs("songUnlocked0 1"));
		p.Run("1 end");
		playerData.tempSerial = serial;
		Score.grade = grade;
		// Combo is set to the count in grade[0].
		Score.combo = grade[0];
		Score.score = score;
		Book_Usage2.billing = true;
		p.Run("1.1 scene Song_List\n1.12 end");
		return p;
	}

	[Fact]
	public void ResultsCountUpThenRewardSaveAndFadeBackToTheBook()
	{
		// Serial 4 is song 1; scoring 9500 unlocks song 2 and earns equipment 0, the item0
		// picture.
		Play p = Results(4, new[] { 9, 1, 0, 0 }, 9500);
		p.Until(() => Shown("Perfect") != "0" && Shown("Perfect") != "");
		Assert.Equal("3", Shown("Perfect"));
		// A click during the count-up jumps Perfect from its partial value 3 to the final 9.
		p.Run("1.6 click 500 500\n1.8 end");
		Assert.Equal("9", Shown("Perfect"));
		Assert.Equal("9500", Shown("ScoreValue"));
		Assert.Equal("95.00%", Shown("Percent"));
		Assert.Equal("rank0", Shown("ResultRank"));
		Assert.True(GameObject.Find("NewRecord").GetComponent<SpriteRenderer>().enabled);
		Assert.True(GameObject.Find("ResultClearSeal").GetComponent<SpriteRenderer>().enabled);
		Assert.Equal("achievement0", Shown("ResultAchievement"));
		Assert.True(Vars.songUnlocked[2]);
		Assert.Equal("item0", GameObject.Find("ItemPicture").GetComponent<Image>().sprite.name);
		// The second click fades back to the book by 6 s, which removes BillingManager, clears
		// billing and Score.score, and writes the prefs as tab-separated lines.
		p.Run("2 click 500 500\n6 end");
		Assert.Null(GameObject.Find("BillingManager"));
		Assert.False(Book_Usage2.billing);
		Assert.Equal(0f, Score.score);
		string saved = File.ReadAllText(p.prefs);
		Assert.Contains("song4mhighScore\t9500", saved);
		Assert.Contains("songUnlocked2\t1", saved);
		Assert.Contains("equipmentAchieved0\t1", saved);
	}

	[Theory]
	[InlineData(0, new[] { 1, 3 })]
	[InlineData(4, new[] { 2 })]
	[InlineData(40, new[] { 11 })]
	public void ClearUnlocksTheNextSongAndFromSongs1_4_7TheSongThreeOn(int serial, int[] unlocked)
	{
		// Serial 0 (song 0) unlocks songs 1 and 3, serial 4 (song 1) only song 2, and serial 40
		// (song 10) song 11; the loop checks that songs 1 to 11 other than these stay locked.
		Results(serial, new[] { 8, 0, 0, 2 }, 8000).Run("1.4 click 500 500\n1.6 end");
		for (int i = 1; i < 12; i++)
			Assert.Equal(System.Array.IndexOf(unlocked, i) >= 0, Vars.songUnlocked[i]);
	}

	[Fact]
	public void EquipmentIsGrantedOncePerThreshold()
	{
		// Serial 17 is song 4 on difficulty 1: 7500 grants no equipment and shows no ItemBox,
		// while 9000 grants equipment 2 and shows the box.
		Play p = Results(17, new[] { 7, 0, 0, 3 }, 7500);
		p.Run("1.4 click 500 500\n1.6 end");
		Assert.False(Vars.equipmentAchieved[2]);
		Assert.Null(GameObject.Find("ItemBox"));
		p = Results(17, new[] { 9, 0, 0, 1 }, 9000);
		p.Run("1.4 click 500 500\n1.6 end");
		Assert.True(Vars.equipmentAchieved[2]);
		Assert.NotNull(GameObject.Find("ItemBox"));
		p.Run("1.7 click 500 500\n5 end");
		// The fade back to the book clears Score.score and billing, so they are set again for a
		// second results visit; this repeat of the same threshold shows no ItemBox.
		Score.grade = new[] { 9, 0, 0, 1 };
		Score.score = 9000;
		Book_Usage2.billing = true;
		p.Run("5.1 scene Song_List\n5.3 click 500 500\n5.6 end");
		Assert.Null(GameObject.Find("ItemBox"));
	}

	[Fact]
	public void ResultScreensShowTheLastPlay()
	{
		Play p = new Play();
		Score.grade = new[] { 5, 2, 1, 0 };
		Score.combo = 7;
		Score.score = 6400;
		Score.highscore = 7000;
		// ShownScore and ShownHighScore appear at once, while the Counted fields count up from 0
		// until a click fills them in.
		p.Run("0.5 scene Score_Show\n0.6 end");
		Assert.Equal("6400", Shown("ShownScore"));
		Assert.Equal("7000", Shown("ShownHighScore"));
		p.Until(() => Shown("CountedPerfect") != "0" && Shown("CountedPerfect") != "");
		Assert.Equal("1", Shown("CountedPerfect"));
		p.Run((Time.time + 0.05f) + " click 500 500\n" + (Time.time + 0.1f) + " end");
		Assert.Equal("5", Shown("CountedPerfect"));
		Assert.Equal("7", Shown("CountedCombo"));
		Assert.Equal("6400", Shown("CountedScore"));
		Assert.Equal("7000", Shown("CountedHighScore"));
		// A further click leaves Score_Show for Song_List by 4 s.
		p.Run("2.6 click 500 500\n4 end");
		Assert.Equal("Song_List", Application.loadedLevelName);
	}

	[Fact]
	public void OlderSongbookTurnsPagesAndPreviewsTheirMusic()
	{
		Play p = new Play();
		p.Run("0.5 scene Song_List_Old\n1 end");
		AudioSource list = GameObject.Find("Page16").GetComponent<AudioSource>();
		Assert.False(list.isPlaying);
		// Tapping NextCorner starts Page16's audio and sets the page material to UV02; the serial
		// stays 0.
		p.Run("1.1 tap NextCorner\n1.3 end");
		Assert.Equal("UV02 (Instance)", GameObject.Find("Page16").GetComponent<SkinnedMeshRenderer>().material.name);
		Assert.True(list.isPlaying);
		Assert.Equal(0, playerData.tempSerial);
		p.Run("2.3 end");
		AudioSource book = GameObject.Find("Book").GetComponent<AudioSource>();
		Assert.Equal("preview0", book.clip.name);
		// Tapping PreviousCorner moves to serial 1, and the book's preview clip follows it, from
		// preview0 to preview1.
		p.Run("2.5 tap PreviousCorner\n3.7 end");
		Assert.Equal(1, playerData.tempSerial);
		Assert.Equal("preview1", book.clip.name);
	}

	[Fact]
	public void ClicksInTheOlderSongbookLeaveTheDifficultyAsChosen()
	{
		Play p = new Play();
		// Three clicks at the same point end at serial 1.
		p.Run("0.5 scene Song_List_Old\n1 click 900 500\n2 click 900 500\n3 click 900 500\n3.5 end");
		Assert.Equal(1, playerData.tempSerial);
	}
}
