using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Plays the selected chart on the 24-cell board: loads the chart of playerData.tempSerial, plays
/// its song and spawns each note line noteSpeed ahead of its time (shifted by Vars.offset), then
/// hands the results to the songbook. A note line is "TIME,KIND,CELL[,ARGS]": T tap, H hold
/// (seconds), S slide, M multi-tap (taps), X stretch (direction, x cells, y cells), R reset.
/// </summary>
public class board_Controller : MonoBehaviour
{
	public Vars.music song;
	public bool songSetReady;
	public float timeSinceSongStart;
	public GameObject[] temp;

	public GameObject note;
	public GameObject slideNote;
	public GameObject multiTapNote;
	public GameObject hintNote;
	public GameObject note03;
	public GameObject resetNote;

	string[] noteLines;
	int nextNote;
	float beat;
	bool ended;
	TimeOut gameTimeOut;
	AudioSource songSource;
	playerData myPlayerData;

	void Start ()
	{
		gameTimeOut = GameObject.FindGameObjectWithTag ("timeOut").GetComponent<TimeOut> ();
		songSource = GetComponent<AudioSource> ();
		myPlayerData = GameObject.Find ("PlayerData").GetComponent<playerData> ();
		songSource.clip = myPlayerData.songsClip[playerData.tempSerial / 4];
		StartCoroutine (LoadChart ());
	}

	IEnumerator LoadChart ()
	{
		WWW w = new WWW (Application.streamingAssetsPath + "/" + myPlayerData.getSongPath (playerData.tempSerial) + ".txt");
		yield return w;

		string[] str = w.text.Split ('\n');
		noteLines = new string[str.Length - 14];
		System.Array.Copy (str, 14, noteLines, 0, noteLines.Length);
		song = playerData.songs[playerData.tempSerial];
		// 1000 points a judgement: a multi-tap is judged once a tap, a stretch not at all.
		float judgements = 0;
		foreach (string line in noteLines)
		{
			string[] args = line.Split (',');
			string kind = args[1].Trim ();
			judgements += kind == "M" ? int.Parse (args[3]) : kind == "X" ? 0 : 1;
		}
		song.mMaxScore = 1000f * judgements;
		playerData.songs[playerData.tempSerial].mMaxScore = song.mMaxScore;
		beat = 60f / song.mBPM;

		songSource.Play ();
		songSetReady = true;
	}

	void Update ()
	{
		if (!songSetReady)
			return;
		if (gameTimeOut.paused == 1)
		{
			songSource.Pause ();
			return;
		}
		songSource.UnPause ();
		timeSinceSongStart += Time.deltaTime;

		// A note is due noteSpeed before its time, shifted by the offset as PlayMetronome's test does.
		while (nextNote < noteLines.Length && timeSinceSongStart + Vars.noteSpeed / 1000 - Vars.offset > float.Parse (noteLines[nextNote].Split (',')[0]))
		{
			spawnNote (noteLines[nextNote].Split (','));
			nextNote++;
		}

		if (timeSinceSongStart > songSource.clip.length && !ended)
		{
			ended = true;
			Score.highscore = Mathf.Max (Score.score, playerData.songs[playerData.tempSerial].mHighScore);
			Book_Usage2.billing = true;
			Application.LoadLevel ("Loading");
			Loading_Manager.theSceneToLoad = 2;
		}
	}

	void spawnNote (string[] line)
	{
		string kind = line[1].Trim ();
		int cell = int.Parse (line[2]);
		int startTime = (int)(float.Parse (line[0]) * 1000);

		// On a stretched block the note takes the whole block and counts as transformed.
		button_Transform block = temp[cell].GetComponent<button_Transform> ();
		if (block.myLeader)
			block = block.myLeader;
		bool big = block.enlargeProgress >= 0.8f;
		Vector3 pos = big ? block.getTransformEndPos () : temp[cell].transform.localPosition;
		Vector2 size = big ? block.getNoteSize () : Vector2.one;

		switch (kind)
		{
		case "T":
		case "H":
		case "R":
			GameObject go = place (kind == "R" ? resetNote : note, pos);
			go.GetComponent<NoteBehavior> ().xSize = size.x;
			go.GetComponent<NoteBehavior> ().ySize = size.y;
			go.GetComponent<note_SelfCheck> ().transformSuceeded = big;
			if (kind == "H")
			{
				go.GetComponent<note_SelfCheck> ().buttonType = 2;
				go.GetComponent<NoteBehavior> ().isLongNote = true;
				go.GetComponent<NoteBehavior> ().holdMaxTime = float.Parse (line[3]);
			}
			if (kind == "R")
				go.GetComponent<resetBoard> ().myStartTime = startTime;
			break;
		case "S":
			place (slideNote, pos).GetComponent<slideNote_SelfCheck> ().transformSuceeded = big;
			break;
		case "M":
			multiTapNote_Behavior multi = place (multiTapNote, pos).GetComponent<multiTapNote_Behavior> ();
			multi.setNote (beat, int.Parse (line[3]), size);
			multi.transFormSuceeded = big;
			break;
		case "X":
			stretch (cell, int.Parse (line[3]), int.Parse (line[4]), int.Parse (line[5]), startTime);
			break;
		}
	}

	// Claims the block of cells that grows from the leader cell in direction dir (1 right and
	// down, 2 left and down, 3 right and up, 4 left and up) and marks where to touch and drag.
	void stretch (int cell, int dir, int xLimit, int yLimit, int startTime)
	{
		button_Transform leader = temp[cell].GetComponent<button_Transform> ();
		int xStep = dir == 1 || dir == 3 ? 1 : -1;
		int yStep = dir == 1 || dir == 2 ? 1 : -1;
		for (int x = 0; x < xLimit; x++)
		{
			for (int y = 0; y < yLimit; y++)
			{
				button_Transform b = temp[cell + x * xStep + y * yStep * 6].GetComponent<button_Transform> ();
				b.myLeader = leader;
				b.allowToEnlarge = 2;
				b.myTransAccessStartTime = startTime;
			}
		}
		leader.setMouseEndPos (leader.myStartPos, dir, xLimit, yLimit);

		leader.myHintNote = place (hintNote, temp[cell + (xLimit - 1) * xStep + (yLimit - 1) * yStep * 6].transform.localPosition);
		leader.myHintNote2 = place (hintNote, leader.myStartPos);
		leader.myHintNote.GetComponent<transformHintSelfCheck> ().myBeat = beat;
		leader.myHintNote2.GetComponent<transformHintSelfCheck> ().myBeat = beat;
		place (note03, leader.myStartPos).GetComponent<noteSelfDestruct> ().myTransAccessStartTime = startTime;
	}

	GameObject place (GameObject prefab, Vector3 localPos)
	{
		GameObject go = (GameObject)Instantiate (prefab);
		go.transform.SetParent (temp[0].transform.parent, false);
		go.transform.localPosition = localPos;
		return go;
	}
}
