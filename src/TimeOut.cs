using UnityEngine;

/// <summary>
/// Pause button of Game_Play (tag "timeOut"): a click toggles paused, 1 paused and 0 playing.
/// </summary>
public class TimeOut : MonoBehaviour
{
	public int paused;

	void OnMouseDown ()
	{
		paused = 1 - paused;
	}
}
