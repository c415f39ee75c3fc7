/*
 * Plays one section of a story chapter as a run of events; each event is a child of the section's
 * object and carries either a StoryInfo or a DialogInfo. Update works as a state machine on sType.
 * Title waits for the opening card, Story pans and scales the background while captions change
 * with progress, and Dialog types out lines beside character portraits and waits for a click
 * between lines. Moves between events and actions go through the Mask animator's fades, and play
 * resumes only when AnimBoolControl.fadeMiddle turns true. After the last event, LoadScene hands a
 * target scene to Loading_Manager and saves progress in PlayerPrefs.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class Story_controller_ver2 : MonoBehaviour {

    public enum scriptType
    {
        Title,
        Story,
        Dialog
    }

    /// <summary>
    /// Chapter and section are static, so values set before this scene starts are kept and used by
    /// Start and LoadScene.
    /// </summary>
    public static int currentChapter;
    public static int currentSection;
    /// <summary>
    /// Index into the current event's storyEvent or dialogEvent list; it returns to 0 whenever the
    /// next event begins.
    /// </summary>
    private int currentAction;

    /// <summary>
    /// Starts as Title, the enum's first value, until GetEvent picks Story or Dialog.
    /// </summary>
    private scriptType sType;

    /// <summary>
    /// Set by GetEvent from the chapter's music list, so it must be played only after GetEvent has
    /// run.
    /// </summary>
    private AudioClip BGM;
    
    public GameObject CharaGroup;
    public GameObject storyGroup;
    public GameObject dialogGroup;

    public GameObject Mask;

    /// <summary>
    /// While true, Update runs the current event for this frame. Story keeps it true across frames
    /// until its lerp ends, and Dialog clears it after each line until a click.
    /// </summary>
    private bool IsPlaying = true;

    private bool TextAllShowed;
    /// <summary>
    /// True from the start of a fade between events until its midpoint (for the last fade-out, to
    /// the end); clicks are ignored meanwhile.
    /// </summary>
    private bool fading;

    public StoryChapters SC;

    public Text chapterNum;
    public Text chapterName;

    public SpriteRenderer background;
    public Transform BGPos;
    public Transform BGPivot;
    /// <summary>
    /// Makes BGPos take the action's starting position only on the first frame of each story
    /// action; it is cleared when the action ends.
    /// </summary>
    private bool BGChange;
    public StoryInfo SI;
    public Text storyText;
    /// <summary>
    /// Index of the section's child that holds the current event.
    /// </summary>
    private int EventCount;
    private int storyTextCount;
    /// <summary>
    /// Progress of the current story action, from 0 to 1 over that action's moveTime seconds.
    /// </summary>
    private float lerpTime;

    public DialogInfo DI;
    public Image DialogBG;
    public Image CSpriteLeft;
    public Image CSpriteRight;
    public GameObject CLeft;
    public GameObject CRight;
    public Text CNameLeft;
    public Text CNameRight;
    public Text DialogText;
    private int dialogTextCount;
    public Sprite CSprite;
    public GameObject WaitingMark;

    /// <summary>
    /// True once the current line is fully shown, either by ShowDialogText finishing or by a click
    /// cutting it short.
    /// </summary>
    private bool dialogShowEnd;
    /// <summary>
    /// Full text of the line being typed, kept so that a click can show all of it at once.
    /// </summary>
    private string dialogNowUsed;

    /// <summary>
    /// Set after the last line of the last dialog action, so the next playing frame fades to the
    /// next event.
    /// </summary>
    private bool DIend;

    /// <summary>
    /// Portraits on screen per side, in spawn order; index 0 sits nearest the centre at ±460, and
    /// each later one 150 further out.
    /// </summary>
    private List<chara> leftChara = new List<chara>();
    private List<chara> rightChara = new List<chara>();

    /// <summary>
    /// Handle of the running typing coroutine, kept so that a click can stop it.
    /// </summary>
    private IEnumerator co;

    /// <summary>
    /// Pairs a spawned portrait with the character name that Stay, Out and Shake use to find it.
    /// </summary>
    public class chara
    {
        public GameObject CObj;
        public string CName;

        public chara(GameObject _CObj, string _CName)
        {
            CObj = _CObj;
            CName = _CName;
        }
    }

    /// <summary>
    /// Scene index that LoadScene passes to Loading_Manager, unless the ending case applies.
    /// </summary>
    public static int whereToGo = 2;

    void Start()
    {
        GetChapterInfo();
        // Only section 0 shows the title card for 3 seconds; other sections leave sType at Title,
        // and Update moves straight to the first event.
        if(currentSection == 0)
        {
            StartCoroutine(ShowTitle());
        }
    }

    void Update()
    {
        // A click in a dialog event either finishes the typing at once or, if the text is already
        // complete, lets the next dialog line play.
        if(Input.GetMouseButtonDown(0) && sType == scriptType.Dialog && !fading)
        {
            IsPlaying = true;
            WaitingMark.SetActive(false);
            // If the line is still being typed, the click completes it with the same break after
            // 20 characters that ShowDialogText uses and waits again; if the line was already
            // complete, IsPlaying stays true and the switch below plays the next line in this same
            // frame.
            if (!dialogShowEnd)
            {
                dialogShowEnd = true;
                DialogText.text = dialogNowUsed;
                if (DialogText.text.Length > 20)
                {
                    DialogText.text = DialogText.text.Insert(20, "\n");
                }
                StopCoroutine(co);
                WaitingMark.SetActive(true);
                IsPlaying = false;
            }
        }
        if (IsPlaying)
        {
            switch (sType)
            {
                case scriptType.Title:
                    // For a later section there is no title card, so the first event starts at
                    // once; GetEvent runs before PlayOneShot because it is GetEvent that assigns
                    // BGM.
                    if (currentSection != 0)
                    {
                        chapterName.transform.parent.gameObject.SetActive(false);
                        storyGroup.SetActive(true);
                        GetEvent();
                        GetComponent<AudioSource>().PlayOneShot(BGM);
                    }
                    else
                    {
                        // In section 0 the first event waits for the midpoint of the fade that
                        // ShowTitle starts, and the flag is cleared here so the checks below do
                        // not consume it again.
                        if (AnimBoolControl.fadeMiddle)
                        {
                            AnimBoolControl.fadeMiddle = false;
                            chapterName.transform.parent.gameObject.SetActive(false);
                            storyGroup.SetActive(true);
                            GetEvent();
                            GetComponent<AudioSource>().PlayOneShot(BGM);
                        }
                    }
                    break;
                case scriptType.Story:
                    SIactionPlay();
                    break;
                case scriptType.Dialog:
                    if (!DIend)
                    {
                        DIactionPlay();
                    }
                    else
                    {
                        // GetEvent runs right away during the fade, so the checks below see the
                        // new event's type, and play resumes only at the fade's midpoint.
                        IsPlaying = false;
                        fading = true;
                        Mask.GetComponent<Animator>().Play("FadeOutAndIn");
                        currentAction = 0;
                        EventCount++;
                        GetEvent();
                    }
                    break;
            }
        }

        // At a fade's midpoint, the new event starts from a clean screen: the background scale is
        // reset, every portrait is destroyed, both side lists are emptied, and clicks work again.
        if (AnimBoolControl.fadeMiddle && sType == scriptType.Story)
        {
            AnimBoolControl.fadeMiddle = false;
            BGPivot.localScale = Vector3.one;
            foreach(Transform child in CharaGroup.transform)
            {
                Destroy(child.gameObject);
            }
            leftChara.Clear();
            rightChara.Clear();
            IsPlaying = true;
            fading = false;
        }

        // Same reset for a dialog event, except that the background scale is left as it is.
        if (AnimBoolControl.fadeMiddle && sType == scriptType.Dialog)
        {
            AnimBoolControl.fadeMiddle = false;
            foreach (Transform child in CharaGroup.transform)
            {
                Destroy(child.gameObject);
            }
            leftChara.Clear();
            rightChara.Clear();
            IsPlaying = true;
            fading = false;
        }
    }

    /// <summary>
    /// 돌아가는 챕터의 챕터 숫자, 챕터 제목을 변경
    /// </summary>
    public void GetChapterInfo()
    {
        chapterNum.text = SC.Chapter[currentChapter].chapterNum;
        chapterName.text = SC.Chapter[currentChapter].chapterName;
    }

    /// <summary>
    /// EventCount개의 이벤트를 불러옴
    /// </summary>
    public void GetEvent()
    {
        // Once EventCount passes the section's last child, the section is over and the scene
        // changes.
        if (EventCount < SC.Chapter[currentChapter].sections[currentSection].transform.childCount)
        {
            // StoryInfo is tested first, so a child holding both components plays as a story
            // event; a child with neither leaves the previous event and type in place.
            if (SC.Chapter[currentChapter].sections[currentSection].transform.GetChild(EventCount).GetComponent<StoryInfo>())
            {// 만약 해당될 경우 스토리 이벤트 가져오기
                SI = SC.Chapter[currentChapter].sections[currentSection].transform.GetChild(EventCount).GetComponent<StoryInfo>();
                BGM = SC.Chapter[currentChapter].backgroundmusics[SI.usingBGM];
                background.sprite = SC.Chapter[currentChapter].backgrounds[SI.usingBG];
                sType = scriptType.Story;
                Debug.Log(sType + "Story");
            }
            else if (SC.Chapter[currentChapter].sections[currentSection].transform.GetChild(EventCount).GetComponent<DialogInfo>())
            {// 만약 해당될 경우 다이얼로그 이벤트 가져오기
                DI = SC.Chapter[currentChapter].sections[currentSection].transform.GetChild(EventCount).GetComponent<DialogInfo>();
                BGM = SC.Chapter[currentChapter].backgroundmusics[DI.usingBGM];
                sType = scriptType.Dialog;
                DialogBG.sprite = DI.usingBG;
                DIend = false;
                Debug.Log(sType + "Dialog");
            }
        }
        else
        {
            // Clicks stay blocked during the final fade-out, and LoadScene runs 1 s later.
            fading = true;
            Mask.GetComponent<Animator>().Play("FadeOut");
            Invoke("LoadScene", 1f);
        }
    }
    /// <summary>
    /// 스토리 상황일 시 진행하는 함수
    /// </summary>
    public void SIactionPlay()
    {
        // Runs once per frame while the action is playing, with lerpTime driving both the zoom and
        // the caption choice.
        ChangeStoryType(true);
        BGPivot.position = SI.storyEvent[currentAction].BGPivot;
        if (!BGChange)
        {
            BGPos.position = SI.storyEvent[currentAction].BGPosition;
            BGChange = true;
        }
        // Mathf.Lerp clamps its factor, so the scale stops at camScale_End even if lerpTime
        // overshoots 1.
        BGPivot.localScale = Vector3.one * Mathf.Lerp(SI.storyEvent[currentAction].camScale_Start, SI.storyEvent[currentAction].camScale_End, lerpTime);
        storyText.text = SI.storyEvent[currentAction].storyTexts[storyTextCount];
        // The end is checked on the frame after lerpTime reaches 1, so the final scale and the
        // last caption show for one frame before the fade.
        if (lerpTime >= 1.0f)
        {
            IsPlaying = false;
            fading = true;
            Mask.GetComponent<Animator>().Play("FadeOutAndIn");
            // The next action, or the next event through GetEvent, is set up now, but it starts
            // playing only when the fade reaches its midpoint.
            if (currentAction < SI.storyEvent.Count - 1)
            {
                currentAction++;
            }
            else
            {
                currentAction = 0;
                EventCount++;
                GetEvent();
            }

            BGChange = false;
            storyTextCount = 0;
            lerpTime = 0f;
        }
        else if (lerpTime < 1.0f)
        {
            lerpTime += Time.deltaTime / SI.storyEvent[currentAction].moveTime;
            // Each caption gets an equal share of the action's progress: with 3 captions and
            // lerpTime 0.5, 0.5 / (1/3) = 1.5 floors to index 1, the second caption.
            storyTextCount = Mathf.FloorToInt(lerpTime / (1f / SI.storyEvent[currentAction].storyTexts.Length));
            // From lerpTime 1 on (a long frame can pass it by more than a caption's share) the
            // index would reach the length or beyond, so it is clamped to the last caption.
            if(storyTextCount >= SI.storyEvent[currentAction].storyTexts.Length)
            {
                storyTextCount = SI.storyEvent[currentAction].storyTexts.Length - 1;
            }
        }
    }

    /// <summary>
    /// 다이얼로그 상황일 시 진행하는 함수
    /// </summary>
    public void DIactionPlay()
    {
        ChangeStoryType(false);
        // Runs once per dialog line; it ends by clearing IsPlaying, so the next line waits for a
        // click in Update.
        if(DI.dialogEvent[currentAction].SE != null)
        {
            GetComponent<AudioSource>().PlayOneShot(DI.dialogEvent[currentAction].SE);
        }
        dialogNowUsed = DI.dialogEvent[currentAction].dialogTexts[dialogTextCount];
        // The handle is kept so that Update can stop the typing when the player clicks.
        co = ShowDialogText(dialogNowUsed);
        StartCoroutine(co);

        // The first entry in Characters decides the side of the name box, so every dialog action
        // needs at least one character.
        if (DI.dialogEvent[currentAction].Characters[0].cPosition == DialogInfo.CharacterPosition.Left)
        {
            CNameRight.transform.parent.gameObject.SetActive(false);
            CNameLeft.transform.parent.gameObject.SetActive(true);
            CNameLeft.text = DI.dialogEvent[currentAction].Characters[0].cName;
            RectTransform rt = CNameLeft.transform.parent.gameObject.GetComponent<RectTransform>();
            // The box edge widens by 56 for each character after the first: a three-letter name
            // gives -1572 + 2·56 = -1460.
            float max = -1572f + (CNameLeft.text.Length-1)*56;
            rt.offsetMax = new Vector2(max, rt.offsetMax.y);
        }
        else
        {
            CNameLeft.transform.parent.gameObject.SetActive(false);
            CNameRight.transform.parent.gameObject.SetActive(true);
            CNameRight.text = DI.dialogEvent[currentAction].Characters[0].cName;
            RectTransform rt = CNameRight.transform.parent.gameObject.GetComponent<RectTransform>();
            float min = 1572f - (CNameRight.text.Length-1) * 56;
            rt.offsetMin = new Vector2(min, rt.offsetMin.y);
        }
        // Every character in the action applies its fade type and then its act; each is matched by
        // name against the first portrait with that name on each side.
        foreach (DialogInfo.CharacterInfo ch in DI.dialogEvent[currentAction].Characters)
        {
            switch (ch.fadeType)
            {
                case DialogInfo.FadeType.In:
                    if (ch.cPosition == DialogInfo.CharacterPosition.Left)
                    {
                        GameObject temp = Instantiate(CLeft, CharaGroup.transform.position, CharaGroup.transform.rotation) as GameObject;
                        temp.transform.GetChild(0).GetComponent<Image>().sprite = ch.cSprite;
                        temp.transform.SetParent(CharaGroup.transform);
                        // New portraits stack outward from ±460 by 150 each, so the third left
                        // portrait (two already present) is placed at -460 - 300 = -760.
                        temp.GetComponent<RectTransform>().localPosition = new Vector3(-460, 0, 0) + Vector3.left * (leftChara.Count * 150);
                        temp.GetComponent<RectTransform>().localScale = Vector3.one;
                        leftChara.Add(new chara(temp, ch.cName));
                    }
                    else
                    {
                        GameObject temp = Instantiate(CRight, CharaGroup.transform.position, CharaGroup.transform.rotation) as GameObject;
                        temp.transform.GetChild(0).GetComponent<Image>().sprite = ch.cSprite;
                        temp.transform.SetParent(CharaGroup.transform);
                        temp.GetComponent<RectTransform>().localPosition = new Vector3(460, 0, 0) + Vector3.right * (rightChara.Count * 150);
                        temp.GetComponent<RectTransform>().localScale = Vector3.one;
                        rightChara.Add(new chara(temp, ch.cName));
                    }
                    break;
                case DialogInfo.FadeType.Stay:
                    for (int i = 0; i < leftChara.Count; i++)
                    {
                        if (ch.cName == leftChara[i].CName)
                        {
                            leftChara[i].CObj.transform.GetChild(0).GetComponent<Image>().sprite = ch.cSprite;
                            break;
                        }
                    }
                    for (int i = 0; i < rightChara.Count; i++)
                    {
                        if (ch.cName == rightChara[i].CName)
                        {
                            rightChara[i].CObj.transform.GetChild(0).GetComponent<Image>().sprite = ch.cSprite;
                            break;
                        }
                    }
                    break;
                // The portrait takes its last sprite and plays its exit animation, is destroyed 1
                // s later, and leaves the list at once, so SortChara slides the rest inward.
                case DialogInfo.FadeType.Out:
                    for (int i = 0; i < leftChara.Count; i++)
                    {
                        if (ch.cName == leftChara[i].CName)
                        {
                            leftChara[i].CObj.transform.GetChild(0).GetComponent<Image>().sprite = ch.cSprite;
                            leftChara[i].CObj.transform.GetChild(0).GetComponent<Animator>().Play("CLeftAnim_R");
                            Destroy(leftChara[i].CObj.gameObject, 1f);
                            leftChara.RemoveAt(i);
                            StartCoroutine(SortChara(leftChara, 1));
                            break;
                        }
                    }
                    for (int i = 0; i < rightChara.Count; i++)
                    {
                        if (ch.cName == rightChara[i].CName)
                        {
                            rightChara[i].CObj.transform.GetChild(0).GetComponent<Image>().sprite = ch.cSprite;
                            rightChara[i].CObj.transform.GetChild(0).GetComponent<Animator>().Play("CRightAnim_R");
                            Destroy(rightChara[i].CObj.gameObject, 1f);
                            rightChara.RemoveAt(i);
                            StartCoroutine(SortChara(rightChara, 2));
                            break;
                        }
                    }
                    break;
                // Both changes nothing here; the act switch below still applies.
                case DialogInfo.FadeType.Both:
                    break;
            }
            switch (ch.CharaAct)
            {
                case DialogInfo.Act.Shake:
                    for (int i = 0; i < leftChara.Count; i++)
                    {
                        if (ch.cName == leftChara[i].CName)
                        {
                            leftChara[i].CObj.transform.GetChild(0).GetComponent<Animator>().CrossFade("Shake", 1f);
                            break;
                        }
                    }
                    for (int i = 0; i < rightChara.Count; i++)
                    {
                        if (ch.cName == rightChara[i].CName)
                        {
                            rightChara[i].CObj.transform.GetChild(0).GetComponent<Animator>().CrossFade("Shake", 1f);
                            break;
                        }
                    }
                    break;
            }
        }
        IsPlaying = false;
        dialogShowEnd = false;
        // The line index moves through the action's texts first, then the action index moves on,
        // and after the last line of the last action DIend makes Update fade to the next event.
        if (dialogTextCount < DI.dialogEvent[currentAction].dialogTexts.Length - 1)
        {
            dialogTextCount++;
        }
        else
        {
            dialogTextCount = 0;
            if (currentAction < DI.dialogEvent.Count - 1)
            {
                currentAction++;
            }
            else
            {
                DIend = true;
            }
        }
    }

    public void ChangeStoryType(bool b)
    {
        // True shows the story view and hides every dialog element, and false does the reverse.
        storyGroup.transform.GetChild(0).GetChild(0).gameObject.SetActive(b);
        CharaGroup.SetActive(!b);
        dialogGroup.SetActive(!b);
        DialogBG.gameObject.SetActive(!b);
    }

    public IEnumerator ShowDialogText(string dt)
    {
        // The index runs up to the full length, one more character every 0.075 s, so the last step
        // shows the whole line.
        for(int i = 0; i <= dt.Length; i++)
        {
            DialogText.text = dt.Substring(0, i);
            // From the 21st character on, a line break is put after the 20th; a 25-character line
            // ends as 20 characters, a break, then 5 more.
            if(i > 20)
            {
                DialogText.text = DialogText.text.Insert(20, "\n");
            }
            yield return new WaitForSeconds(0.075f);
        }
        WaitingMark.SetActive(true);
        // Reaching here without a click marks the line as complete, so the next click plays the
        // next line rather than finishing this one.
        dialogShowEnd = true;
    }

    public IEnumerator ShowTitle()
    {
        // The title card stays for 3 seconds, and the midpoint of this fade starts the first event
        // in Update.
        yield return new WaitForSeconds(3f);
        Mask.GetComponent<Animator>().Play("FadeOutAndIn");
    }

    public IEnumerator SortChara(List<chara> cList, int place)
    {
        // Place 1 is the left side and place 2 the right; the list is checked again on every step
        // because portraits may be removed while it runs.
        float pos = 460;
        if (cList.Count == 0)
        {
            yield break;
        }
        Debug.Log(cList[0].CObj.GetComponent<RectTransform>().localPosition.x);
        if (place == 1)
        {
            // All left portraits move 2.5 to the right every 0.01 s while the innermost one is at
            // or beyond -460; one starting at -610 stops at -457.5 after 61 steps.
            while (cList.Count > 0 && cList[0].CObj.GetComponent<RectTransform>().localPosition.x <= -pos)
            {
                foreach (chara c in cList)
                {
                    c.CObj.GetComponent<RectTransform>().localPosition = new Vector3(c.CObj.GetComponent<RectTransform>().localPosition.x + 2.5f, c.CObj.GetComponent<RectTransform>().localPosition.y, 0);
                }
                yield return new WaitForSeconds(0.01f);
            }
        }
        else if (place == 2)
        {
            while (cList.Count > 0 && cList[0].CObj.GetComponent<RectTransform>().localPosition.x >= pos)
            {
                foreach (chara c in cList)
                {
                    c.CObj.GetComponent<RectTransform>().localPosition = new Vector3(c.CObj.GetComponent<RectTransform>().localPosition.x - 2.5f, c.CObj.GetComponent<RectTransform>().localPosition.y, 0);
                }
                yield return new WaitForSeconds(0.01f);
            }
        }
    }

    public void LoadScene()
    {
        Application.LoadLevel("Loading");
        // The ending case redirects to scene 6 and switches to chapter 3 section 1 before the save
        // below, so it records EndingStory rather than storyLoaded.
        if(whereToGo == 1 && currentChapter == 3 && currentSection == 0 && playerData.EndingStory)
        {
            Loading_Manager.theSceneToLoad = 6;
            currentChapter = 3;
            currentSection = 1;
        }
        else
        {
            Loading_Manager.theSceneToLoad = whereToGo;
        }

        // Finishing a section 0 marks that chapter's story as seen, both in playerData and under
        // the key "storyLoaded" plus the chapter number.
        if (currentSection == 0)
        {
            playerData.storyLoaded[currentChapter] = true;
            PlayerPrefs.SetInt("storyLoaded" + currentChapter, 1);
        }
        else if (currentChapter == 3 && currentSection == 1)
        {
            // Completing chapter 3 section 1 stores the EndingStory flag.
            PlayerPrefs.SetInt("EndingStory", 1);
        }
        PlayerPrefs.Save();
    }
    /// <summary>
    /// 다음 Event문으로 스킵하는 함수, Dialog부분 사용을 위해 만듦
    /// </summary>
    public void SkipToNextEvent()
    {
        // Ignored while the title is shown; all counters for an event are reset before EventCount
        // moves on.
        if(sType != scriptType.Title)
        {
            IsPlaying = false;
            fading = true;
            currentAction = 0;
            dialogTextCount = 0;
            storyTextCount = 0;
            lerpTime = 0f;
            BGChange = false;
            EventCount++;
            if (EventCount < SC.Chapter[currentChapter].sections[currentSection].transform.childCount)
            {
                Mask.GetComponent<Animator>().Play("FadeOutAndIn");
				// GetEvent is delayed 0.65 s, so the new event is chosen while the screen is faded
				// out.
				Invoke ("GetEvent", .65f);
            }
            else
            {
                Mask.GetComponent<Animator>().Play("FadeOut");
                Invoke("LoadScene", 1f);
            }
        }
    }
}
