/*
 * Keeps the song table and saved progress in statics on one object that survives scene loads.
 * Start fills the 48 chart names, starts a coroutine that reads each chart's header into songs,
 * and restores settings and unlock flags from PlayerPrefs. songSetReady turns true when that loop
 * ends, and only then does Update start story chapters as the selected serial reaches certain
 * songs. The static save methods write the current song's scores, unlocks, settings and equipment
 * back to PlayerPrefs.
 */
using System.Collections;
using UnityEngine;

public class playerData : MonoBehaviour
{
	/// <summary>
	/// The first instance keeps itself across scenes. Any later one clears the story and tutorial
	/// flags in memory, clears firstTimePlaying and destroys itself.
	/// </summary>
	private static GameObject Instence;
	private WWW w;

	private string[] str;

	//Save songs in music(struct)
	public static Vars.music[] songs;

	//Save songs name here
	private string[] names;

	//Shut the audio down
	public static bool songSetReady;

	//Deside the amount of songs.
	private int maxSerial;

	//control the num shows in Song_list scene
	public static int tempSerial;

	/// <summary>
	/// A copy of Vars.noteSpeed, refreshed each frame; thatSerial likewise copies tempSerial once
	/// songs are ready.
	/// </summary>
	public float noteSPD;

	//serial can be floats too.As long as can count up to 1,2,3, or 1,2,3,4 (dont need to count from 1), it is ok. The counting can be big or small numbers.
	public AudioClip[] songsClip;

	public int thatSerial;
	public TextAsset[] songsTxt;
	
	void Awake ()
	{
		if(Instence == null)
		{
			Instence = gameObject;
			DontDestroyOnLoad (Instence);
		}
		else
		{
			LockAllStorys();
			LockAllTutorials();
			firstTimePlaying = false;
			Destroy (gameObject);
		}
	}

	public static bool[] storyLoaded = new bool[4];

	public static int tutorials;

	public static bool EndingStory;
	public static bool firstTimePlaying;

	IEnumerator LoadSongDatas()
	{
		//This Method is to set all basic songs structs, the loop is base on how many songs exist.
		for (int i = 0; i < maxSerial; i ++)
		{
			// The -nm slots at i % 4 == 3, except 15, are not read; they get default scores and
			// difficulty 4.
			if(i == 3 || i == 7 || i == 11 || i == 19 || i == 23
			   || i == 27 || i == 31 || i == 35 || i == 39 || i == 43 || i == 47)
			{
				songs[i].mHighScore = 0;
				songs[i].mMaxScore = 1;
				songs[i].mDiff = 4;
			}
			else
			{
				string sPath = Application.streamingAssetsPath + "/" + names[i] + ".txt";
				w = new WWW (sPath);

				// The coroutine resumes on a later frame, so the rest of Start has already run
				// when parsing begins.
				yield return  w;

				str = w.text.Split ('\n');

				songs[i].mArtist = str[2].Split (':').GetValue(1).ToString ();
				songs[i].mBPM = int.Parse(str[5].Split (':').GetValue(1).ToString ());
				songs[i].mDiff = int.Parse (str[10].Split (':').GetValue(1).ToString ());
				// The prefix is the song number i / 4 + 1, zero-padded below 10: i = 13 gives
				// "04-" and i = 40 gives "11-".
				if(i < 36)
					songs[i].mName = "0" + (i/4 + 1) + "-" + str[1].Split (':').GetValue(1).ToString ();
				else
					songs[i].mName = (i/4 + 1) + "-" + str[1].Split (':').GetValue(1).ToString ();

				//Take care of the '\r'
				songs[i].mName = songs[i].mName.Substring(0, songs[i].mName.Length - 1);
				
				songs[i].mLevel = int.Parse(str[11].Split (':').GetValue(1).ToString ());
				songs[i].mBoardSet = str[9].Split (':').GetValue(1).ToString ();
				
				songs[i].mHighScore = 0;
				songs[i].mMaxScore = 1;
				// The line count minus 14; a 214-line file gives 200.
				songs[i].mNoteLength = str.Length - 14;
				// Saved scores replace the defaults set just above.
				loadScores(i);
			}
		}


		// Set only after the loop, so Update's story checks wait until every slot has been
		// handled.
		songSetReady = true;

		// Index 15 is the one NM chart that is loaded, so this logs its difficulty from the file.
		Debug.Log ("maxScore is " + songs[15].mDiff);
	}

	void Start ()
	{
		// The arrays must exist before setSongNames and the coroutine, which runs up to its first
		// file request inside StartCoroutine.
		tempSerial = 0;
		maxSerial = 48;
		names = new string[maxSerial];
		songs = new Vars.music[maxSerial];


		setSongNames ();
		StartCoroutine(LoadSongDatas());


		specialSettings ();

		loadOthers();
	}


	/// <summary>
	/// Does the same parsing from TextAssets in songsTxt, with no file requests. Null entries keep
	/// their defaults, and the single yield comes after every chart is parsed.
	/// </summary>
	IEnumerator IOSLoad()
	{
		for (int i = 0; i < maxSerial; i ++)
		{
			if(songsTxt[i] != null)
			{
				str = songsTxt[i].text.Split ('\n');
				
				songs[i].mArtist = str[2].Split (':').GetValue(1).ToString ();
				songs[i].mBPM = int.Parse(str[5].Split (':').GetValue(1).ToString ());
				songs[i].mDiff = int.Parse (str[10].Split (':').GetValue(1).ToString ());
				if(i < 36)
					songs[i].mName = "0" + (i/4 + 1) + "-" + str[1].Split (':').GetValue(1).ToString ();
				else
					songs[i].mName = (i/4 + 1) + "-" + str[1].Split (':').GetValue(1).ToString ();

				songs[i].mName = songs[i].mName.Substring(0, songs[i].mName.Length - 1);
				
				songs[i].mLevel = int.Parse(str[11].Split (':').GetValue(1).ToString ());
				songs[i].mBoardSet = str[9].Split (':').GetValue(1).ToString ();
				
				songs[i].mHighScore = 0;
				songs[i].mMaxScore = 1;
				songs[i].mNoteLength = str.Length - 14;
				loadScores(i);
			}
		}

		songSetReady = true;

		yield return 0;
	}

	void Update()
	{
		if (songSetReady == true)
		{
			thatSerial = tempSerial;
			// Each chapter starts once: its flag is set before the 0.3 s Invoke, so later frames
			// do not queue it again. tempSerial / 4 of 3, 6 or 9 covers serials 12 to 15, 24 to 27
			// and 36 to 39.
			if(storyLoaded[1] == false && tempSerial/4 == 3)
			{
				storyLoaded[1] = true;
				Invoke("loadStory1", 0.3f);

			}
			if(storyLoaded[2] == false && tempSerial/4 == 6)
			{
				storyLoaded[2] = true;
				Invoke("loadStory2", 0.3f);
				
			}
			if(storyLoaded[3] == false && tempSerial/4 == 9)
			{
				storyLoaded[3] = true;
				Invoke("loadStory3", 0.3f);
				
			}
		}
		noteSPD = Vars.noteSpeed;


	}

	void setSongNames ()
	{
		names[0 ] = "01-Cool Steel Breeze-easy";
		names[1 ] = "01-Cool Steel Breeze-normal";
		names[2 ] = "01-Cool Steel Breeze-hard";
		names[3 ] = "01-Cool Steel Breeze-nm";

		names[4 ] = "02-Odekake Biyori-easy";
		names[5 ] = "02-Odekake Biyori-normal";
		names[6 ] = "02-Odekake Biyori-hard";
		names[7 ] = "02-Odekake Biyori-nm";

		names[8 ] = "03-Caramel Koubou-easy";
		names[9 ] = "03-Caramel Koubou-normal";
		names[10] = "03-Caramel Koubou-hard";
		names[11] = "03-Caramel Koubou-nm";

		names[12] = "04-Harvest Festival-easy";
		names[13] = "04-Harvest Festival-normal";
		names[14] = "04-Harvest Festival-hard";
		names[15] = "04-Harvest Festival-nm";

		names[16] = "05-Sweet Sweet Cake-easy";
		names[17] = "05-Sweet Sweet Cake-normal";
		names[18] = "05-Sweet Sweet Cake-hard";
		names[19] = "05-Sweet Sweet Cake-nm";

		names[20] = "06-Life is a Party-easy";
		names[21] = "06-Life is a Party-normal";
		names[22] = "06-Life is a Party-hard";
		names[23] = "06-Life is a Party-nm";

		names[24] = "07-Yorokobi no Shiroimichi-easy";
		names[25] = "07-Yorokobi no Shiroimichi-normal";
		names[26] = "07-Yorokobi no Shiroimichi-hard";
		names[27] = "07-Yorokobi no Shiroimichi-nm";

		names[28] = "08-Shoka no Shasouyori-easy";
		names[29] = "08-Shoka no Shasouyori-normal";
		names[30] = "08-Shoka no Shasouyori-hard";
		names[31] = "08-Shoka no Shasouyori-nm";

		names[32] = "09-HaruKaze-easy";
		names[33] = "09-HaruKaze-normal";
		names[34] = "09-HaruKaze-hard";
		names[35] = "09-HaruKaze-nm";

		names[36] = "10-GekkaRanbu-easy";
		names[37] = "10-GekkaRanbu-normal";
		names[38] = "10-GekkaRanbu-hard";
		names[39] = "10-GekkaRanbu-nm";

		names[40] = "11-Setsugekka-easy";
		names[41] = "11-Setsugekka-normal";
		names[42] = "11-Setsugekka-hard";
		names[43] = "11-Setsugekka-nm";

		names[44] = "12-YukyunoTokie-easy";
		names[45] = "12-YukyunoTokie-normal";
		names[46] = "12-YukyunoTokie-hard";
		names[47] = "12-YukyunoTokie-nm";
	}

	void specialSettings ()
	{
		//Do something when the game is finished.

	}

	void loadStory1 ()
	{
		// Loads the Loading scene and sets target scene 6 with chapter 1, section 0; loadStory2
		// and loadStory3 differ only in the chapter.
		Application.LoadLevel("Loading");
		Loading_Manager.theSceneToLoad = 6;
		Story_controller_ver2.currentChapter = 1;
		Story_controller_ver2.currentSection = 0;
		Story_controller_ver2.whereToGo = 2;
	}

	void loadStory2 ()
	{
		Application.LoadLevel("Loading");
		Loading_Manager.theSceneToLoad = 6;
		Story_controller_ver2.currentChapter = 2;
		Story_controller_ver2.currentSection = 0;
		Story_controller_ver2.whereToGo = 2;
	}

	void loadStory3 ()
	{
		Application.LoadLevel("Loading");
		Loading_Manager.theSceneToLoad = 6;
		Story_controller_ver2.currentChapter = 3;
		Story_controller_ver2.currentSection = 0;
		Story_controller_ver2.whereToGo = 2;
	}

	public static void saveBillings()
	{
		//Save scores and grades in gradeScene
		PlayerPrefs.SetFloat("song" + tempSerial.ToString () + "mhighScore", songs[tempSerial].mHighScore);
		// Keys embed the serial, such as "song5mMaxScore" for tempSerial 5, and must match
		// loadScores letter for letter.
		PlayerPrefs.SetFloat("song" + tempSerial.ToString () + "mMaxScore", songs[tempSerial].mMaxScore);
		//Use this when we printed charactorIllustration.
		PlayerPrefs.SetInt("song" + tempSerial.ToString () + "mAchievement", songs[tempSerial].mAchievement);

		// Flags are written only when true, so a flag saved as 1 is never set back to 0 here.
		for(int i = 0; i < 8; i ++)
		{
			if(Vars.equipmentAchieved[i] == true)
			{
				PlayerPrefs.SetInt("equipmentAchieved" + i.ToString(), 1);
			}
		}
		for(int i = 0; i < 12; i ++)
		{
			if(Vars.songUnlocked[i] == true)
			{
				PlayerPrefs.SetInt("songUnlocked" + i.ToString(), 1);
			}
		}

		PlayerPrefs.Save ();
	}


	public static void saveSettings ()
	{
		PlayerPrefs.SetFloat ("soundLevel", Vars.soundLevel);
		PlayerPrefs.SetFloat ("soundEffect", Vars.soundEffect);
		PlayerPrefs.SetFloat ("noteSpeed", Vars.noteSpeed);
		PlayerPrefs.SetFloat ("brightness", Vars.brightness);
		PlayerPrefs.Save ();

		// Also applies the effect volume at once to the BypassManager source.
		GameObject.FindGameObjectWithTag("BypassManager").GetComponent<AudioSource>().volume = Vars.soundEffect;
	}

	public static void saveEquipment()
	{
		PlayerPrefs.SetInt("capSerial", Vars.capSerial);
		PlayerPrefs.SetInt("clothSerial", Vars.clothSerial);
		PlayerPrefs.Save ();
	}
	

	//I just use mHighScore and mMaxScore in Score struct because it shows the relative score precentage same with the grid(SceneScore)
	//Better set mHighScore to mScore because it is the serial HighScore in mBilling, same the Vars things in game______________________
	void loadScores(int serial)
	{
		//Load values from database
		songs[serial].mHighScore = PlayerPrefs.GetFloat("song" + serial.ToString () + "mhighScore", 0);
		// Missing keys give high score 0, max score 1 and achievement 0, the same defaults
		// LoadSongDatas sets.
		songs[serial].mMaxScore = PlayerPrefs.GetFloat("song" + serial.ToString () + "mMaxScore", 1);
		songs[serial].mAchievement = PlayerPrefs.GetInt("song" + serial.ToString () + "mAchievement",0);
	}

	void loadOthers()
	{

		// Each flag is only raised from a saved 1 and never lowered, so flags already true in the
		// statics stay true.
		int temp = 0;
		temp = PlayerPrefs.GetInt("firstTimePlaying", 0);
		if(temp == 1)
			firstTimePlaying = true;

		for(int i = 0; i < 8; i ++)
		{
			temp = PlayerPrefs.GetInt("equipmentAchieved" + i.ToString(), 0);
			if (temp ==1)
			{
				Vars.equipmentAchieved[i] = true;
			}
		}
		for(int i = 0; i < 12; i ++)
		{
			temp = PlayerPrefs.GetInt("songUnlocked" + i.ToString(), 0);
			if (temp == 1)
			{
				Vars.songUnlocked[i] = true;
			}
		}
		for(int i = 0; i < 8; i ++)
		{
			temp = PlayerPrefs.GetInt("tutorialUnlocked" + i.ToString(), 0);
			if (temp == 1)
			{
				Vars.tutorialUnlocked[i] = true;
			}
		}
		for(int i = 0; i < 4; i ++)
		{
			temp = PlayerPrefs.GetInt("storyLoaded" + i.ToString(), 0);
			if (temp == 1)
			{
				storyLoaded[i] = true;
			}
		}

		temp = PlayerPrefs.GetInt("EndingStory", 0);
		if(temp == 1)
			EndingStory = true;

		// Defaults when nothing is saved: music 0.7, effects 0.5, note speed 650 ms, brightness
		// 0.6, offset 0.15 s.
		Vars.soundLevel = PlayerPrefs.GetFloat("soundLevel", 0.7f);
		Vars.soundEffect = PlayerPrefs.GetFloat("soundEffect", 0.5f);
		Vars.noteSpeed = PlayerPrefs.GetFloat("noteSpeed", 650);
		Vars.brightness = PlayerPrefs.GetFloat("brightness", 0.6f);
		Vars.offset = PlayerPrefs.GetFloat("offset", 0.15f);
		// Needs an object tagged BypassManager with an AudioSource in the scene.
		GameObject.FindGameObjectWithTag("BypassManager").GetComponent<AudioSource>().volume = Vars.soundEffect;

		Vars.capSerial = PlayerPrefs.GetInt("capSerial", 0);
		Vars.clothSerial = PlayerPrefs.GetInt("clothSerial", 0);
	}


	//This method is used to get the serial's audios' path
	//believe your path is correct. and if your method of getting them are all good, they should be good.
	public string getSongPath(int serial)
	{
		// Returns the base name only; LoadSongDatas adds the folder and ".txt".
		return names[serial];
	}


	void UnlockAllSongs ()
	{
		// Changes the flags in memory only; saveBillings is what writes them.
		for (int i = 0; i < 12; i ++)
		{
			Vars.songUnlocked[i] = true;
		}
	}

	void LockAllStorys ()
	{
		for(int i = 0; i < storyLoaded.Length; i ++)
		{
			storyLoaded[i] = false;
		}
		// Also sets Book_Anim_MList.firstTimeToSongList to 0. Nothing here is written to
		// PlayerPrefs, so saved story flags return on the next loadOthers.
		Book_Anim_MList.firstTimeToSongList = 0;
	}

	void LockAllTutorials ()
	{
		// Clears the flags in memory only; the saved tutorialUnlocked keys remain.
		for(int i = 0; i < 8; i ++)
		{
			Vars.tutorialUnlocked[i] = false;
		}
	}
}
