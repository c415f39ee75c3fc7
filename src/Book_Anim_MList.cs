/*
 * On the Main_List scene, a click within 2.3 units of the avatar while no book is selected plays
 * the attached clip, disables the button manager and, 2.5 seconds later, leaves through the
 * Loading scene. While selectedBook is 1, Update eases the book toward a fixed pose and fades the
 * black mask in once it is nearly there. The static fields carry state into later scenes.
 */
using UnityEngine;

public class Book_Anim_MList : MonoBehaviour {
	public static int fromMList = 0;
	public static int firstTimeToSongList = 0;

	public Camera myCamera;

	Vector3 mousePos;
	public int selectedBook;
	public GameObject blackMask;
	public GameObject myAvatar;

	/// <summary>
	/// Starts fully transparent, and Start applies it so the mask stays hidden until the fade
	/// begins.
	/// </summary>
	Color maskColor = new Color32(0, 0, 0, 0);

	AsyncOperation op;
	bool pressed;

	public Button_Manager myButtonManager;
	
	void Start()
	{
		blackMask.GetComponent<SpriteRenderer> ().color = maskColor;
	}

	void Update() {
		mousePos = Camera.main.ScreenToWorldPoint (new Vector3 (Input.mousePosition.x, Input.mousePosition.y, myAvatar.transform.position.z - Camera.main.transform.position.z));
		GetComponent<AudioSource> ().volume = Vars.soundEffect;

		if (Application.loadedLevelName == "Main_List") {
			if (selectedBook == 1) {
				transform.position = Vector3.Lerp (transform.position, new Vector3(-347.3f, 5.8f, -10.4f), Time.deltaTime * 2f);
				transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.Euler(90, 180, 00), Time.deltaTime * 2);
				if (transform.position.x < -346f) {
					// Alpha grows by about 1 per second, so the fade takes roughly one second; the
					// mask only receives it while firstTimeToSongList is still 0.
					maskColor.a += Time.deltaTime;
					if (firstTimeToSongList == 0) {
						blackMask.GetComponent<SpriteRenderer> ().color = maskColor;
					}
				}
			} 
			if (Input.GetMouseButtonDown (0)) {
				// Clicks are ignored while the button manager's list is open.
				if (myButtonManager.listOpened) {
					return;
				}
				if (Vector3.Distance (myAvatar.transform.position, mousePos) < 2.3 && selectedBook == 0) {
					GetComponent<AudioSource> ().PlayOneShot (GetComponent<AudioSource> ().clip);
					selectedBook = 1;
					Invoke ("loadSongList", 2.5f);
					myButtonManager.enabled = false;
				}
			}
		}

	}

	void loadSongList() {
		fromMList = 1;

		// A loaded first story entry counts as a previous visit and takes the else branch.
		if (playerData.storyLoaded [0]) {
			firstTimeToSongList = 1;
		}


		if (firstTimeToSongList == 0) {
			// Application.LoadLevel takes effect at the end of the frame, so the static fields set
			// after it still reach the Loading scene.
			Application.LoadLevel ("Loading");
			Story_controller_ver2.currentChapter = 0;
			Story_controller_ver2.currentSection = 0;
			Loading_Manager.theSceneToLoad = 6;
			firstTimeToSongList = 1;
			Story_controller_ver2.whereToGo = 10;
			TutorialControl.currentTutorial = 0;
			Vars.tutorialUnlocked [0] = true;
			TutorialControl.tutorialReturnScene = 2;
			Vars.songUnlocked [0] = true;
			PlayerPrefs.SetInt("tutorialUnlocked0", 1);
			PlayerPrefs.SetInt ("songUnlocked0", 1);
			PlayerPrefs.Save ();
        } else {
			Application.LoadLevel ("Loading");
			Loading_Manager.theSceneToLoad = 2;
		}
	}
}
