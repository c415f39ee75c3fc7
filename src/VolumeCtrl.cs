using UnityEngine;
using UnityEngine.UI;

public class VolumeCtrl : MonoBehaviour {

    public int volumeType = 0; // 0 : BGM, 1 : SFX

	void Start () {
	    // Only the BGM type is given a level here.
	    if(volumeType == 0)// BGM
        {
            GetComponent<AudioSource>().volume = Vars.soundLevel;
        }
	}
	
	void Update () {
	    
	}
}
