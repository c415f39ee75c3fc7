/*
 * A UI hint that blinks in time with myBeat and destroys itself when a touch begins within 40
 * units of its centre, measured in its parent's local space. While the TimeOut reports paused, it
 * neither blinks nor reacts.
 */
using UnityEngine;
using UnityEngine.UI;

public class transformHintSelfCheck : MonoBehaviour {
	float timer;
	public float myLife;
	public float myBeat;
	public Vector2 mousePosOnMyRect;
	public RectTransform myCanvasRectTransform;
	RectTransform myRectTransform;

	public TimeOut gameTimeOut;
	public int paused;

	int touchCount;
	Vector3 mousePos;
	int touchID;

	void Start () {
		myRectTransform = GetComponent<RectTransform> ();
		myCanvasRectTransform = transform.parent.GetComponent<RectTransform> ();

		gameTimeOut = GameObject.FindGameObjectWithTag ("timeOut").GetComponent<TimeOut>();
	}
	
	// Update is called once per frame
	void Update () {

		paused = gameTimeOut.paused;
		if (paused == 1) {
			return;
		}


		timer += Time.deltaTime;
		// PingPong(Time.time*2, myBeat)/myBeat cycles alpha from 0 to 1 and back; with myBeat 1, a
		// full cycle takes one second.
		GetComponent<Image> ().color = new Color (1, 1, 1, Mathf.PingPong (Time.time * 2f, myBeat) / (myBeat));
		multiTouchCheck ();
		if (touchCount > 0) {
			// The parent is the canvas rect, so the touch lands in the same space as this object's
			// localPosition and the 80-by-80 box test below compares like with like.
			RectTransformUtility.ScreenPointToLocalPointInRectangle (myCanvasRectTransform, Input.GetTouch (touchID).position, Camera.main, out mousePosOnMyRect);
			if (Input.GetTouch (touchID).phase == TouchPhase.Began) {
				if (mousePosOnMyRect.x > myRectTransform.localPosition.x - 40f
					&& mousePosOnMyRect.x < myRectTransform.localPosition.x + 40f
					&& mousePosOnMyRect.y > myRectTransform.localPosition.y - 40f
					&& mousePosOnMyRect.y < myRectTransform.localPosition.y + 40f) {
					Destroy (gameObject);
				}
			}
		}
	}

	/// <summary>
	/// Picks the touch nearest this object in world space, projecting each touch 100 units in front
	/// of the camera; touchID then indexes that touch for Update.
	/// </summary>
	void multiTouchCheck() {
		touchCount = Input.touchCount;
		if (touchCount > 0) {

			mousePos = new Vector3 (10000f, 10000f, 10000f);


			for (int i = 0; i < touchCount; i++) {
				Vector3 tempPos = Camera.main.ScreenToWorldPoint (new Vector3 (Input.GetTouch (i).position.x, Input.GetTouch (i).position.y, 100f));
				if (Vector3.Distance (mousePos, transform.position) > Vector3.Distance (tempPos, transform.position)) {
					mousePos = tempPos;
					touchID = i;
				}
			}
		}
	}
}
