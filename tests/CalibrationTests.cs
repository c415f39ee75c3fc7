/*
 * Drives the offset calibration scene and the gallery through scripted Play runs, reaching each
 * scene from the main list and checking scene names, TextMesh texts, component fields and
 * Vars.offset. Tap and TapAfterBeat write short timed scripts from Time.time, while Play.Until
 * steps frames until the metronome reaches a beat or an object appears, so each tap lands just
 * after a known beat or note.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class CalibrationTests
{
	static PlayMetronome Metronome() { return GameObject.Find("Metronome").GetComponent<PlayMetronome>(); }
	static string Mesh(string name) { return GameObject.Find(name).GetComponent<TextMesh>().text; }

	/// <summary>
	/// Opens the Offset scene through ButtonList and OffsetEntry, on the given Play if there is
	/// one.
	/// </summary>
	static Play Calibration(Play p = null)
	{
		p = p ?? new Play();
		p.Run("1 tap ButtonList\n1.5 tap OffsetEntry\n3 end");
		Assert.Equal("Offset", Application.loadedLevelName);
		return p;
	}

	/// <summary>
	/// The tap lands 0.01 s after the current time and the run stops at 0.05 s, so each call
	/// advances about 0.05 s.
	/// </summary>
	static void Tap(Play p, string name) { p.Run((Time.time + 0.01f) + " tap " + name + "\n" + (Time.time + 0.05f) + " end"); }

	// Waits for the next beat that leaves beatCount % 4 at beat, then taps right after it.
	static void TapAfterBeat(Play p, int beat)
	{
		int start = Metronome().beatCount;
		// Capturing start first skips a beat that already shows the wanted remainder, so the tap
		// follows a new beat.
		p.Until(() => Metronome().beatCount != start && Metronome().beatCount % 4 == beat);
		Tap(p, "TapButton");
	}

	[Fact]
	public void EightTapsSetTheOffsetThenTestNotesAreJudgedAndReturnSavesIt()
	{
		Play p = Calibration();
		Assert.Equal("", Mesh("Count"));
		p.Until(() => Metronome().beatCount == 4);
		Assert.Equal("1", Mesh("Count"));
		int first = Metronome().beatCount;
		p.Until(() => Metronome().beatCount != first && Metronome().beatCount % 4 == 1);
		Tap(p, "TapButton");
		for (int i = 1; i < 8; i++)
		{
			TapAfterBeat(p, 1);
			// After tap i + 1 the explanation names 7 - i further taps, e.g. 6 after the second.
			if (i < 7) Assert.Contains("至少" + (7 - i) + "次", Mesh("Explain"));
		}
		OffsetAdjust adjust = GameObject.Find("TapButton").GetComponent<OffsetAdjust>();
		float mean = 0;
		// Each tap came about 0.01 s after its beat, so the mean of the eight recorded times lies
		// between 0.01 and 0.05.
		foreach (float t in adjust.hitTime) mean += t / 8;
		Assert.InRange(mean, 0.01f, 0.05f);
		p.Until(() => GameObject.Find("ManualControl") != null);
		Assert.Equal(mean, Vars.offset);

		p.Until(() => GameObject.Find("TestNote(Clone)") != null);
		p.Run((Time.time + 0.64f) + " tap TestTarget\n" + (Time.time + 0.7f) + " end");
		Assert.NotNull(GameObject.Find("JudgePerfect(Clone)"));

		Tap(p, "OffsetUp");
		p.Run((Time.time + 0.01f) + " tap OffsetUp\n" + (Time.time + 0.02f) + " end");
		Assert.Equal("arrowUpPressed", GameObject.Find("OffsetUp").GetComponent<SpriteRenderer>().sprite.name);
		p.Run((Time.time + 0.05f) + " end");
		Assert.Equal("arrowUp", GameObject.Find("OffsetUp").GetComponent<SpriteRenderer>().sprite.name);
		// Each OffsetUp tap adds 0.01 to the offset rounded to hundredths: a mean of 0.027 becomes
		// 0.03 + 0.02 = 0.05.
		float expected = (float)System.Math.Round(System.Math.Round(mean, 2) + 0.02f, 2);
		Assert.Equal(expected, Vars.offset);
		Assert.Equal(expected.ToString("0.00") + "s", Mesh("OffsetText"));
		p.Run((Time.time + 0.1f) + " tap ReturnButton\n" + (Time.time + 1.5f) + " end");
		Assert.Equal("Main_List", Application.loadedLevelName);

		Play second = new Play(p.prefs);
		second.Run("1 end");
		Assert.Equal(expected, Vars.offset);
	}

	[Fact]
	public void OnlyOneTapOnTheBeatBeforeOrAfterZeroCounts()
	{
		Play p = Calibration();
		TapAfterBeat(p, 2);
		Assert.Equal(0, GameObject.Find("TapButton").GetComponent<OffsetAdjust>().howmanyTimes);
		// The tap just after beat 0 counts as early for the next beat, 0.4 to 0.5 s before it, and
		// the second tap straight after it is ignored.
		TapAfterBeat(p, 0);
		Tap(p, "TapButton");
		OffsetAdjust adjust = GameObject.Find("TapButton").GetComponent<OffsetAdjust>();
		Assert.Equal(1, adjust.howmanyTimes);
		Assert.InRange(adjust.hitTime[0], -0.5f, -0.4f);
		// That beat already took the early tap, so a tap just after it adds nothing; the next one
		// after beat 1 counts.
		TapAfterBeat(p, 1);
		Assert.Equal(1, adjust.howmanyTimes);
		TapAfterBeat(p, 1);
		Assert.Equal(2, adjust.howmanyTimes);
		Assert.InRange(adjust.hitTime[1], 0f, 0.05f);
	}

	[Theory]
	[InlineData(0.05f, "JudgePerfect")]
	[InlineData(0.15f, "JudgeGreat")]
	[InlineData(-0.25f, "JudgeGood")]
	[InlineData(0.35f, "JudgeBad")]
	public void TestNotesAreJudgedByTheDistanceFromArrival(float off, string judge)
	{
		Play p = Calibration();
		Tap(p, "SkipButton");
		Assert.Null(GameObject.Find("SkipLabel"));
		p.Until(() => GameObject.Find("TestNote(Clone)") != null);
		// The tap falls off seconds from an arrival taken as 0.65 s after the note is seen, less
		// one 1/60 s frame; 0.15 gives Great, -0.25 Good.
		p.Run((Time.time + 0.65f + off - 1 / 60f) + " tap TestTarget\n" + (Time.time + 0.65f + off + 0.02f) + " end");
		foreach (string j in new[] { "JudgePerfect", "JudgeGreat", "JudgeGood", "JudgeBad" })
			Assert.Equal(j == judge, GameObject.Find(j + "(Clone)") != null);
	}

	[Theory]
	[InlineData(0f, "0.00s")]
	[InlineData(0.1f, "0.10s")]
	[InlineData(-0.1f, "-0.10s")]
	[InlineData(-0.05f, "-0.05s")]
	public void OffsetIsShownWithTwoDecimals(float offset, string shown)
	{
		Play p = Calibration();
		Vars.offset = offset;
		Tap(p, "SkipButton");
		Assert.Equal(shown, Mesh("OffsetText"));
	}

	[Fact]
	public void GalleryPansAndZoomsWithinItsLimitsAndGoesBack()
	{
		Play p = new Play();
		p.Run("1 tap ButtonList\n1.5 tap GalleryEntry\n3 end");
		Assert.Equal("Gallery", Application.loadedLevelName);
		Transform picture = GameObject.Find("Illustration").transform;
		p.Run("3.1 key A 2\n5.2 end");
		// Holding A for 2 s zooms the camera to a half-height of 1080 × √0.2, about 483.
		Assert.Equal(1080 * Mathf.Sqrt(0.2f), Camera.main.orthographicSize, 2);
		p.Run("5.25 move 960 540\n5.3 press 960 540\n5.4 move 1060 500\n5.5 end");
		Vector3 moved = Camera.main.ScreenToWorldPoint(new Vector3(1060, 500, 10)) - Camera.main.ScreenToWorldPoint(new Vector3(960, 540, 10));
		Assert.Equal(moved, picture.position);
		p.Run("5.6 move 2560 540\n5.7 end");
		// Dragging past the edge overshoots the limit 1920 × (1 − √0.2), about 1061, by at most
		// 50; after release it settles on the limit.
		Assert.InRange(picture.position.x, 1920 * (1 - Mathf.Sqrt(0.2f)), 1920 * (1 - Mathf.Sqrt(0.2f)) + 50);
		p.Run("5.8 release\n8 end");
		Assert.Equal(1920 * (1 - Mathf.Sqrt(0.2f)), picture.position.x, 0);
		p.Run("8.1 key D 2\n10.2 end");
		Assert.Equal(1080, Camera.main.orthographicSize, 2);
		Assert.Equal(0, picture.position.x, 0);
		Transform bar = GameObject.Find("SideBar").transform;
		p.Run("10.3 touch 0 500 500\n10.4 touchend 0\n11 end");
		Assert.Equal(488, bar.localPosition.y);
		p.Run("13.5 end");
		Assert.True(bar.localPosition.y > 488);
		p.Run("13.6 tap BackButton\n15 end");
		Assert.Equal("Main_List", Application.loadedLevelName);
	}
}
