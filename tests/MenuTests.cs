/*
 * Checks the boot and menu flow on fresh hosts: default and restored settings, where first and
 * later taps on the avatar lead, the open list blocking the avatar, a second PlayerData undoing
 * itself, the Loading delay and touch effects. Script times are absolute seconds, so the gap
 * between one run's end and the next check bounds when a scene change happens.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class MenuTests
{
	[Fact]
	public void BootLoadsTheChartsAndFirstLaunchDefaults()
	{
		Play p = new Play();
		string log = p.Run("1 end");
		Assert.True(playerData.songSetReady);
		Assert.Equal("01-Cool Steel Breeze", playerData.songs[0].mName);
		Assert.Equal(120, playerData.songs[0].mBPM);
		Assert.Equal(4, playerData.songs[3].mDiff);
		Assert.Equal(4, playerData.songs[15].mDiff);
		Assert.Contains("maxScore is 4", log);
		Assert.Equal(0.7f, Vars.soundLevel);
		Assert.Equal(0.5f, Vars.soundEffect);
		Assert.Equal(650f, Vars.noteSpeed);
		Assert.Equal(0.15f, Vars.offset);
		Assert.True(Engine.errors == 0, log);
	}

	[Fact]
	public void SecondBootRestoresSavedProgressAndSettings()
	{
		Play first = new Play();
		first.Run("1 end");
		Vars.soundLevel = 0.3f;
		Vars.capSerial = 2;
		Vars.songUnlocked[4] = true;
		playerData.songs[0].mHighScore = 1234;
		playerData.saveSettings();
		playerData.saveEquipment();
		playerData.saveBillings();
		// A second Play on the first one's prefs file reads back what the three save calls wrote.
		Play second = new Play(first.prefs);
		second.Run("1 end");
		Assert.Equal(0.3f, Vars.soundLevel);
		Assert.Equal(2, Vars.capSerial);
		Assert.True(Vars.songUnlocked[4]);
		Assert.Equal(1234f, playerData.songs[0].mHighScore);
	}

	[Fact]
	public void FirstPlayLeavesForThePrologueAndSavesTheUnlocks()
	{
		Play p = new Play();
		string log = p.Run("1 tap Avatar\n3.4 end");
		// Loading is not reached by 3.4 s but is by 3.6 s, after the avatar tap at 1 s.
		Assert.DoesNotContain("== scene Loading", log);
		log = p.Run("3.6 end");
		Assert.Contains("== scene Loading", log);
		Assert.Equal(6, Loading_Manager.theSceneToLoad);
		Assert.Equal(10, Story_controller_ver2.whereToGo);
		Assert.Equal(2, TutorialControl.tutorialReturnScene);
		// Prefs lines are key, tab, value, so both unlock flags were saved as 1.
		Assert.Contains("songUnlocked0\t1", File.ReadAllText(p.prefs));
		Assert.Contains("tutorialUnlocked0\t1", File.ReadAllText(p.prefs));
	}

	[Fact]
	public void LaterPlayLeavesForTheSongbook()
	{
		string prefs = Path.GetTempFileName();
		// A saved storyLoaded0 of 1 sends the avatar tap to the songbook, scene 2.
		File.WriteAllText(prefs, "storyLoaded0\t1\n");
		Play p = new Play(prefs);
		p.Run("1 tap Avatar\n3.6 end");
		Assert.Equal(2, Loading_Manager.theSceneToLoad);
		Assert.Equal(1, Book_Anim_MList.fromMList);
	}

	[Fact]
	public void OpenListBlocksTheAvatarAndItsEntriesLeave()
	{
		Play p = new Play();
		p.Run("1 tap ButtonList\n1.5 tap Avatar\n4.5 end");
		Assert.Equal("Main_List", Application.loadedLevelName);
		p.Run("5 tap GalleryEntry\n5.1 end");
		Assert.Equal("Loading", Application.loadedLevelName);
		Assert.Equal(5, Loading_Manager.theSceneToLoad);
	}

	[Fact]
	public void DuplicatePlayerDataRelocksAndDestroysItself()
	{
		Play p = new Play();
		p.Run("1 tap Avatar\n3.6 end");
		playerData.storyLoaded[0] = true;
		// Reloading Main_List after the first play brings a second PlayerData, which clears these
		// flags and destroys itself, leaving one PlayerData and one FPS.
		p.Run("4 scene Main_List\n4.2 end");
		Assert.False(Vars.tutorialUnlocked[0]);
		Assert.False(playerData.storyLoaded[0]);
		Assert.Equal(0, Book_Anim_MList.firstTimeToSongList);
		Assert.Single(Engine.objects.FindAll(o => o.name == "PlayerData"));
		Assert.Single(Engine.objects.FindAll(o => o.name == "FPS"));
	}

	[Fact]
	public void LoadingHoldsOneSecondThenActivatesTheTarget()
	{
		Play p = new Play();
		Loading_Manager.theSceneToLoad = 1;
		p.Run("0.5 scene Loading\n1.45 end");
		Assert.Equal("Loading", Application.loadedLevelName);
		// Loading starts at 0.5 s and activates Main_List between 1.45 and 1.6 s.
		p.Run("1.6 end");
		Assert.Equal("Main_List", Application.loadedLevelName);
	}

	[Fact]
	public void TapEffectGoesAndHoldEffectFollowsTheFingerUntilRelease()
	{
		Play p = new Play();
		p.Run("1 touch 0 960 540\n1.2 touchmove 0 1060 540\n1.3 end");
		Assert.NotNull(GameObject.Find("TapEffect(Clone)"));
		// A 100-pixel move right from the screen centre puts the hold effect at x = 1.
		Assert.Equal(1f, GameObject.Find("HoldEffect(Clone)").transform.position.x, 3);
		p.Run("1.5 touchend 0\n2 end");
		// The hold effect outlasts the release at 1.5 s by over 0.5 s and is gone by 2.6 s.
		Assert.NotNull(GameObject.Find("HoldEffect(Clone)"));
		p.Run("2.6 end");
		Assert.Null(GameObject.Find("HoldEffect(Clone)"));
		Assert.Null(GameObject.Find("TapEffect(Clone)"));
	}
}
