using UnityEngine;

/// <summary>
/// Disabled on the hold effect until its finger lifts; once enabled it removes the effect when its
/// particles are done.
/// </summary>
public class EffectSelfDestruct : MonoBehaviour
{
	void Update ()
	{
		if (!GetComponent<ParticleSystem> ().IsAlive ())
			Destroy (gameObject);
	}
}
