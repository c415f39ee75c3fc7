using UnityEngine;

/// <summary>
/// On the story mask: fadeMiddle turns true once each play of "FadeOutAndIn" reaches its middle,
/// when the screen is covered; the story code clears it.
/// </summary>
public class AnimBoolControl : MonoBehaviour
{
	public static bool fadeMiddle;
	bool passedMiddle;

	void Update ()
	{
		AnimatorStateInfo info = GetComponent<Animator> ().GetCurrentAnimatorStateInfo (0);
		if (info.IsName ("FadeOutAndIn") && info.normalizedTime >= 0.5f)
		{
			if (!passedMiddle)
				fadeMiddle = true;
			passedMiddle = true;
		}
		else
		{
			passedMiddle = false;
		}
	}
}
