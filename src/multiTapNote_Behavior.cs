/*
 * Spawns a timed run of prompt notes on the board canvas at this object's position and judges one
 * tap per prompt, in order. setNote supplies the beat interval, prompt count and note size. Each
 * unpaused frame, Update finds the nearest touch and spawns the next prompt once an interval has
 * elapsed. It grades a fresh touch inside the hit box as perfect or good by how far it lands from
 * the current prompt's due time, and counts a miss once that time is half an interval past. The
 * object destroys itself once all prompts are judged.
 */
using UnityEngine;

public class multiTapNote_Behavior : MonoBehaviour {

    //multiclick note sw
    public float milisecondsPerBeat;
    private float timeSinceCreated;
    /// <summary>
    /// Starts high so the first prompt spawns on the first unpaused frame, as long as
    /// milisecondsPerBeat is below it.
    /// </summary>
    float checkBeat = 5000;
    /// <summary>
    /// Holds up to 50 prompts, so totalNum must not exceed 50.
    /// </summary>
    private GameObject[] Prompts = new GameObject[50];  //max
    int totalNum;
    int tempNum;
    public bool transFormSuceeded;

    public GameObject myPrompt;
    public GameObject[] grade;
    public GameObject[] gradeAside;
    int tempPromptSerial;
    int clickCnt;

    //touch position control
    public GameObject myCanvas;
    RectTransform myCanvasRectTransform;
    Vector2 mousePosOnMyRect;
    Vector2 myPosOnMyRect;
    int touchCount;
    int touchID;
    Vector2 mousePos;
    Vector2 myNoteSize;

    TimeOut gameTimeOut;
    int paused;

	// Use this for initialization
	void Start () 
    {
        gameTimeOut = GameObject.FindGameObjectWithTag("timeOut").GetComponent<TimeOut>();
        myCanvas = GameObject.Find("boardCanvas");
        myCanvasRectTransform = myCanvas.GetComponent<RectTransform>();
        myPosOnMyRect = GetComponent<RectTransform>().localPosition;
	}
	
	// Update is called once per frame
	void Update () 
    {
        paused = gameTimeOut.paused;
        if (paused == 1)
            return;
        touchCount = Input.touchCount;
        if (touchCount > 0)
        {
            // A far-off starting point makes the first touch always win; the loop keeps the touch
            // whose world point is nearest the note and stores its index in touchID.
            mousePos = new Vector3(10000,10000,10000);
            for (int i = 0; i < touchCount; i++)
            {
                Vector3 temppos = new Vector3(Input.GetTouch(i).position.x, Input.GetTouch(i).position.y, 100);
                if (Vector3.Distance(mousePos, transform.position) > Vector3.Distance(Camera.main.ScreenToWorldPoint(temppos), transform.position))
                {
                    mousePos = Camera.main.ScreenToWorldPoint(new Vector3(Input.GetTouch(i).position.x, Input.GetTouch(i).position.y, 100));
                    touchID = i;
                }
            }
            // The chosen touch is turned into canvas-local coordinates so it can be compared with
            // myPosOnMyRect.
            RectTransformUtility.ScreenPointToLocalPointInRectangle(myCanvasRectTransform, Input.GetTouch(touchID).position, Camera.main, out mousePosOnMyRect);
        }
        checkBeat += Time.deltaTime;
        timeSinceCreated += Time.deltaTime;
        if (checkBeat > milisecondsPerBeat && tempPromptSerial < totalNum)
        {
            checkBeat = 0;
            Prompts[tempPromptSerial] = (GameObject)Instantiate(myPrompt, transform.position, transform.rotation);
            Prompts[tempPromptSerial].transform.SetParent(myCanvas.transform, false);

            Prompts[tempPromptSerial].transform.localPosition = myPosOnMyRect;
            Prompts[tempPromptSerial].GetComponent<NoteBehavior>().xSize = myNoteSize.x;
            Prompts[tempPromptSerial].GetComponent<NoteBehavior>().ySize = myNoteSize.y;
            tempPromptSerial++;
        }
        // While totalNum is still zero this fires on the first frame, so setNote has to be called
        // before Update first runs.
        if (clickCnt >= totalNum)
        {
            Destroy(gameObject);
            return;
        }
        // The hit box reaches 40 canvas units per unit of note size on each side of the centre;
        // with a size of (1, 1) a touch within 40 units on both axes counts.
        if (Mathf.Abs(mousePosOnMyRect.x - myPosOnMyRect.x) < 40 * myNoteSize.x
            && Mathf.Abs(mousePosOnMyRect.y - myPosOnMyRect.y) < 40 * myNoteSize.y
            && touchCount > 0)
        {
            if (Input.GetTouch(touchID).phase == TouchPhase.Began)
            {
                // Prompt clickCnt is due at noteSpeed/1000 plus clickCnt intervals after creation.
                // Example: noteSpeed 1000, interval 0.5 and clickCnt 2 give 2.0; a touch at 2.05
                // is off by 0.05, under 0.1, so it is perfect.
                if (Mathf.Abs((timeSinceCreated - Vars.noteSpeed / 1000) - clickCnt * milisecondsPerBeat) < 0.1f && transFormSuceeded)
                {
                    Instantiate(grade[0], transform.position, transform.rotation);
                    Instantiate(gradeAside[0], new Vector3(-8, 1f), transform.rotation);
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
                    if (Prompts[clickCnt].gameObject)
                        Destroy(Prompts[clickCnt].gameObject);
                    clickCnt++;
                }
                else if (Mathf.Abs((timeSinceCreated - Vars.noteSpeed / 1000) - clickCnt * milisecondsPerBeat) < milisecondsPerBeat*0.5)
                {
                    // Off by less than half an interval but not within 0.1 gives good and 700
                    // points; with interval 0.5, a touch at 2.2 is off by 0.2, which is under
                    // 0.25.
                    Instantiate(grade[1], transform.position, transform.rotation);
                    Instantiate(gradeAside[1], new Vector3(-8, 1f), transform.rotation);
                    Score.grade[1]++;
                    Score.score += 700;
                    Score.tempCombo++;
                    if (Application.platform == RuntimePlatform.Android)
                    {
                        GameObject.FindGameObjectWithTag("perfectSE").GetComponent<AndroidAudioBypass.BypassAudioSource>().Play();
                    }
                    else
                    {
                        GameObject.FindGameObjectWithTag("BypassManager").GetComponent<AudioSource>().PlayOneShot(GameObject.FindGameObjectWithTag("BypassManager").GetComponent<bypassSECtrol>().SEs[0]);
                    }
                    if (Prompts[clickCnt].gameObject)
                    {
                        Destroy(Prompts[clickCnt].gameObject);
                    }
                    clickCnt++;
                }
            }
        }
        // Once the due time plus half an interval passes with no hit (2.25 in the example), the
        // current prompt counts as a miss, the combo resets and judging moves to the next prompt.
        if (timeSinceCreated - (Vars.noteSpeed / 1000) > clickCnt * milisecondsPerBeat + milisecondsPerBeat * 0.5f)
        {
            Instantiate(gradeAside[3], new Vector3(-8, 1), transform.rotation);
            Score.grade[3]++;
            Score.tempCombo = 0;
            if (Prompts[clickCnt].gameObject)
                Destroy(Prompts[clickCnt].gameObject);
            clickCnt++;
        }
	}
    public void setNote(float mbp, int tNum, Vector2 notesize)
    {
        milisecondsPerBeat = mbp;
        totalNum = tNum;
        myNoteSize = notesize;
    }
}
