using UnityEngine;
using UnityEngine.UI;

public class progress_Line_Anim : MonoBehaviour {
    
    public AudioClip mySong;

    public board_Controller myBoardController;

	// Use this for initialization
	void Start () 
    {
	}
	
	// Update is called once per frame
	void Update () 
    {
        // Fill runs from 0 at song start to 1 at the clip's length, both in seconds.
        GetComponent<Image>().fillAmount = myBoardController.timeSinceSongStart / myBoardController.GetComponent<AudioSource>().clip.length;
    }
}
