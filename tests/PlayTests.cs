/*
 * Plays chart 0 in Game_Play through scripted touches and checks judgements, score, the stretched
 * 2-by-2 block, pause and sound settings. Touches are aimed with Cell, which turns a board cell
 * into screen pixels, and timed with Play.Until on the board's timeSinceSongStart, so each touch
 * starts on the first frame at or past a song time.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Chart 0 (01 easy): tap on cell 7 at 1 s, hold on 8 at 2 s, slide on 9 at 3.5 s, three taps on
// 10 at 4.5 s, a 2-by-2 stretch from 13 at 6.5 s, a tap on 13 at 8 s, two taps on 14 at 9 s and
// a reset on 7 at 10.5 s; notes arrive Vars.offset (0.15 s) after their time.
public class PlayTests
{
	static board_Controller Board() { return GameObject.Find("button_Manager").GetComponent<board_Controller>(); }

	/// <summary>
	/// Loads Game_Play at 1 s and steps frames until the board reports its song set ready.
	/// </summary>
	static Play GamePlay()
	{
		Play p = new Play();
		p.Run("1 scene Game_Play\n1.1 end");
		p.Until(() => Board().songSetReady);
		return p;
	}

	/// <summary>
	/// Six columns, 100 px apart around 960, 540, row 0 at the highest y: cell 7 is column 1, row
	/// 1, giving 960 − 150 = 810 and 540 + 50 = 590.
	/// </summary>
	static string Cell(int c) { return (960 + (c % 6 - 2.5f) * 100) + " " + (540 + (1.5f - c / 6) * 100); }

	// Touches at a point once the song reaches songTime, for the given seconds.
	static void Touch(Play p, float songTime, string point, float seconds = 0.05f)
	{
		float t = p.Until(() => Board().timeSinceSongStart >= songTime);
		p.Run(t + " touch 0 " + point + "\n" + (t + seconds) + " touchend 0\n" + (t + seconds + 0.02f) + " end");
	}

	// Drags from the leader cell 13 through the block to a point.
	static void Stretch(Play p, string to)
	{
		// Starts at song time 6.3 s, just before the stretch at 6.5 s, and releases 0.4 s after
		// touching.
		float t = p.Until(() => Board().timeSinceSongStart >= 6.3f);
		p.Run(t + " touch 0 " + Cell(13) + "\n" + (t + 0.1f) + " touchmove 0 900 400\n" + (t + 0.2f) + " touchmove 0 " + to + "\n" + (t + 0.4f) + " touchend 0\n" + (t + 0.5f) + " end");
	}

	[Fact]
	public void ChartIsPlayedJudgedAndHandedToTheResults()
	{
		Play p = GamePlay();
		// 1.15 s is the 1 s tap plus the 0.15 s offset, so it lands on arrival and counts in
		// grade[0].
		Touch(p, 1.15f, Cell(7));
		Assert.Equal(1, Score.grade[0]);
		Touch(p, 2.15f, Cell(8), 1.3f);
		Assert.Equal(2300f, Score.score);
		Assert.Equal("+300", GameObject.Find("note01HoldScore").GetComponent<Text>().text);
		Touch(p, 3.6f, Cell(9), 0.1f);
		Assert.Equal(3, Score.grade[0]);
		for (int i = 0; i < 3; i++) Touch(p, 4.65f + i * 0.5f, Cell(10));
		Assert.Equal(3, Score.grade[1]);
		Assert.Equal(5400f, Score.score);
		Assert.True(GameObject.Find("ProgressLine").GetComponent<Image>().fillAmount > 0.4f);
		p.Until(() => Score.grade[3] == 1);
		// The first grade[3] judgement resets the running combo to 0.
		Assert.Equal(0, Score.tempCombo);
		p.Until(() => Board().timeSinceSongStart > 11.5f);
		// Final grades are 3, 3, 0 and 4, and RankD is shown before the results hand over to
		// Song_List.
		Assert.Equal(new[] { 3, 3, 0, 4 }, Score.grade);
		Assert.NotNull(GameObject.Find("RankD"));
		p.Until(() => Application.loadedLevelName == "Song_List");
		Assert.True(Book_Usage2.billing);
		Assert.Equal(5400f, Score.highscore);
		Assert.Equal(0, Engine.errors);
	}

	// The maximum counts judgements (10 here), not chart lines, and is set before the first
	// results: the tap and the slide make 20%.
	[Fact]
	public void FirstPlayBelowTheClearLineUnlocksNoSong()
	{
		Play p = GamePlay();
		Touch(p, 1.15f, Cell(7));
		Assert.Equal(10000f, Board().song.mMaxScore);
		Touch(p, 3.6f, Cell(9));
		p.Until(() => GameObject.Find("Percent") != null && GameObject.Find("Percent").GetComponent<Text>().text == "20.00%");
		Assert.False(Vars.songUnlocked[1]);
		Assert.False(Vars.songUnlocked[3]);
	}

	[Fact]
	public void StretchedBlockTakesTheNextNotesBigAndTheResetRestoresIt()
	{
		Play p = GamePlay();
		p.Until(() => GameObject.Find("hintNote(Clone)") != null);
		Touch(p, Board().timeSinceSongStart, Cell(0));
		Stretch(p, "955 345");
		button_Transform leader = Board().temp[13].GetComponent<button_Transform>();
		Assert.True(leader.enlargeProgress >= 0.8f);
		p.Until(() => ((RectTransform)leader.transform).sizeDelta == new Vector2(160, 160));
		// The block is cells 13, 14, 19 and 20, so cell 20 is hidden under the leader grown to 160
		// by 160.
		Assert.Equal(0f, Board().temp[20].GetComponent<Image>().color.a);
		Assert.Null(GameObject.Find("hintNote(Clone)"));
		p.Until(() => GameObject.Find("note01(Clone)") != null);
		GameObject big = GameObject.Find("note01(Clone)");
		Assert.Equal(2f, big.GetComponent<NoteBehavior>().xSize);
		Assert.True(big.GetComponent<note_SelfCheck>().transformSuceeded);
		// Local cells are 80 apart, so the block centre, midway between cell 13 (-120, -40) and
		// cell 20 (-40, -120), is (-80, -80).
		Assert.Equal(new Vector3(-80, -80, 0), big.transform.localPosition);
		// 860, 440 is the block's screen centre, halfway between cell 13 at 810, 490 and cell 20
		// at 910, 390.
		Touch(p, 8.2f, "860 440");
		Assert.Equal(1, Score.grade[0]);
		Assert.Equal(6, Score.grade[3]);
		Touch(p, 9.15f, "860 440");
		Touch(p, 9.65f, "860 440");
		Assert.Equal(3, Score.grade[0]);
		Assert.Equal(0, Engine.errors);

		button_Transform later = Board().temp[0].GetComponent<button_Transform>();
		// With block 0 set this way, the reset at 10.5 s shrinks the leader and shows cell 20
		// again but leaves block 0 at full progress.
		later.myTransAccessStartTime = 20000;
		later.enlargeProgress = 1;
		p.Until(() => leader.enlargeProgress == 0);
		Assert.Equal(new Vector2(80, 80), ((RectTransform)leader.transform).sizeDelta);
		Assert.Equal(1f, Board().temp[20].GetComponent<Image>().color.a);
		Assert.Equal(1f, later.enlargeProgress);
	}

	// Paused, so the score stays exactly at the maximum.
	[Fact]
	public void FullScoreShowsThePerfectBadge()
	{
		Play p = GamePlay();
		p.Run((Time.time + 0.1f) + " tap PauseButton\n" + (Time.time + 0.2f) + " end");
		Score.score = Board().song.mMaxScore;
		p.Until(() => GameObject.Find("RankPerfect") != null);
	}

	[Fact]
	public void StretchBelowFourFifthsSnapsBack()
	{
		Play p = GamePlay();
		Stretch(p, "900 400");
		button_Transform leader = Board().temp[13].GetComponent<button_Transform>();
		Assert.True(leader.enlargeProgress < 0.8f);
		Assert.Equal(new Vector2(80, 80), ((RectTransform)leader.transform).sizeDelta);
		// Snapping back leaves the leader at cell 13's own local place, column 1 and row 2: (-120,
		// -40).
		Assert.Equal(new Vector3(-120, -40, 0), leader.transform.localPosition);
	}

	[Fact]
	public void PauseHoldsTheClockAndTheNotes()
	{
		Play p = GamePlay();
		p.Until(() => GameObject.Find("note01(Clone)") != null);
		note_SelfCheck note = GameObject.Find("note01(Clone)").GetComponent<note_SelfCheck>();
		p.Run((Time.time + 0.1f) + " tap PauseButton\n" + (Time.time + 0.2f) + " end");
		float song = Board().timeSinceSongStart, noteTime = note.timeCnt;
		p.Run((Time.time + 2) + " end");
		// Two paused seconds move neither the song clock nor the note's timer, stop the music and
		// add no grade[3] judgement.
		Assert.Equal(song, Board().timeSinceSongStart);
		Assert.Equal(noteTime, note.timeCnt);
		Assert.False(Board().GetComponent<AudioSource>().isPlaying);
		Assert.Equal(0, Score.grade[3]);
		p.Run((Time.time + 0.1f) + " touch 0 " + Cell(7) + "\n" + (Time.time + 0.2f) + " touchend 0\n" + (Time.time + 0.3f) + " end");
		Assert.Equal(0, Score.grade[0]);
		p.Run((Time.time + 0.1f) + " tap PauseButton\n" + (Time.time + 0.3f) + " end");
		Assert.True(Board().timeSinceSongStart > song);
		Assert.True(Board().GetComponent<AudioSource>().isPlaying);
	}

	[Fact]
	public void MusicAndEffectsFollowTheSoundSettings()
	{
		Play p = new Play(Play.Prefs("soundLevel 0.4", "soundEffect 0.25"));
		p.Run("1 scene Game_Play\n1.2 end");
		Assert.Equal(0.4f, Board().GetComponent<AudioSource>().volume);
		// The prefs file's soundLevel sets the music volume and soundEffect the volume of the
		// effect source BypassSE4.
		Assert.Equal(0.25f, GameObject.Find("BypassSE4").GetComponent<AndroidAudioBypass.BypassAudioSource>().m_volume);
	}
}
