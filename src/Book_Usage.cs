/*
 * Turns the pages of a song-selection book on click and plays a preview clip for the page shown.
 * Update maps the mouse into world space. Clicks in two hotspots swap the two page materials and
 * run page_down forward or backward. After any accepted click, playerData.tempSerial is set from
 * the page, and playMusic is scheduled one second later. shownMusic lets playMusic start a clip
 * only once per page turn.
 */
using UnityEngine;
using UnityEngine.UI;

public class Book_Usage : MonoBehaviour {
    public AnimationClip openBook;
    public AnimationClip pageDown;
    AnimationClip closeBook;

    Vector3 mousePos;
    public GameObject bookUp;

    public Material nextPage;
    public Material lastPage;

    public Material tempPage;
    public GameObject page16;
    public GameObject page17;


    public AudioClip pressSE;
    public AudioClip diffSE;
    public AudioClip backSE;
    public AudioClip playSE;
    public AudioClip pageChangingSE;
    public AudioClip bookOpenSE;

    bool shownMusic = false;
    public AudioClip[] theSongs;
    public diffChoices mySongListManager;
    /// <summary>
    /// tempPage starts as lastPage so playMusic can read a page name before any click.
    /// </summary>
    void Start () {
        tempPage = lastPage;
        playMusic();
	}
	
	
	void Update () {
        // The z value is the distance from a camera at negative z to the plane z = 0, so the point
        // lands on that plane.
        mousePos = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, Camera.main.transform.position.z * -1));
        if (Input.GetMouseButtonDown(0)) {
            #region 切換動画の開始
            // The right-hand hotspot turns forward; clicks during a running turn are ignored.
            if (mousePos.x > 6.2f && mousePos.x < 7.5f && mousePos.y > -5.2f && mousePos.y < -4.4f) {
                if (GetComponent<Animation>().IsPlaying("page_down")) {
                    return;
                }
                shownMusic = false;
                GetComponent<AudioSource>().PlayOneShot(pageChangingSE);
                // These three assignments swap nextPage and lastPage and leave tempPage equal to
                // the new lastPage. For example, next A and last B become next B and last A.
                tempPage = nextPage;
                nextPage = lastPage;
                lastPage = tempPage;
                page16.GetComponent<SkinnedMeshRenderer>().material = lastPage;

                page17.GetComponent<SkinnedMeshRenderer>().material = nextPage;


                GetComponent<Animation>()["page_down"].speed = 1f;

                GetComponent<Animation>()["page_down"].time = 0;

                GetComponent<Animation>().Play("page_down");
            }

            else if(mousePos.x > -9.5f && mousePos.x < -8.6f && mousePos.y > -5.2f && mousePos.y < -4.4f) {
                // The left-hand hotspot turns backward: the materials go on the opposite pages,
                // and page_down plays in reverse from the clip's end.
                if (GetComponent<Animation>().IsPlaying("page_down")) { return; }
                shownMusic = false;
                GetComponent<AudioSource>().PlayOneShot(pageChangingSE);
                tempPage = nextPage;
                nextPage = lastPage;
                lastPage = tempPage;
                page17.GetComponent<SkinnedMeshRenderer>().material = lastPage;

                page16.GetComponent<SkinnedMeshRenderer>().material = nextPage;


                GetComponent<Animation>()["page_down"].speed = -1f;
                GetComponent<Animation>()["page_down"].time = GetComponent<Animation>()["page_down"].clip.length;
                GetComponent<Animation>().Play("page_down");
                Debug.Log(2);
            }
            #endregion
            #region 切換動画の終了
            else {
                // A click outside both hotspots only plays the press sound.
                GetComponent<AudioSource>().PlayOneShot(pressSE);
            }
            // Page "UV02" sets serial 0; any other page sets 1 plus the chosen difficulty.
            if(tempPage) {
                Invoke("playMusic", 1);
                //UV02 不习惯
                //-0  以難度formal
                if(tempPage.name != "UV02") {
                    playerData.tempSerial = 1;
                    playerData.tempSerial += mySongListManager.difficulty;
                }
                else {
                    playerData.tempSerial = 0;
                }
            }
            #endregion
        }
    }


    void playMusic() {
        if(tempPage.name != "UV02") {
            if(!shownMusic) {
                // && binds before ||, so a forward turn always qualifies, while a backward turn
                // qualifies only in its first tenth of normalized time.
                if (GetComponent<Animation>()["page_down"].normalizedTime < 0.1 && GetComponent<Animation>()["page_down"].speed == -1 ||
                GetComponent<Animation>()["page_down"].speed == 1)
                {
                    shownMusic = true;
                    GetComponent<AudioSource>().clip = theSongs[1];
                    GetComponent<AudioSource>().Play();
                }
            }
            
        }
        else {
            if (!shownMusic) {
                if (GetComponent<Animation>()["page_down"].normalizedTime < 0.1 && GetComponent<Animation>()["page_down"].speed == -1 ||
                GetComponent<Animation>()["page_down"].speed == 1) {
                    shownMusic = true;
                    GetComponent<AudioSource>().clip = theSongs[0];
                    GetComponent<AudioSource>().Play();
                }
            }
            
        }
    }
}
