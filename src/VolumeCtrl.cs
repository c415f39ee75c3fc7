/*
 * Sets the AudioSource's volume at start, from Vars.soundLevel for type 0 or Vars.soundEffect for
 * type 1; any other type leaves it unchanged.
 */
using UnityEngine;
using UnityEngine.UI;

public class VolumeCtrl : MonoBehaviour {

    public int volumeType = 0; // 0 : BGM, 1 : SFX

	void Start () {
	    if(volumeType == 0)// BGM
        {
            GetComponent<AudioSource>().volume = Vars.soundLevel;
        }
        else if(volumeType == 1)// SFX
        {
            GetComponent<AudioSource>().volume = Vars.soundEffect;
        }
	}
	
	void Update () {
	    
	}
}
