using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A note on the board: its size in cells, its prompt closing in over noteSpeed, and for a long
/// note the line and the hold score shown while held and at the end. A note goes 0.85 s after
/// its time, a long note a second after its prompt is gone.
/// </summary>
public class NoteBehavior : MonoBehaviour
{
	public float xSize = 1;
	public float ySize = 1;
	public bool isLongNote;
	public float holdMaxTime;
	public GameObject myPrompt;
	public GameObject myLine;
	public GameObject myHoldScore;

	float timeCnt;
	float holdScore;
	bool finished;
	TimeOut gameTimeOut;

	void Start ()
	{
		gameTimeOut = GameObject.FindGameObjectWithTag ("timeOut").GetComponent<TimeOut> ();
		GetComponent<RectTransform> ().sizeDelta = new Vector2 (80 * xSize, 80 * ySize);
	}

	void Update ()
	{
		if (gameTimeOut.paused == 1)
			return;
		timeCnt += Time.deltaTime;
		if (myPrompt)
			myPrompt.transform.localScale = Vector3.one * Mathf.Lerp (3, 1, timeCnt / (Vars.noteSpeed / 1000));
		if (!finished && (isLongNote ? !myPrompt : timeCnt > Vars.noteSpeed / 1000 + 0.85f))
		{
			finished = true;
			Destroy (gameObject, isLongNote ? 1f : 0f);
		}
	}

	public void LongNoteCheck ()
	{
		myLine.SetActive (true);
	}

	public void HoldScoreUpdate (float holdScore)
	{
		this.holdScore = holdScore;
		myLine.GetComponent<Image> ().fillAmount = holdScore / 300;
		myHoldScore.SetActive (true);
		myHoldScore.GetComponent<Text> ().text = ((int)holdScore).ToString ();
	}

	public void HoldScoreFinish ()
	{
		myHoldScore.GetComponent<Text> ().text = "+" + Mathf.FloorToInt (holdScore);
	}
}
