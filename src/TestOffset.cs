/*
 * Shows a practice note and grades taps against it. SpawnNote, called by the metronome's test
 * loop, starts a note that shrinks from scale 3 to 0.65 and turns 90 degrees over noteSpeed
 * milliseconds. A tap on this object is judged by how far noteTime is from that moment. The tap
 * spawns one of four judgement objects and plays a matching sound.
 */
using UnityEngine;

public class TestOffset : MonoBehaviour {

	public GameObject note;
	public GameObject noteMiddle;
	public GameObject[] judge;
	//Note time counts
	private float noteTime;
	/// <summary>
	/// Read from Vars.noteSpeed once, when the component is created; 650 gives 0.65 s.
	/// </summary>
	private float noteMaxTime = Vars.noteSpeed / 1000;
	//Get the note object and the judgements
	private GameObject TheNote;
	private GameObject TheJudge;
	
	

	/// <summary>
	/// Set on the first graded tap so each note is judged once; SpawnNote clears it.
	/// </summary>
	private bool ispressed;
	//SEs;
	private GameObject PerfectSE;
	private GameObject GoodSE;

	// Use this for initialization
	void Start ()
	{
		// These tagged sound objects are used only on Android; other platforms play clips through
		// the BypassManager object.
		PerfectSE = GameObject.FindGameObjectWithTag ("perfectSE");
		GoodSE = GameObject.FindGameObjectWithTag ("goodSE");
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(TheNote != null)
		{
			noteTime += Time.deltaTime;
			TheNote.transform.localScale = new Vector3(Mathf.Lerp(3, 0.65f, noteTime / noteMaxTime),Mathf.Lerp(3, 0.65f, noteTime / noteMaxTime),1);
			TheNote.transform.eulerAngles = new Vector3(0, 0, Mathf.Lerp(0, -90, noteTime / noteMaxTime));
		}

	}

	public void SpawnNote ()
	{
		ispressed = false;
		noteTime = 0;
		TheNote = Instantiate (note, transform.position, transform.rotation) as GameObject;
		// The note lives 0.38 s past its target, the edge of the widest window.
		Destroy(TheNote, noteMaxTime + 0.38f);
	}
	
	void OnMouseDown ()
	{
		// Windows are checked narrowest first: within 0.08 s gives judge[0], 0.18 judge[1], 0.28
		// judge[2], and 0.38 judge[3] with no sound. With noteMaxTime 0.65, a tap at 0.75 s is
		// 0.10 late and gets judge[1].
		if (noteTime > noteMaxTime - 0.08f && noteTime < noteMaxTime + 0.08f && !ispressed)
		{
			TheJudge = Instantiate (judge[0], transform.position, transform.rotation) as GameObject;
			ispressed = true;
			
			if(Application.platform == RuntimePlatform.Android)
				PerfectSE.GetComponent<AndroidAudioBypass.BypassAudioSource>().Play();
			else
				GameObject.FindGameObjectWithTag("BypassManager").GetComponent<AudioSource>().PlayOneShot(GameObject.FindGameObjectWithTag("BypassManager").GetComponent<bypassSECtrol>().SEs[0]);
		}
		else if (noteTime > noteMaxTime - 0.18f && noteTime < noteMaxTime + 0.18f && !ispressed)
		{
			TheJudge = Instantiate (judge[1], transform.position, transform.rotation) as GameObject;
			ispressed = true;
			
			if(Application.platform == RuntimePlatform.Android)
				PerfectSE.GetComponent<AndroidAudioBypass.BypassAudioSource>().Play();
			else
				GameObject.FindGameObjectWithTag("BypassManager").GetComponent<AudioSource>().PlayOneShot(GameObject.FindGameObjectWithTag("BypassManager").GetComponent<bypassSECtrol>().SEs[0]);
		}
		else if (noteTime > noteMaxTime - 0.28f && noteTime < noteMaxTime + 0.28f && !ispressed)
		{
			TheJudge = Instantiate (judge[2], transform.position, transform.rotation) as GameObject;
			ispressed = true;
			
			if(Application.platform == RuntimePlatform.Android)
				GoodSE.GetComponent<AndroidAudioBypass.BypassAudioSource>().Play();
			else
				GameObject.FindGameObjectWithTag("BypassManager").GetComponent<AudioSource>().PlayOneShot(GameObject.FindGameObjectWithTag("BypassManager").GetComponent<bypassSECtrol>().SEs[1]);
		}
		else if (noteTime > noteMaxTime - 0.38f && noteTime < noteMaxTime + 0.38f && !ispressed)
		{
			TheJudge = Instantiate (judge[3], transform.position, transform.rotation) as GameObject;
			ispressed = true;
		}
		
		// Each judgement object is removed half a second after it appears.
		if (TheJudge != null)
		{
			Destroy (TheJudge, 0.5f);
		}
	}
}
