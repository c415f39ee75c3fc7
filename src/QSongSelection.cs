/*
 * Drives a drag-scrolled carousel of twelve song tags: dragging moves tagLeader, the drag is
 * rounded to a whole tag, and on release the carousel snaps to that tag while the song name,
 * country tag and a sound follow the selection. The selection is held twice, as tempSerial (zero
 * or negative) and songNameSerial (maxSerial - 1 + tempSerial), so the chosen index is
 * -tempSerial, which getSerial returns. Locked songs show the lock sprite and bound maxSerial.
 * Dragging works only while the panel's y is at most 1; above 10 the selection is reloaded from
 * playerData.
 */
using UnityEngine;
using UnityEngine.UI;

public class QSongSelection : MonoBehaviour
{

	public RectTransform myCanvasRectTransform;
	private Vector2 mousePosOnMyRect;
	private Vector2 startMousePos;


	public Sprite[] tags;
	public GameObject songTagPrefab;
	public GameObject[] Songtags;
	public GameObject tagLeader;
	public float timer;
	public float deltaPosX;
	/// <summary>
	/// Zero or negative; the selected tag index is its negation.
	/// </summary>
	public int tempSerial;

	public float moveSPD;
	public Sprite[] songNames;

	public float tagsInterval;
	/// <summary>
	/// Counts from the far end: maxSerial - 1 means tag 0.
	/// </summary>
	public int songNameSerial;
	public Image tempSongName;

	public Sprite[] countryTags;
	public Image tempCountryTag;

	public float scrollSPD;
	public float scrollLimit;

	/// <summary>
	/// Last unlocked tag index plus one, recomputed by checkMaxSerial every frame.
	/// </summary>
	public int maxSerial;

	private bool startSelecting = false;

	public diffChoices diffChoiceInMainCam;

	/// <summary>
	/// Index for which the sound last played; a change triggers it again.
	/// </summary>
	public int tempNameSerial;
	public AudioClip SEs;
	public float myVolume;
	// Use this for initialization

	void Start()
	{
		maxSerial = 12;
		myCanvasRectTransform = GetComponent<RectTransform>();

		Songtags = new GameObject[maxSerial]; //limit

		for (int i = 0; i < maxSerial; i++) {
			Songtags[i] = (GameObject)Instantiate (songTagPrefab, this.transform.position, this.transform.rotation); //pf song tag
			Songtags [i].transform.SetParent (this.transform.FindChild ("main"));
			Songtags [i].GetComponent<RectTransform> ().localPosition = new Vector3 (i * tagsInterval, 0f, 0f);
			Songtags [i].GetComponent<RectTransform> ().localScale = new Vector3 (1, 1, 1);
		}
		checkMaxSerial ();
		tempNameSerial = maxSerial - 1 - songNameSerial;
	}

	// Update is called once per frame
	void Update ()
	{
		checkMaxSerial ();
		//select songs
		if (diffChoiceInMainCam.difficulty == 3) {
			return;
		}


		if (GetComponent<RectTransform> ().localPosition.y > 10f) {
			// Integer division truncates toward zero, so playerData.tempSerial 8 to 11 all give
			// -2, tag 2; 200 per tag is used here, not tagsInterval.
			tempSerial = -(playerData.tempSerial) / 4;
			deltaPosX = tempSerial * 200;
			songNameSerial = (maxSerial - 1) + tempSerial;
		}

		//change country Tag

		tempCountryTag.sprite = countryTags [(maxSerial - 1 - songNameSerial) / 3];



		// Pointer in the panel's local space; its x minus startMousePos.x is the drag distance
		// used below.
		RectTransformUtility.ScreenPointToLocalPointInRectangle (myCanvasRectTransform, Input.mousePosition, Camera.main, out mousePosOnMyRect);


		// Alpha falls linearly from 1 where the tag's x plus the leader's x is 0 to 0 at 700
		// units, fading far tags.
		for (int i = 0; i < 12; i++) {
			Songtags[i].GetComponent<Image> ().color = new Color (1, 1, 1, 1 - Mathf.Abs (Songtags [i].GetComponent<RectTransform> ().localPosition.x + tagLeader.GetComponent<RectTransform> ().localPosition.x) / 700f);
		}



		if (Input.GetMouseButtonDown (0)) {



		}

		if (Input.GetMouseButtonUp (0)) {
			timer = 0f;
			startSelecting = false;
			if (GetComponent<RectTransform> ().localPosition.y > 1f) { //deltaY는 방향이 다르므로 즉시 멈춰줌
			} else {
				deltaPosX += (mousePosOnMyRect.x - startMousePos.x) * scrollSPD;
				if (deltaPosX >= 0) { //for set temp
					// The cast truncates toward zero, so adding or subtracting 0.5 rounds to the
					// nearest tag: -330 over 200 is -1.65 - 0.5 = -2.15, giving -2.
					tempSerial = (int)((deltaPosX / tagsInterval) + 0.5f);
				} else {
					tempSerial = (int)((deltaPosX / tagsInterval) - 0.5f);
				}
	
				// Clamp to the unlocked tags (0 to -(maxSerial - 1)), as the drag clamp further down.
				if (tempSerial > 0) {
					tempSerial = 0;

				}
				//stops
				else if (tempSerial < -(maxSerial - 1)) {
					tempSerial = -(maxSerial - 1);

				}

				// Stores the exact tag position so the next drag starts from it.
				deltaPosX = tempSerial * tagsInterval;
			}
		}


		if (Input.touchCount > 0 || Input.GetMouseButton(0)) {

			if (GetComponent<RectTransform> ().localPosition.y > 1f) {
				//deltaY는 방향이 다르므로 즉시 멈춰줌
			} else {
				//확정





				if (startSelecting == false) {
					// Set on the first held frame only, so the drag is measured from where the
					// press began.
					startMousePos = mousePosOnMyRect;
					startSelecting = true;
				}



				tagLeader.GetComponent<RectTransform> ().localPosition = Vector3.Lerp (tagLeader.GetComponent<RectTransform> ().localPosition, new Vector3 (deltaPosX + (mousePosOnMyRect.x - startMousePos.x) * scrollSPD, 0, 0), moveSPD * Time.deltaTime / 2f);
				// Lets the leader overshoot the first and last unlocked tags by 80; with maxSerial
				// 12 the lower bound is -2280.
				if (tagLeader.GetComponent<RectTransform> ().localPosition.x > 80f) { //over 200x0.5
					tagLeader.GetComponent<RectTransform> ().localPosition = new Vector3 (80f, 0, 0);
				} else if (tagLeader.GetComponent<RectTransform> ().localPosition.x < -200 * (maxSerial - 1) - 80) {
					tagLeader.GetComponent<RectTransform> ().localPosition = new Vector3 (-200 * (maxSerial - 1) - 80, 0, 0);
				}

				////setting serial
				if ((mousePosOnMyRect.x - startMousePos.x) * scrollSPD > 0) { //for check serial
					// Same rounding as on release, added to the committed tempSerial so the name
					// updates during the drag.
					songNameSerial = (maxSerial - 1) + (tempSerial + (int)(((mousePosOnMyRect.x - startMousePos.x) * scrollSPD / tagsInterval) + 0.5f));
				} else {
					songNameSerial = (maxSerial - 1) + (tempSerial + (int)(((mousePosOnMyRect.x - startMousePos.x) * scrollSPD / tagsInterval) - 0.5f));
				}

				if (songNameSerial > (maxSerial - 1)) {
					songNameSerial = (maxSerial - 1);

				}
				//stops
				else if (songNameSerial < 0) {
					songNameSerial = 0;

				}

				//for sound
				if (tempNameSerial != (maxSerial - 1) - songNameSerial) {
					// Plays the sound only when the rounded index changes, not every frame.
					tempNameSerial = (maxSerial - 1) - songNameSerial;
					GetComponent<AudioSource> ().PlayOneShot (SEs);
				}


				//overlap
				tempSongName.sprite = songNames [tempNameSerial];


			}
		} else {
			if (GetComponent<RectTransform> ().localPosition.y > 10f) {
			
				// Without input the leader slides to the committed tag, 100 times faster while the
				// panel sits above y 10.
				tagLeader.GetComponent<RectTransform> ().localPosition = Vector3.MoveTowards (tagLeader.GetComponent<RectTransform> ().localPosition, new Vector3 (tempSerial * tagsInterval, 0, 0), Time.deltaTime * moveSPD * 500 * 1.85f);
			} else {

				tagLeader.GetComponent<RectTransform> ().localPosition = Vector3.MoveTowards (tagLeader.GetComponent<RectTransform> ().localPosition, new Vector3 (tempSerial * tagsInterval, 0, 0), Time.deltaTime * moveSPD * 9.25f);
			}










		}

		//move
		if (timer > 0.5f) {
			if (GetComponent<RectTransform> ().localPosition.y > 10f) {
			} else {
				
			}
			// Panel drops to y 0 only once timer passes 0.5; otherwise it rises toward y 12, which
			// blocks dragging.
			GetComponent<RectTransform> ().localPosition = Vector3.MoveTowards (GetComponent<RectTransform> ().localPosition, new Vector3 (0f, 0f, -25), moveSPD * Time.deltaTime);

		} else {


			GetComponent<RectTransform> ().localPosition = Vector3.MoveTowards (GetComponent<RectTransform> ().localPosition, new Vector3 (0f, 12f, -25), moveSPD * Time.deltaTime/1.5f);
		}

	}

	/// <summary>
	/// maxSerial ends as the last unlocked index plus one even when earlier songs are locked, and
	/// is unchanged if none is unlocked; tags[12] is the lock sprite, so tags needs 13 entries.
	/// </summary>
	public void checkMaxSerial ()
	{
		for (int i = 0; i < 12; i++) {
			if (Vars.songUnlocked [i] == true) {
				maxSerial = i + 1;
				Songtags [i].GetComponent<Image> ().sprite = tags [i];

			} else {//lock
				Songtags [i].GetComponent<Image> ().sprite = tags [12]; //lock
			}
		}
	}

	public int getSerial ()
	{
		// Turns songNameSerial back into a tag index, capped at 11.
		int temp = (maxSerial - 1) - songNameSerial;
		if (temp > 11) {//over
			temp = 11;
		}
		return temp;
	}
}
