/*
 * Ties a board reset to one note. Once that note's note_SelfCheck shows it pressed between 0.72 s
 * and 1.28 s, or its timer passes 1.35 s, each of the 24 button transforms whose access start time
 * is older than myStartTime is reset.
 */
using UnityEngine;
using UnityEngine.UI;

public class resetBoard : MonoBehaviour {

    public board_Controller myBC;

    public int myStartTime;

    GameObject tempG;

	// Use this for initialization
	void Start () 
    {
        myBC = GameObject.Find("button_Manager").GetComponent<board_Controller>();
        transform.GetChild(0).GetComponent<Image>().color = new Color(1, 0.5f, 0.5f, 1);
        transform.GetChild(1).GetComponent<Image>().color = new Color(1, 0.5f, 0.5f, 1);
    }
	
	// Update is called once per frame
	void Update () 
    {
        if ((GetComponent<note_SelfCheck>().timeCnt > 0.72f && GetComponent<note_SelfCheck>().timeCnt < 1.28f && GetComponent<note_SelfCheck>().pressed)
            || GetComponent<note_SelfCheck>().timeCnt > 1.35f)
        {
            for (int i = 0; i < 24; i++)
            {
                if (myBC.temp[i].GetComponent<button_Transform>().myTransAccessStartTime < myStartTime)
                {
                    myBC.temp[i].GetComponent<button_Transform>().resetTransform();
                }
            }
        }
        // Also destroys any live note03 clone that started before this note; this check runs every
        // frame.
        if ((tempG = GameObject.Find("note03(Clone)")) && tempG.GetComponent<noteSelfDestruct>().myTransAccessStartTime < myStartTime)
            Destroy(tempG);
	}
}
