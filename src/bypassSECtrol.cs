using UnityEngine;
using AndroidAudioBypass;

/// <summary>
/// Keeps the bypass sound effect volume in step with Vars.soundEffect.
/// </summary>
public class bypassSECtrol : MonoBehaviour {
	public BypassAudioSource[] mySEs;
	public AudioClip[] SEs;
	
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Only element 0 is compared, yet 5 are written, so mySEs needs at least 5 entries.
		if(mySEs[0].m_volume != Vars.soundEffect)
		{
			for (int i = 0; i < 5; i ++)
			{
				mySEs[i].m_volume = Vars.soundEffect;
			}
		}
	}


}
