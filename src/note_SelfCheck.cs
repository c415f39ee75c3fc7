/*
 * Judges a single board note each unpaused frame against the nearest touch. timeCnt advances only
 * while TimeOut reports unpaused. Update then picks the touch closest to the note and calls
 * checkButton01, which scores a touch inside the note as perfect until the note is passed and
 * records a miss afterwards. For buttonType 2, checkButton02 then handles the hold. While the
 * pressing touch stays on the note it grows a hold bonus of up to 300 points, and on release it
 * adds that bonus once and removes the hold visuals.
 */
using UnityEngine;
using UnityEngine.UI;

public class note_SelfCheck : MonoBehaviour {

    Vector3 mousePos;
    /// <summary>
    /// Seconds of unpaused time since start; resetBoard reads it together with pressed.
    /// </summary>
    public float timeCnt;
    public int buttonType;
    public GameObject buttonPressed;

    public GameObject[] grade;
    public GameObject[] gradeAside;

    public GameObject mainCam;

    public AudioClip perfectSound;
    public AudioClip goodSound;

    Score score;

    float scoreGotFromHold;
    bool missed;
    bool passed;
    public bool pressed;

    public TimeOut gameTimeOut;
    public int paused;

    Transform noteLine;
    Transform noteMiddle;

    public bool transformSuceeded;

    int touchCount;
    int touchID;
    float noteSPD;

    bool ClearUnfinish;
    bool Holding;
    int HoldingID;

	// Use this for initialization
	void Start () 
    {
        // Child 0 and child 1 are the line and middle images that are hidden once the note is hit
        // or passed.
        noteLine = gameObject.transform.GetChild(0);
        noteMiddle = gameObject.transform.GetChild(1);
        gameTimeOut = GameObject.FindGameObjectWithTag("timeOut").GetComponent<TimeOut>();
        noteSPD = Vars.noteSpeed;
        ClearUnfinish = false;
	}
	void Update () 
    {
        paused = gameTimeOut.paused;
        if (paused == 0)
            timeCnt += Time.deltaTime;
        else
            return;

        if (Input.touchCount > 0)
        {
            touchCount = Input.touchCount;
            // A far-off starting point makes the first touch always win; afterwards the touch
            // whose world point is nearest the note is kept, with touchID as its index. With no
            // touches, mousePos keeps its last value.
            mousePos = new Vector3(10000, 10000, 10000);
            for (int i = 0; i < touchCount; i++)
            {
                Vector3 temppos = new Vector3(Input.GetTouch(i).position.x, Input.GetTouch(i).position.y, 100);
                if (Vector3.Distance(mousePos, transform.position) > Vector3.Distance(Camera.main.ScreenToWorldPoint(temppos), transform.position))
                {
                    mousePos = Camera.main.ScreenToWorldPoint(new Vector3(Input.GetTouch(i).position.x, Input.GetTouch(i).position.y, 100));
                    touchID = i;
                }
            }
        }
        checkButton01();
        if (buttonType == 2)
            checkButton02();
	}
    void checkButton01()
    {
        // Any touch within 0.87 of the note's size on both axes counts as perfect, as long as the
        // note is not yet passed, missed or pressed; no timing grade is applied here.
        if (Input.touchCount > 0 && !missed && !passed && Mathf.Abs(mousePos.x - transform.position.x) < GetComponent<NoteBehavior>().xSize * 0.87f
            && Mathf.Abs(mousePos.y - transform.position.y) < GetComponent<NoteBehavior>().ySize * 0.87f && !pressed)
        {
            noteLine.gameObject.GetComponent<Image>().enabled = false;
            noteMiddle.gameObject.GetComponent<Image>().enabled = false;

            GameObject go = (GameObject)Instantiate(grade[0], Camera.main.ScreenToWorldPoint(new Vector3(Input.GetTouch(touchID).position.x, Input.GetTouch(touchID).position.y, transform.position.z - 0.1f)), transform.rotation);
            go.transform.localScale = new Vector3(1f, 1f, 1f);
            Instantiate(gradeAside[0], new Vector3(-8, 2f), transform.rotation);
            
            Score.grade[0]++;
            Score.score += 1000;
            Score.tempCombo++;
            if (Application.platform == RuntimePlatform.Android)
            {
                GameObject.FindGameObjectWithTag("perfectSE").GetComponent<AndroidAudioBypass.BypassAudioSource>().Play();
            }
            else
            {
                GameObject.FindGameObjectWithTag("BypassManager").GetComponent<AudioSource>().PlayOneShot(GameObject.FindGameObjectWithTag("BypassManager").GetComponent<bypassSECtrol>().SEs[0]);
            }
            // pressed blocks a second award and lets checkButton02 start the hold.
            pressed = true;
            if (Score.tempCombo > Score.combo)
                Score.combo = Score.tempCombo;
        }
        // With noteSPD 1000, touches are accepted until 1.32 s, when the passed check below closes
        // the window, and an unpressed note counts as a miss at 1.35 s.
        if (timeCnt > noteSPD / 1000f + 0.35f && !missed && !pressed)
        {
            missed = true;
            Instantiate(gradeAside[3], new Vector3(-8, 2f), transform.rotation);
            Score.grade[3]++;
            Score.score = Score.score;
            Score.tempCombo = 0;
            // A missed long note also loses its prompt object.
            if (GetComponent<NoteBehavior>().isLongNote)
                Destroy(GetComponent<NoteBehavior>().myPrompt.transform.gameObject);
        }
        if (timeCnt > noteSPD / 1000f + 0.32f && !passed)
        {
            passed = true;
            noteLine.gameObject.GetComponent<Image>().enabled = false;
            noteMiddle.gameObject.GetComponent<Image>().enabled = false;
        }
    }
    /// <summary>
    /// Runs only for long notes and acts only after checkButton01 has set pressed.
    /// </summary>
    void checkButton02()
    {
        //longnote
        float tempMaxTime = GetComponent<NoteBehavior>().holdMaxTime;
        if (pressed)
        {
            if (Input.touchCount > 0)
            {
                // The held touch counts while it is stationary or moving inside the same 0.87 box
                // and the hold has not been settled.
                if ((Input.GetTouch(touchID).phase == TouchPhase.Stationary || Input.GetTouch(touchID).phase == TouchPhase.Moved)
                    && Mathf.Abs(mousePos.x - transform.position.x) < GetComponent<NoteBehavior>().xSize * 0.87f
                    && Mathf.Abs(mousePos.y - transform.position.y) < GetComponent<NoteBehavior>().ySize * 0.87f && !ClearUnfinish)
                {
                    // Remembers which touch index is holding, for the release checks below.
                    HoldingID = touchID;
                    GetComponent<NoteBehavior>().LongNoteCheck();
                    //score++
                    if (timeCnt > noteSPD / 1000f - 0.35f && scoreGotFromHold < 300)
                    {
                        // The bonus grows by 300/holdMaxTime per second, so holding for
                        // holdMaxTime seconds earns 300; with holdMaxTime 2 that is 150 per
                        // second, and a 1.5 s hold earns 225.
                        scoreGotFromHold += Time.deltaTime * 300 / tempMaxTime;
                        // Capped at 300; the release branch adds it to the score once.
                        if (scoreGotFromHold >= 300)
                        {
                            scoreGotFromHold = 300;
                        }
                        GetComponent<NoteBehavior>().HoldScoreUpdate(scoreGotFromHold);
                    }
                }
                else if (HoldingID >= Input.touchCount
                    || Input.GetTouch(HoldingID).phase == TouchPhase.Ended
                    || (Mathf.Abs(mousePos.x - transform.position.x) > GetComponent<NoteBehavior>().xSize * 0.87f
                    || Mathf.Abs(mousePos.y - transform.position.y) > GetComponent<NoteBehavior>().ySize * 0.87f))
                {
                    //Destroy
                    if (!ClearUnfinish)
                    {
                        // ClearUnfinish makes the payout happen once; on later frames both
                        // branches skip it and the hold stops accruing.
                        ClearUnfinish = true;
                        Score.score += Mathf.Floor(scoreGotFromHold);
                        Destroy(GetComponent<NoteBehavior>().myPrompt.transform.gameObject);
                        // With no bonus earned, the hold score and line objects are left in place.
                        if (scoreGotFromHold != 0)
                        {
                            GetComponent<NoteBehavior>().HoldScoreFinish();
                            Destroy(GetComponent<NoteBehavior>().myHoldScore.transform.gameObject, 1f);
                            Destroy(GetComponent<NoteBehavior>().myLine.transform.gameObject);
                        }
                    }
                }
            }
            else
            {
                //Destroy
                if (!ClearUnfinish)
                {
                    // Having no touches at all also ends the hold, with the same single payout.
                    ClearUnfinish = true;
                    Score.score += Mathf.Floor(scoreGotFromHold);
                    Destroy(GetComponent<NoteBehavior>().myPrompt.transform.gameObject);
                    if (scoreGotFromHold != 0)
                    {
                        GetComponent<NoteBehavior>().HoldScoreFinish();
                        Destroy(GetComponent<NoteBehavior>().myHoldScore.transform.gameObject, 1f);
                        Destroy(GetComponent<NoteBehavior>().myLine.transform.gameObject);
                    }
                }
            }
        }
    }
}
