using UnityEngine;

/// <summary>
/// Global game state shared across scenes; array sizes match the loops in playerData that load and
/// save them.
/// </summary>
public static class Vars
{
	public static bool[] songUnlocked = new bool[12];
	public static int Scene;
	public static int gameMode;
	public static bool[] equipmentAchieved = new bool[8];
	public static bool[] tutorialUnlocked = new bool[8];
	public static bool[] mNMEnabled = new bool[12];
	public static float soundLevel;
	public static float soundEffect;
	public static float brightness;
	public static float offset;
	public static float noteSpeed;
	public static int storyProgress;
	public struct music
	{
		public string mName;
		public string mArtist;
		public float mBPM;
		public int mDiff;
		public int mLevel;
		public int mNoteLength;
		
		public float mHighScore;
		public float mMaxScore;
		public int mAchievement;
		public string mBoardSet;

		/// <summary>
		/// highScore and maxScore are ignored; scores start at 0 of 1 and are filled by loadScores.
		/// </summary>
		public music(string name, string artist, int bpm, int diff, int level, int noteLength, float highScore, float maxScore, int achievement, string boardSet)
		{
			mName = name;
			mArtist = artist;
			mBPM = bpm;
			mDiff = diff;
			mLevel = level;
			mNoteLength = noteLength;
			mHighScore = 0;
			mMaxScore = 1;
			mAchievement = achievement;
			mBoardSet = boardSet;

		}
	}
	/// <summary>
	/// Both fields are private with no members, so this struct holds no usable data.
	/// </summary>
	public struct plot
	{
		private int pMusic;
		private int pParagraph;
	}


	//determine the sorting way of song list
	//0:sort by name(default)
	//1:sort by level
	//2:sort by artist
	//3:sort by bpm
	//4:sort by achievement
	public static int[] sortedTracks;
	public static int sortingMethod;

	public static int selectedMusic;

	public static int selectedDiff;

	public static int capSerial;
	public static int clothSerial;

	//Total count of audio that being played in song success scene (For easily check)
	public static int equipmentTotalCnt;
}
