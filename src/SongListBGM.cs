using UnityEngine;

public class SongListBGM : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
		// Unity names a renderer's instantiated material "<name> (Instance)", so the music plays
		// only while UV02 is shown.
		if (GetComponent<SkinnedMeshRenderer> ().material.name == "UV02 (Instance)") {
			if (GetComponent<AudioSource> ().isPlaying == false) {
				GetComponent<AudioSource> ().Play ();
			}


		} else {
			GetComponent<AudioSource> ().Stop ();
		}
	}
}
