/*
 * Each frame while the TimeOut is unpaused, the note advances timeCnt, shows its sub prompt 0.3 s
 * before noteSpeed, finds the touch nearest to itself and lets checkButton01 judge it.
 * checkButton01 first moves timeCnt according to how early or late the finger is, and then its
 * scoring block grades from timeCnt. Grades, score and combo go to Score's static fields.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Timed slide note: counts its own time against noteSpeed and, with a finger on it once timeCnt
/// passes noteSpeed - 0.1, awards a perfect grade and destroys itself and its prompt; untouched
/// past noteSpeed + 0.35 it is a miss.
/// </summary>
public class slideNote_SelfCheck : MonoBehaviour {
	private Vector3 mousePos;
	public float timeCnt;
	public int buttonType;
	public GameObject buttonPressed;
	public GameObject[] grade;
	public GameObject[] gradeAside;
	public GameObject mainCam;
    public AudioClip perfectSound;
    public AudioClip goodSound;

	public bool transformSuceeded;

	Score score;
	bool missed;
	bool passed;
	public bool pressed;
	public TimeOut gameTimeOut;
	public int paused;

	Transform noteLine;
	Transform noteMiddle;

	float totalStayTime;
	public float targetTotalStayTime;
	bool clicking;
	int touchCount;
	int touchID;

	public float noteSpeed;

	public GameObject mySubPrompt;

	void Start () {
		noteLine = gameObject.transform.GetChild (0);
		noteMiddle = gameObject.transform.GetChild (1);

		gameTimeOut = GameObject.FindGameObjectWithTag ("timeOut").GetComponent<TimeOut>();

        // Divided by 1000, so 1500 becomes 1.5, the timeCnt value at which the note is due.
        noteSpeed = Vars.noteSpeed/1000f;
	}

	void Update () {
		paused = gameTimeOut.paused;
		// While paused, timeCnt stands still and no input is read.
		if (paused == 0) {

			timeCnt += Time.deltaTime;

        } else {
			return;
		}

		if (timeCnt > noteSpeed - 0.3f) {
			mySubPrompt.SetActive (true);
		}


		touchCount = Input.touchCount;
		if (touchCount > 0) {

			// A far-away starting point, so that the first touch always wins the nearest-touch
			// search.
			mousePos = new Vector3 (10000f, 10000f, 10000f);


			for (int i = 0; i < touchCount; i++) {
				Vector3 tempPos = Camera.main.ScreenToWorldPoint (new Vector3 (Input.GetTouch (i).position.x, Input.GetTouch (i).position.y, 100f));
				if (Vector3.Distance (mousePos, transform.position) > Vector3.Distance (tempPos, transform.position)) {
					mousePos = tempPos;
					touchID = i;
				}
			}


			mousePos = Camera.main.ScreenToWorldPoint (new Vector3 (Input.GetTouch (touchID).position.x, Input.GetTouch (touchID).position.y, 100f));

		}

		if (touchCount > 0) {
			if (Input.GetTouch (touchID).phase == TouchPhase.Began &&
			    Vector3.Distance (mousePos, transform.position) < 1f) {
				// Marks a touch that began within 1 unit of the note; nothing here clears it
				// again.
				clicking = true;

			}
		}


		checkButton01 ();

	}


	void checkButton01() {

		if (touchCount > 0 && !missed &&  !passed) {
			Touch touch = Input.GetTouch (touchID);
			if (touch.phase == TouchPhase.Stationary || touch.phase == TouchPhase.Moved) {

				if (Vector3.Distance (mousePos, transform.position) < 0.7f) {
					
					// A target of 0 is a tap note. For noteSpeed 1.5, a finger at timeCnt 1.0 (0.5
					// s off) jumps to 11.0 and becomes a miss. One 0.08 to 0.32 s off is set to
					// noteSpeed + 0.2, which still falls inside the perfect window below. One
					// within 0.08 s keeps its timeCnt.
					if (targetTotalStayTime == 0) {
						if (timeCnt < noteSpeed - 0.32f || timeCnt > noteSpeed + 0.32f) {
							timeCnt += 10f;
							totalStayTime = 0;
						} else if (timeCnt < noteSpeed - 0.08f || timeCnt > noteSpeed + 0.08f) {
							timeCnt = noteSpeed + 0.2f;
						} else {
							totalStayTime = 10f;
						}
					} else {
						// A touch that began on the note sets timeCnt to noteSpeed + 0.11, which
						// is graded perfect below, unless it is more than 0.32 s early; that case
						// sets 10, past the miss limit for any noteSpeed under 9.65.
						if (clicking) {
							if (timeCnt < noteSpeed - 0.32f) {
								timeCnt = 10f;
								totalStayTime = 0;
							} else {
								timeCnt = noteSpeed + 0.11f;
								totalStayTime = 0;
							}
						} else {
							// A finger that slid onto the note accumulates stay time once timeCnt
							// is within 0.32 + 10 × targetTotalStayTime seconds of noteSpeed; with
							// a target of 0.05, that starts 0.82 s early.
							if (timeCnt > noteSpeed - 0.32f - targetTotalStayTime * 10f) {
								totalStayTime += Time.deltaTime;
							} else if (timeCnt < noteSpeed / 8f) {
								totalStayTime = 0;
								timeCnt = noteSpeed + 0.11f;
							} else if (timeCnt < 0.01f) {
								totalStayTime = 0;
								timeCnt = 10f;
							}
						}
						
					}
				}


			}
		}


		// Every branch above only moves timeCnt; scoring happens here once it passes noteSpeed -
		// 0.1: perfect while a finger is on the note and timeCnt is short of noteSpeed + 0.32.
		if (timeCnt > noteSpeed - (0.1f)) {

			if (!pressed && timeCnt < noteSpeed + 0.32f && touchCount > 0 && Vector3.Distance (mousePos, transform.position) < 0.7f) {
				// Spawns the perfect grade on the note and the side grade at the fixed point (-8,
				// 1, 0).
				Instantiate (grade [0], transform.position, transform.rotation);
				Instantiate (gradeAside [0], new Vector3 (-8f, 1f, 0f), transform.rotation);
				Score.grade[0]++;
				Score.score += 1000;
				Score.tempCombo++;
				noteLine.gameObject.GetComponent<Image>().enabled = false;
				noteMiddle.gameObject.GetComponent<Image>().enabled = false;
				// Android plays the sound through the bypass source tagged perfectSE; other
				// platforms play the first clip in bypassSECtrol's SEs on the BypassManager
				// object.
				if (Application.platform == RuntimePlatform.Android) {
					GameObject.FindGameObjectWithTag ("perfectSE").GetComponent<AndroidAudioBypass.BypassAudioSource> ().Play ();
				} else {
					GameObject.FindGameObjectWithTag ("BypassManager").GetComponent<AudioSource> ().PlayOneShot (GameObject.FindGameObjectWithTag ("BypassManager").GetComponent<bypassSECtrol> ().SEs [0]);
				}


				pressed = true;
				// combo keeps the longest run seen so far.
				if (Score.tempCombo > Score.combo) {
					Score.combo = Score.tempCombo;
				}
				// Destroy is deferred to the end of the frame, and pressed, set above, stops the
				// miss check below from also firing in this frame.
				Destroy (gameObject);
				Destroy (mySubPrompt);


				if (timeCnt > noteSpeed + 0.32f && !passed) {
					passed = true;
					noteLine.gameObject.GetComponent<Image>().enabled = false;
					noteMiddle.gameObject.GetComponent<Image>().enabled = false;
					Destroy (gameObject);
					Destroy (mySubPrompt);
				}
			}

			// Unjudged past noteSpeed + 0.35: records grade 3, adds nothing to the score and
			// resets the running combo.
			if (timeCnt > noteSpeed + 0.35f && !missed && !pressed) {
					missed = true;
					Instantiate (gradeAside[3], new Vector3(-8f,1f,0f), transform.rotation);
					Score.grade[3]++;
					Score.score += 0;
					Score.tempCombo = 0;
					Destroy (gameObject);
					Destroy (mySubPrompt);
				}

		}

	}

}
