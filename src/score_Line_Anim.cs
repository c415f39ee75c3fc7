/*
 * Animates the score bar, a pen marker and rank badges from the shared Score against the song's
 * maximum. Once the board controller reports the song ready, a smoothed ratio fills the bar and
 * slides the pen, while the raw ratio picks the rank badge. A badge's animation pauses the bar and
 * hides the pen until the animation has played through once.
 */
using UnityEngine;
using UnityEngine.UI;

public class score_Line_Anim : MonoBehaviour {
    public GameObject myPen;
    public board_Controller myBoardController;

    public Animator rankPerfect;
    public Animator rankS;
    public Animator rankA;
    public Animator rankB;
    public Animator rankC;
    public Animator rankD;

    public float maxScore;
    private float progress;

    bool rankAnimating;
    float penStartPos;

	// Use this for initialization
	void Start () 
    {
        // The pen's starting x; its target is this plus 2058 times the score ratio, so half the
        // maximum score puts it 1029 units to the right.
        penStartPos = myPen.transform.localPosition.x;
	}
	
	// Update is called once per frame
	void Update () 
    {
        // maxScore comes from the loaded song, so nothing updates before the song is ready.
        if (!myBoardController.songSetReady)
            return;
        maxScore = myBoardController.song.mMaxScore;
        // Moves 5% of the remaining gap each frame: heading from 0 towards 0.8, progress is 0.04
        // after one frame and about 0.078 after two.
        progress = Mathf.Lerp(progress, Score.score / maxScore,0.05f);
        if (!rankAnimating)
        {
            // Zero or negative progress shows as an empty bar.
            if (progress > 0)
                GetComponent<Image>().fillAmount = progress;
            else if (progress <= 0)
                GetComponent<Image>().fillAmount = 0;
            myPen.transform.localPosition = Vector3.Lerp(myPen.transform.localPosition, 
                new Vector3(penStartPos + 2058 * Score.score / maxScore, myPen.transform.localPosition.y, myPen.transform.localPosition.z), 0.05f);
        }
        // Ratios below 0.5 show no badge. Each higher block turns off the badge below it, so the
        // last block that applies leaves its badge active and decides rankAnimating; at 0.85 the C
        // block runs first and the B block then replaces it.
        if (Score.score / maxScore >= 0.5 && Score.score / maxScore < 0.7)
        {
            rankD.gameObject.SetActive(true);
            rankAnimating = true;
            myPen.GetComponent<SpriteRenderer>().enabled = false;
            // normalizedTime above 1 means the badge animation has played once, so its child
            // sprite is hidden and the pen and bar resume.
            if (rankD.GetCurrentAnimatorStateInfo(0).normalizedTime > 1f)
            {
                rankAnimating = false;
                rankD.transform.GetChild(0).GetComponent<SpriteRenderer>().enabled = false;
                myPen.GetComponent<SpriteRenderer>().enabled = true;

            }
        }
        if (Score.score / maxScore >= 0.7)
        {
            rankD.gameObject.SetActive(false);
            rankC.gameObject.SetActive(true);
            rankAnimating = true;
            myPen.GetComponent<SpriteRenderer>().enabled = false;
            if (rankC.GetCurrentAnimatorStateInfo(0).normalizedTime > 1f)
            {
                rankAnimating = false;
                rankC.transform.GetChild(0).GetComponent<SpriteRenderer>().enabled = false;
                myPen.GetComponent<SpriteRenderer>().enabled = true;
            }
        }
        if (Score.score / maxScore >= 0.8)
        {
            rankC.gameObject.SetActive(false);
            rankB.gameObject.SetActive(true);
            rankAnimating = true;
            myPen.GetComponent<SpriteRenderer>().enabled = false;
            if (rankB.GetCurrentAnimatorStateInfo(0).normalizedTime > 1f)
            {
                rankAnimating = false;
                rankB.transform.GetChild(0).GetComponent<SpriteRenderer>().enabled = false;
                myPen.GetComponent<SpriteRenderer>().enabled = true;
            }
        }
        if (Score.score / maxScore >= 0.9)
        {
            rankB.gameObject.SetActive(false);
            rankA.gameObject.SetActive(true);
            rankAnimating = true;
            myPen.GetComponent<SpriteRenderer>().enabled = false;
            if (rankA.GetCurrentAnimatorStateInfo(0).normalizedTime > 1f)
            {
                rankAnimating = false;
                rankA.transform.GetChild(0).GetComponent<SpriteRenderer>().enabled = false;
                myPen.GetComponent<SpriteRenderer>().enabled = true;
            }
        }
        if (Score.score / maxScore >= 0.97)
        {
            rankA.gameObject.SetActive(false);
            rankS.gameObject.SetActive(true);
            rankAnimating = true;
            myPen.GetComponent<SpriteRenderer>().enabled = false;
            if (rankS.GetCurrentAnimatorStateInfo(0).normalizedTime > 1f)
            {
                rankAnimating = false;
                rankS.transform.GetChild(0).GetComponent<SpriteRenderer>().enabled = false;
                myPen.GetComponent<SpriteRenderer>().enabled = true;
            }
        }
        // Uses the smoothed progress, so the perfect badge shows slightly after the score reaches
        // max (the lerp settles a float step short of 1) and the bar stays frozen.
        if (progress >= 1f || Mathf.Approximately(progress, 1f))
        {
            // Replaces the S badge and pins the bar full; rankAnimating is not cleared in this
            // block.
            rankS.gameObject.SetActive(false);
            rankPerfect.gameObject.SetActive(true);
            rankAnimating = true;
            myPen.GetComponent<SpriteRenderer>().enabled = false;
            GetComponent<Image>().fillAmount = 1f;  //end point
        }
    }
}
