/*
 * Shows the illustration picked by the static tempIllustration and lets the user pan it by
 * dragging and zoom it by pinching or by holding A and D. Zoom lives in transSize, clamped to
 * 0.2..1. deltaPos is the pointer's world-space movement since the previous LateUpdate, and
 * panning adds it to the illustration. checkBorder clamps the illustration after every change and,
 * with no touches, eases it back inside the frame. Any touch also slides the side bar into view
 * for two seconds.
 */
using UnityEngine;

public class Camera_Ctrl_IllBrowse : MonoBehaviour {
	int touchCount;
	int touchID;

	public Sprite[] illustrations;
	/// <summary>
	/// Read once in Start to pick which sprite is shown.
	/// </summary>
	public static int tempIllustration;
	public SpriteRenderer myIllustration;

	Vector3 mousePos;
	Vector3 lastPos;
	Vector3 deltaPos;
	float transSize;
	float xLimit;
	float yLimit;

	bool zoomStart;
	float startDis;

	public GameObject sideBar;
	float timer;
	public float moveSPD;

	void Start () {
		myIllustration.sprite = illustrations [tempIllustration];
		transSize = 1;
	}
	
	// Update is called once per frame
	void Update () {

		mousePos = Camera.main.ScreenToWorldPoint (new Vector3 (Input.mousePosition.x, Input.mousePosition.y, Camera.main.transform.position.z * -1));
		deltaPos = mousePos - lastPos;
		Debug.Log (deltaPos);


		if (Input.GetKey (KeyCode.A)) {
			transSize -= Time.deltaTime;
			if (transSize < 0.2) {
				transSize = 0.2f;
			}

		}

		if (Input.GetKey (KeyCode.D)) {
			transSize += Time.deltaTime;
			if (transSize > 1f) {
				transSize = 1f;
			}
		}

		checkBorder ();

		// Example: transSize 0.25 gives size 540, half the full 1080 view, so the picture appears
		// twice as large.
		Camera.main.orthographicSize = 1080 * Mathf.Sqrt (transSize);


		if (Input.touchCount > 0) {
			// Every frame with a touch restarts the two-second timer that keeps the side bar
			// shown.
			timer = 2f;
			if (Input.touchCount == 1) {
				if (Input.GetTouch (0).phase == TouchPhase.Moved) {
					myIllustration.transform.position = myIllustration.transform.position + deltaPos;
					checkBorder ();
				}
				// Dropping to one finger resets the pinch, so the next two-finger touch records a
				// fresh baseline.
				zoomStart = false;
			} else {
				if (!zoomStart) {
					zoomStart = true;
					// startDis holds zoom times the initial finger spacing, so transSize later
					// equals startDis divided by the current spacing: spreading the fingers to
					// twice the spacing takes transSize from 1 to 0.5.
					startDis = transSize * Vector3.Distance (Input.GetTouch (0).position, Input.GetTouch (1).position);
				} else {
					transSize = startDis / Vector3.Distance (Input.GetTouch (0).position, Input.GetTouch (1).position);
					if (transSize > 1f) {
						transSize = 1f;
					}
					if (transSize < 0.2) {
						transSize = 0.2f;
					}
					checkBorder ();
				}

			} 
		}
            else if (Input.GetMouseButton(0))
            {
                myIllustration.transform.position = myIllustration.transform.position + deltaPos;
                checkBorder();
            }

		if (timer > 0f) {
			// Slides the bar to y 488 at 500 units per second while the timer runs, and back to y
			// 620 at half that speed afterwards.
			sideBar.transform.localPosition = Vector3.MoveTowards (sideBar.transform.localPosition, new Vector3(0, 488, 0), Time.deltaTime * 500);
			timer -= Time.deltaTime;
		} else {
			sideBar.transform.localPosition = Vector3.MoveTowards (sideBar.transform.localPosition, new Vector3(0, 620, 0), Time.deltaTime * 250);
		}
			touchCount = Input.touchCount;

	}

	void LateUpdate() {
		lastPos = Camera.main.ScreenToWorldPoint (new Vector3 (Input.mousePosition.x, Input.mousePosition.y, Camera.main.transform.position.z * -1));
	}

	void checkBorder(){
		// With s = sqrt(transSize), the illustration may sit at most 1920*(1-s)+50 from the centre
		// horizontally and 1080*(1-s)+50 vertically; at transSize 0.25 that is 1010 and 590, and
		// at transSize 1 only the 50-unit overshoot remains.
		if (myIllustration.transform.position.x > 1920f * (1f - Mathf.Sqrt(transSize)) + 50) {
			myIllustration.transform.position = new Vector3 ((1920f * (1f - Mathf.Sqrt(transSize)) + 50f), myIllustration.transform.position.y, myIllustration.transform.position.z);
		}
		if (myIllustration.transform.position.x < -1920f * (1f - Mathf.Sqrt(transSize)) - 50) {
			myIllustration.transform.position = new Vector3 (-1920f * (1f - Mathf.Sqrt(transSize)) - 50f, myIllustration.transform.position.y, myIllustration.transform.position.z);
		}
		if (myIllustration.transform.position.y > 1080 * (1f - Mathf.Sqrt(transSize)) + 50) {
			myIllustration.transform.position = new Vector3 (myIllustration.transform.position.x, 1080f * (1f - Mathf.Sqrt(transSize)) + 50f, myIllustration.transform.position.z);
		}
		if (myIllustration.transform.position.y < -1080 * (1f - Mathf.Sqrt(transSize)) - 50) {
			myIllustration.transform.position = new Vector3 (myIllustration.transform.position.x, -1080f * (1f - Mathf.Sqrt(transSize)) - 50f, myIllustration.transform.position.z);
		}

		// With no fingers down, the 50-unit overshoot is pulled back toward the exact edge by
		// lerping at moveSPD per second instead of snapping.
		if (Input.touchCount == 0) {
			if (myIllustration.transform.position.x > 1920f * (1f - Mathf.Sqrt(transSize))) {
				myIllustration.transform.position = Vector3.Lerp (myIllustration.transform.position, new Vector3 ((1920f * (1f - Mathf.Sqrt (transSize))), myIllustration.transform.position.y, myIllustration.transform.position.z), Time.deltaTime * moveSPD);
			}
			if (myIllustration.transform.position.x < -1920f * (1f - Mathf.Sqrt(transSize))) {
				myIllustration.transform.position = Vector3.Lerp (myIllustration.transform.position, new Vector3 (-1920f * (1f - Mathf.Sqrt (transSize)), myIllustration.transform.position.y, myIllustration.transform.position.z), Time.deltaTime * moveSPD);
			}
			if (myIllustration.transform.position.y > 1080 * (1f - Mathf.Sqrt(transSize))) {
				myIllustration.transform.position = Vector3.Lerp (myIllustration.transform.position, new Vector3 (myIllustration.transform.position.x, 1080f * (1f - Mathf.Sqrt (transSize)), myIllustration.transform.position.z), Time.deltaTime * moveSPD);
			}
			if (myIllustration.transform.position.y < -1080 * (1f - Mathf.Sqrt(transSize))) {
				myIllustration.transform.position = Vector3.Lerp (myIllustration.transform.position, new Vector3 (myIllustration.transform.position.x, -1080f * (1f - Mathf.Sqrt (transSize)), myIllustration.transform.position.z), Time.deltaTime * moveSPD);
			}
		}

	}


	/// <summary>
	/// The Loading scene reads theSceneToLoad, so it continues on to build index 1.
	/// </summary>
	public void backToMainMenu() {
		Loading_Manager.theSceneToLoad = 1;
		Application.LoadLevel ("Loading");
	}


}
