/*
 * Shows one book page and refreshes it every frame: song picture, name, best score percentage,
 * clear seal, achievement, level icons and equipment hint for the song in mySongSerial. Score data
 * is read at mySongSerial * 4 plus the current song's mDiff minus 1, so both pages follow the
 * difficulty chosen in the book. The page fades an NM layer in or out according to the difficulty
 * control, and it lights a start lamp while the book is counting start taps.
 */
using UnityEngine;
using UnityEngine.UI;

public class Page_Info : MonoBehaviour {

	public int mySongSerial;

	public Text testText;
	public SpriteRenderer startLight;
	public Sprite[] lights;

	public GameObject GameStartHint;

	public Book_Usage2 myBook;

	public Text scoreText;
	public SpriteRenderer songName;
	public Sprite[] songNames;
	public SpriteRenderer clearSeal;
	public SpriteRenderer achievementPic;
	public Sprite[] achievementPics;
	public SpriteRenderer equipmentHint;
	public Sprite[] equipmentHints;


	public bool myTurn;

	public bool mark;
	int tempSongSerial;

	public SpriteRenderer SongPic;
	public Sprite[] SongPics;

	public GameObject normalDiffIcons;
	public Image[] diffSerial;
	public Sprite[] diffSerials;

	//NM
	[Header("NM Reference")]
	public SpriteRenderer NMIcon;
	public GameObject NMBGP;

	float tempAlpha;

    /// <summary>
    /// Hides the normal difficulty icons when the current song has NM enabled and difficulty 3 is
    /// already chosen.
    /// </summary>
    void Start () {
		myTurn = true;

		if(Vars.mNMEnabled[playerData.tempSerial/4] && normalDiffIcons.GetComponent<diffChoices>().difficulty == 3){
			normalDiffIcons.SetActive(false);
		}

	}

	void Update () {

		// Example: page song 5 while the current song's mDiff is 2 gives serial 21.
		tempSongSerial = mySongSerial * 4 + playerData.songs[playerData.tempSerial].mDiff - 1;

		if (mark) {
			Debug.Log (tempSongSerial);
		}


		//equipmentAchieved
		if (mySongSerial == 1 && !Vars.equipmentAchieved [0]) {//maid
			equipmentHint.sprite = equipmentHints [1];
		} else if (mySongSerial == 2 && !Vars.equipmentAchieved [1]) {//kacho
			equipmentHint.sprite = equipmentHints [1];
		} else if (mySongSerial == 4 && !Vars.equipmentAchieved [2]) {//analyler
			equipmentHint.sprite = equipmentHints [1];
		} else if (mySongSerial == 5 && !Vars.equipmentAchieved [3]) {//analyle
			equipmentHint.sprite = equipmentHints [1];
		} else if (mySongSerial == 7 && !Vars.equipmentAchieved [4]) {//l78
			equipmentHint.sprite = equipmentHints [1];
		} else if (mySongSerial == 8 && !Vars.equipmentAchieved [5]) {//l79
			equipmentHint.sprite = equipmentHints [1];
		} else if (mySongSerial == 10 && !Vars.equipmentAchieved [6]) {//nachtigal
			equipmentHint.sprite = equipmentHints [1];
		} else if (mySongSerial == 11 && !Vars.equipmentAchieved [7]) {//cessana
			equipmentHint.sprite = equipmentHints [1];
		} else {
			equipmentHint.sprite = equipmentHints [0];
		}

		//NM
		if(Vars.mNMEnabled[mySongSerial]){
			NMIcon.enabled = true;
			if(normalDiffIcons.GetComponent<diffChoices>().difficulty == 3){
				if(tempAlpha <= 1){
					tempAlpha += Time.deltaTime * 4;
					for(int i=0;i<5;i++){
						NMBGP.transform.GetChild(i).GetComponent<SpriteRenderer>().color = new Color(1,1,1,tempAlpha);
					}
				}else{
					tempAlpha = 1.1f;
					NMBGP.transform.GetChild(2).GetComponent<SpriteRenderer>().color = new Color(1,1,1,(Mathf.PingPong(Time.time,1)));
				}
			}else{
				if(tempAlpha >= 0){
					tempAlpha -= Time.deltaTime * 4;
					for(int i=0;i<5;i++){
						NMBGP.transform.GetChild(i).GetComponent<SpriteRenderer>().color = new Color(1,1,1,tempAlpha);
					}
				}else{
					tempAlpha = -0.1f;
				}
			}

		}else{
			normalDiffIcons.SetActive(true);
			NMIcon.enabled = false;
			for(int i=0;i<5;i++){
				NMBGP.transform.GetChild(i).GetComponent<SpriteRenderer>().color = new Color(1,1,1,0);
			}
		}

		testText.text = mySongSerial.ToString ();

		// Shown as a percentage with two decimals: for example, 0.8532 gives 85.32%. The seal
		// appears above 0.6.
		scoreText.text = ((playerData.songs [tempSongSerial].mHighScore / playerData.songs [tempSongSerial].mMaxScore) * 100f).ToString("f2") + "%";
		songName.sprite = songNames [mySongSerial];
		SongPic.sprite = SongPics [mySongSerial];

		if (playerData.songs [tempSongSerial].mHighScore / playerData.songs [tempSongSerial].mMaxScore > 0.6) {

			clearSeal.enabled = true;

		} else {
			clearSeal.enabled = false;
		}

		if (playerData.songs [tempSongSerial].mAchievement > 0) {

			achievementPic.enabled = true;

			// mAchievement counts from 1, so it is shifted by one to index the sprite array.
			achievementPic.sprite = achievementPics [playerData.songs [tempSongSerial].mAchievement - 1];

		} else {
			achievementPic.enabled = false;
		}



		// Level icons for difficulties 0 to 2 of this song, using each one's mLevel as the sprite
		// index.
		for(int j=0;j<3;j++){
			diffSerial[j].sprite = diffSerials[playerData.songs[mySongSerial * 4 + j].mLevel];
		}




		if (myBook.getToStartPhase > 0) {
			startLight.enabled = true;
		} else {
			startLight.enabled = false;
		}

		// The lamp sprite follows the current difficulty, tempSerial % 4.
		startLight.sprite = lights [playerData.tempSerial % 4];

		if (!myTurn) {
			return;
		}

	}

	//shows or hides the hint that the game can be started
	public void StartHintActive(bool isActive){
		GameStartHint.SetActive (isActive);
	}
}
