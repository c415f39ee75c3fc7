/*
 * Drives a song-selection book. Each frame it reads the pointer, flips between two pages, plays a
 * preview of the chosen song, and starts a game after two taps on the page. The current choice
 * lives in the shared playerData.tempSerial, packed as song * 4 + difficulty over 48 values, so
 * the song is tempSerial / 4 and the country group is tempSerial / 12. Update handles the
 * animation lock, the side board and the idle hint. LateUpdate then handles the quick-selection
 * release, start taps, shortcut buttons and page turns. A flip sets the static animating flag, and
 * a delayed Invoke of resumeAnim clears it.
 */
using UnityEngine;
using UnityEngine.UI;

public class Book_Usage2 : MonoBehaviour {

	public AnimationClip[] bookAnims;
	private Vector3 mousePos;

	public GameObject bookUp;
	public GameObject page01;
	public GameObject page02;

	/// <summary>
	/// Counts taps on the page area toward starting a game, and two start it. A page flip, a tap
	/// outside or a long press resets it to 0, and Page_Info lights a lamp while it is above 0.
	/// </summary>
	public int getToStartPhase;

	/// <summary>
	/// Tells which page object shows the current song (1 or 2). Each flip writes the new song into
	/// the other page, so the two alternate.
	/// </summary>
	public int tempPage;

	public AudioClip[] theSongs;
	public AudioClip[] SEs;

	bool shownMusic;

	/// <summary>
	/// Shared input lock, set when a flip, board move or start tap begins and cleared by resumeAnim
	/// after a delay. LateUpdate skips all input while it is true.
	/// </summary>
	public static bool animating;
	public bool thatAnimating;// for me

	float timer;

	public int tempSongSerial;

	public Transform[] countryTags;
	public Vector3[] countryTagPos;

	public static bool billing;
	public bool thatBilling;
	public GameObject billingManager;

	public RectTransform leftFloatingBoard;
	public Image rank;
	public Sprite[] ranks;


	//0: closed 1: left board open 3: quick selection
	public static int floating;
	public QSongSelection QSongSelection;
	public diffChoices diffChoiceInMainCam;
	public Text highScore;

	/// <summary>
	/// Screen-pixel positions of the last press and release. A swipe is recognised when they are
	/// more than 150 pixels apart.
	/// </summary>
	public Vector3 pressPos;
	public Vector3 loosePos;

	bool flipping;


	playerData myPlayerData;

	float myVolume;
	float mySEVolume;

	/// <summary>
	/// Seconds spent unlocked without a flip. At 5 the start hint shows on both pages, and each
	/// flip resets it.
	/// </summary>
	float idleTime;
	bool GameStartHintActive;



	/// <summary>
	/// Copies the 12 song clips from the PlayerData object, starts the current song's preview and
	/// puts that song on page01, so page 1 is showing at start. The four country tag hit points sit
	/// at x 8.2, spaced 1.8 apart going down.
	/// </summary>
	void Start () {


		myPlayerData = GameObject.Find("PlayerData").GetComponent<playerData> ();

		for(int i=0;i<12;i++){
			theSongs [i] = myPlayerData.songsClip [i];
		}

		tempPage = 1;

		GetComponent<AudioSource> ().clip = theSongs [playerData.tempSerial / 4];
		GetComponent<AudioSource> ().Play();

		page01.GetComponent<Page_Info> ().mySongSerial = playerData.tempSerial / 4;


		countryTagPos [0] = new Vector3 (8.2f, 1.8f, 0);
		countryTagPos [1] = new Vector3 (8.2f, 0, 0);
		countryTagPos [2] = new Vector3 (8.2f, -1.8f, 0);
		countryTagPos [3] = new Vector3 (8.2f, -3.6f, 0);


		myVolume = Vars.soundLevel;
		mySEVolume = Vars.soundEffect;

		QSongSelection.myVolume = mySEVolume;


		GetComponent<AudioSource> ().volume = myVolume;

		animating = false;


	}

	
	void Update () {

		thatAnimating = animating;//for me
	


		checkIfFromMainList ();

		// Passes the negated camera z as depth, which gives the pointer's world point on the z = 0
		// plane for a camera on the negative z axis. The hit tests below compare against this
		// point.
		mousePos = Camera.main.ScreenToWorldPoint (new Vector3 (Input.mousePosition.x, Input.mousePosition.y, Camera.main.transform.position.z * -1));
		Debug.Log (mousePos);





		countryTagsAnim ();

		checkFloatingBoard ();

		// While locked, the release position is set back to the press position, so a drag that
		// ends during a flip cannot count as a swipe later. Billing mutes the preview and shows
		// its manager, and the frame ends before the idle count.
		if (animating || billing) {

			loosePos = pressPos;

			if (billing) {
				GetComponent<AudioSource> ().mute = true;
				billingManager.SetActive (true);
			}

			return;

		} else {

			//GameStartHint
			if(!GameStartHintActive){
				// Counts only unlocked frames. The hint turns on once, after 5 seconds, and stays
				// until a flip clears GameStartHintActive.
				idleTime += Time.deltaTime;
				if(idleTime >= 5f){
					GameStartHintActive = true;
					page01.GetComponent<Page_Info>().StartHintActive(true);
					page02.GetComponent<Page_Info>().StartHintActive(true);
				}
			}

		}


		if(!billing)
			GetComponent<AudioSource> ().mute = false;

	}

	/// <summary>
	/// Runs after Update, so it sees the floating state that checkFloatingBoard set this frame.
	/// </summary>
	void LateUpdate () {
		if (animating || billing) {
			return;
		} else {

			// Releasing during quick selection jumps to the song picked there and keeps the
			// current difficulty. Picking the serial already chosen skips the flip, and in either
			// case the difficulty control is re-enabled and the list closes.
			if (Input.GetMouseButtonUp (0) && floating == 3) {

				if (playerData.tempSerial == QSongSelection.getSerial () * 4 + diffChoiceInMainCam.difficulty) {
					
				} else {

					if (tempPage == 2) {
						page01.GetComponent<Page_Info> ().mySongSerial = playerData.tempSerial / 4;
					}

					GetComponent<Animation>().Play (bookAnims [1].name);
					animating = true;
					Invoke ("resumeAnim", 1f);

					// Example: list song 7 with difficulty 2 gives serial 30. If song 7 is locked,
					// the loop steps 4 at a time, wrapping past 47 back to the start, until it
					// reaches an unlocked song.
					playerData.tempSerial = QSongSelection.getSerial () * 4 + diffChoiceInMainCam.difficulty;

					while (!Vars.songUnlocked [playerData.tempSerial / 4]) {

						playerData.tempSerial += 4;
						if (playerData.tempSerial > 47) {
							playerData.tempSerial -= 48;
						}
					}

					GetComponent<AudioSource> ().clip = theSongs [playerData.tempSerial / 4];
					GetComponent<AudioSource> ().Play();
					GetComponent<AudioSource> ().PlayOneShot (SEs [2], mySEVolume);



					page02.GetComponent<Page_Info> ().mySongSerial = playerData.tempSerial / 4;
					page02.GetComponent<Page_Info> ().myTurn = true;


					tempPage = 2;


					idleTime = 0f;
					GameStartHintActive = false;
					page01.GetComponent<Page_Info>().StartHintActive(false);
					page02.GetComponent<Page_Info>().StartHintActive(false);

					Debug.Log ("flipping by QS");

				}
					
					diffChoiceInMainCam.enabled = true;
					floating = 0;

				
			}

			// else: the release that closed the list is not also taken as a swipe or an arrow.
			else if (floating == 0) {
				
				// Start taps are checked first. With difficulty 3 chosen, shortcut buttons and
				// page turns are skipped.
				getToStart ();

				if (diffChoiceInMainCam.difficulty == 3) {
					return;
				}

				otherButtons ();
				changePage ();
			}
		
		}
	}

	/// <summary>
	/// Handles the left score board and the long press that opens quick selection, then updates the
	/// rank badge and slides the board. A press within 1.3 units of (-4.4, -4) opens the board. Any
	/// other press closes the board if it is open, with a 0.5 second lock.
	/// </summary>
	private void checkFloatingBoard(){
		
		if (!billing) {
			
			if (Input.GetMouseButtonDown (0)) {
				timer = 0f;
				if (Vector3.Distance (mousePos, new Vector3(-4.4f,-4f,0f)) < 1.3 || (Input.touchCount>0&&Vector3.Distance (new Vector3(Input.GetTouch (0).position.x,Input.GetTouch (0).position.y,0f), new Vector3(-4.4f,-4f,0f)) < 1.3)){
					floating = 1;
					highScore.text = ((int)playerData.songs[playerData.tempSerial].mHighScore).ToString();
					animating = true;
					Invoke ("resumeAnim", 0.5f);
				} else if (floating == 1){
					animating = true;
					Invoke ("resumeAnim", 0.5f);

					floating = 0;

				} else {
					floating = 0;
				}
			}

		
			// Holding the button while unlocked counts time from the last press. Past 0.5 seconds
			// with nothing open, quick selection opens, start taps reset and the difficulty
			// control is disabled until release.
			if (Input.GetMouseButton (0) && !animating) {
				timer += Time.deltaTime;
				QSongSelection.timer = timer;
				if(timer>0.5f&&floating==0){
					GetComponent<AudioSource> ().PlayOneShot (SEs [1], mySEVolume);
					floating = 3;
					getToStartPhase = 0;
					diffChoiceInMainCam.enabled = false;

				}
			}
			
		}

		// The rank comes from high score over max score. Below 0.5 there is no badge. Above 0.97
		// it uses ranks[0], above 0.9 ranks[1], above 0.8 ranks[2], above 0.7 ranks[3], and
		// ranks[4] otherwise. Example: 0.85 gives ranks[2].
		if (playerData.songs [playerData.tempSerial].mHighScore / playerData.songs [playerData.tempSerial].mMaxScore < 0.5) {
			rank.enabled = false;
		} else {

			rank.enabled = true;

			if (playerData.songs [playerData.tempSerial].mHighScore / playerData.songs [playerData.tempSerial].mMaxScore > 0.97) {
				rank.sprite = ranks [0];
			} else if (playerData.songs [playerData.tempSerial].mHighScore / playerData.songs [playerData.tempSerial].mMaxScore > 0.9) {
				rank.sprite = ranks [1];
			} else if (playerData.songs [playerData.tempSerial].mHighScore / playerData.songs [playerData.tempSerial].mMaxScore > 0.8) {
				rank.sprite = ranks [2];
			} else if (playerData.songs [playerData.tempSerial].mHighScore / playerData.songs [playerData.tempSerial].mMaxScore > 0.7) {
				rank.sprite = ranks [3];
			} else {
				rank.sprite = ranks [4];
			}

		}

		// Slides the board at 800 local units per second, to x -823 when open and back to -1120
		// otherwise.
		if (floating == 1) {
			leftFloatingBoard.localPosition = Vector3.MoveTowards (leftFloatingBoard.localPosition, new Vector3 (-823f,-300f,0), Time.deltaTime*800f);
		} else {
			leftFloatingBoard.localPosition = Vector3.MoveTowards (leftFloatingBoard.localPosition, new Vector3 (-1120f, -300f, 0f), Time.deltaTime*800f);
		}

	}


	//when come back from LV1~10, play animation of opening book.
	private void checkIfFromMainList(){
		// Resets the flag so the opening plays only once. The animation stops and input unlocks
		// after the length of the openBook clip. Otherwise the cover rotation is set again every
		// frame.
		if (Book_Anim_MList.fromMList == 1) {
			Book_Anim_MList.fromMList = 0;
			GetComponent<Animation> ().Play (bookAnims [0].name);
			Invoke ("stopAnim", GetComponent<Animation>().GetClip("openBook").length);
			animating = true;
			Invoke ("resumeAnim", GetComponent<Animation>().GetClip("openBook").length);

		} else {
			bookUp.transform.rotation = Quaternion.Euler (new Vector3(-180, -40, 0));
		}
	}

	private void stopAnim(){
		GetComponent<Animation> ().Stop ();
	}

	/// <summary>
	/// Handles the button in the box x 7.2 to 8.8, y 3.2 to 4.8, which loads the Loading scene with
	/// target 1, and the four country tags.
	/// </summary>
	private void otherButtons(){
		if (animating) {
			return;
		}

		if (Input.GetMouseButtonDown (0)) {
			if (mousePos.x > 7.2 && mousePos.x < 8.8 && mousePos.y > 3.2 && mousePos.y < 4.8) {
				Application.LoadLevelAsync ("Loading");
				Loading_Manager.theSceneToLoad = 1;
			} else {
				for (int i = 0; i < 4; i++) {
					// A tag within 0.7 units works only if the first song of its country (index i
					// * 3) is unlocked. It jumps to that song at the current difficulty: for
					// example, tag 2 with difficulty 1 gives serial 25, song 6.
					if (Vector3.Distance (mousePos, countryTagPos [i]) < 0.7f && Vars.songUnlocked [i * 3]) {

						if (tempPage == 2) {
							page01.GetComponent<Page_Info> ().mySongSerial = playerData.tempSerial / 4;
						}

						GetComponent<Animation>().Play (bookAnims [1].name);
						animating = true;
						Invoke ("resumeAnim", 1f);

						playerData.tempSerial = i * 12 + diffChoiceInMainCam.difficulty;

						GetComponent<AudioSource> ().clip = theSongs [playerData.tempSerial / 4];
						GetComponent<AudioSource> ().Play ();
						GetComponent<AudioSource> ().PlayOneShot (SEs [2], mySEVolume);
						GetComponent<AudioSource> ().PlayOneShot (SEs [3], mySEVolume);

						page02.GetComponent<Page_Info> ().mySongSerial = playerData.tempSerial / 4;
						page02.GetComponent<Page_Info> ().myTurn = true;


						tempPage = 2;

						idleTime = 0f;
						GameStartHintActive = false;
						page01.GetComponent<Page_Info>().StartHintActive(false);
						page02.GetComponent<Page_Info>().StartHintActive(false);

						Debug.Log ("flipping by countryButton");

					}
				}

			}
		}
	}

	/// <summary>
	/// Turns pages on release. A drag over 150 pixels inside world x -8.5 to 6 flips by direction.
	/// Otherwise a release left of x -8.5 or between x 6 and 7 acts as an arrow.
	/// </summary>
	private void changePage(){


		if (animating) {
			return;
		}

		if(Input.GetMouseButtonDown(0)){
			flipping = true;
			pressPos = Input.mousePosition;
			loosePos = pressPos;
		}
		if (Input.GetMouseButtonUp (0)) {
			// After a start tap the release is not recorded, so the distance stays 0 and no swipe
			// is detected.
			if (getToStartPhase == 0) {
				loosePos = Input.mousePosition;
			}
			//if slide
			if (Vector3.Distance (pressPos, loosePos) > 150 && mousePos.x > -8.5 && mousePos.x < 6) {
				if (flipping) {
					// Dragging leftward moves ahead with pageUp, and dragging rightward goes back
					// with pageDown.
					if ((pressPos.x) > loosePos.x) {
						pageUp ();
					} else {
						pageDown ();
					}

					idleTime = 0f;
					GameStartHintActive = false;
					page01.GetComponent<Page_Info>().StartHintActive(false);
					page02.GetComponent<Page_Info>().StartHintActive(false);

					Debug.Log ("flipping by slide");
					flipping = false;
				}
				//if clicked leftArrow
			} else if (mousePos.x < -8.5) {
				pageDown ();

				idleTime = 0f;
				GameStartHintActive = false;
				page01.GetComponent<Page_Info>().StartHintActive(false);
				page02.GetComponent<Page_Info>().StartHintActive(false);

				Debug.Log ("flipping by leftArrow");
				//if clicked rightArrow
			} else if (mousePos.x < 7 && mousePos.x > 6) {
				pageUp ();

				idleTime = 0f;
				GameStartHintActive = false;
				page01.GetComponent<Page_Info>().StartHintActive(false);
				page02.GetComponent<Page_Info>().StartHintActive(false);

				Debug.Log ("flipping by rightArrow");
			}
			// Resets the release so the next release starts from zero distance.
			loosePos = pressPos;
		}
	}

	/// <summary>
	/// Steps back one song and keeps the difficulty: tempSerial minus 4, wrapping below 0 by adding
	/// 48 (for example, 2 becomes 46). It skips locked songs and shows the result on page01 with
	/// the backward animation.
	/// </summary>
	private void pageDown(){

		getToStartPhase = 0;

		// On page 1, page02 first takes the old song, and then page01 gets the new one.
		if (tempPage == 1) {
			page02.GetComponent<Page_Info> ().mySongSerial = playerData.tempSerial / 4;
		} else {
			page02.GetComponent<Page_Info> ().myTurn = false;
		}

		GetComponent<Animation>().Play (bookAnims [2].name);
		animating = true;
		Invoke ("resumeAnim", 1f); 

		playerData.tempSerial -= 4;
		if (playerData.tempSerial < 0) {
			playerData.tempSerial += 48;
		}

		while(!Vars.songUnlocked [playerData.tempSerial / 4]){
			
			playerData.tempSerial -= 4;
			if(playerData.tempSerial < 0){
				playerData.tempSerial += 48;
			}
		}

		GetComponent<AudioSource> ().clip = theSongs [playerData.tempSerial / 4];
		GetComponent<AudioSource> ().Play ();
		GetComponent<AudioSource> ().PlayOneShot (SEs [2], mySEVolume);


		page01.GetComponent<Page_Info> ().mySongSerial = playerData.tempSerial / 4;
		page01.GetComponent<Page_Info> ().myTurn = true;

		tempPage = 1;
	}

	/// <summary>
	/// Steps ahead one song: tempSerial plus 4, wrapping above 47 by subtracting 48 (for example,
	/// 45 becomes 1). It skips locked songs and shows the result on page02 with the forward
	/// animation. If page 2 was showing, page01 first takes the old song.
	/// </summary>
	private void pageUp(){

		getToStartPhase = 0;
		if (tempPage == 2) {
			page01.GetComponent<Page_Info> ().mySongSerial = playerData.tempSerial / 4;
		}

		GetComponent<Animation>().Play (bookAnims [1].name);
		animating = true;
		Invoke ("resumeAnim", 1f);

		playerData.tempSerial += 4;
		if (playerData.tempSerial > 47) {
			playerData.tempSerial -= 48;
		}

		while(!Vars.songUnlocked [playerData.tempSerial / 4]){

			playerData.tempSerial += 4;
			if(playerData.tempSerial > 47){
				playerData.tempSerial -= 48;
			}
		}

		GetComponent<AudioSource> ().clip = theSongs [playerData.tempSerial / 4];
		GetComponent<AudioSource> ().Play ();
		GetComponent<AudioSource> ().PlayOneShot (SEs [2], mySEVolume);



		page02.GetComponent<Page_Info> ().mySongSerial = playerData.tempSerial / 4;
		page02.GetComponent<Page_Info> ().myTurn = true;

		tempPage = 2;

	}

	/// <summary>
	/// Moves the tag of the current country (tempSerial / 12) toward local x 23.5 and the others
	/// toward 22. Each frame covers a fraction of the gap equal to 5 times the frame time.
	/// </summary>
	private void countryTagsAnim(){
		for (int i = 0; i < 4; i++) {
			if (i == playerData.tempSerial / 12) {
				countryTags [i].localPosition = Vector3.Lerp (countryTags [i].localPosition, new Vector3(23.5f,countryTags [i].localPosition.y,countryTags [i].localPosition.z), Time.deltaTime * 5f);
			} else {
				countryTags [i].localPosition = Vector3.Lerp (countryTags [i].localPosition, new Vector3(22f,countryTags [i].localPosition.y,countryTags [i].localPosition.z), Time.deltaTime * 5f);
			}
		}
	}

	private void resumeAnim(){
		animating = false;
	}

	private void replayAnim(){
		GetComponent<Animation>().Play (bookAnims [1].name);
	}

	/// <summary>
	/// A press inside world x -8 to 5.6, y -1.4 to 4.9 counts as a start tap with a 0.5 second
	/// lock, and a press elsewhere resets the count. The second counted tap calls
	/// prepareToStartGame.
	/// </summary>
	private void getToStart(){
		if (Input.GetMouseButtonDown(0)) {
			if (mousePos.x > -8 && mousePos.x < 5.6 && mousePos.y > -1.4 && mousePos.y < 4.9) {
				GetComponent<AudioSource> ().PlayOneShot (SEs [0], mySEVolume);

				getToStartPhase ++;
				animating = true;
				Invoke ("resumeAnim", 0.5f);
			}
			else{
				getToStartPhase = 0;
			}
			if (getToStartPhase == 2) {
				prepareToStartGame ();
			}
		}
	}

	/// <summary>
	/// If the tutorial for the song's mDiff is unlocked, loads the game through the Loading scene
	/// with target 3. Otherwise it picks the first locked tutorial among 1 and 2, or 3 if both are
	/// unlocked, and loads target 10. Example: mDiff 3 with tutorial 1 locked gives currentTutorial
	/// 1 and tutorials 2.
	/// </summary>
	private void prepareToStartGame(){

		if(Vars.tutorialUnlocked[playerData.songs[playerData.tempSerial].mDiff]){

			animating = false;

			Application.LoadLevelAsync("Loading");
			Loading_Manager.theSceneToLoad = 3;

		}else{

			if(!Vars.tutorialUnlocked[1]){
				TutorialControl.currentTutorial = 1;
			}else if(!Vars.tutorialUnlocked[2]){
				TutorialControl.currentTutorial = 2;
			}else{
				TutorialControl.currentTutorial = 3;
			}

			playerData.tutorials = playerData.songs[playerData.tempSerial].mDiff-TutorialControl.currentTutorial;

			TutorialControl.fromSongList = true;
			animating = false;

			Application.LoadLevelAsync("Loading");
			Loading_Manager.theSceneToLoad = 10;

		}


	}

}
