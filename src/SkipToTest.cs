/*
 * A click jumps the metronome to its test phase, then removes this button and its text.
 */
using UnityEngine;

public class SkipToTest : MonoBehaviour {

	public PlayMetronome _playaudio;

	public GameObject text;

	void OnMouseDown ()
	{
		_playaudio.skip ();
		Destroy (text);
		Destroy (gameObject);
	}
}
