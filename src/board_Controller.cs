using UnityEngine;

/// <summary>
/// Plays the selected chart on the 24-cell board.
/// </summary>
public class board_Controller : MonoBehaviour
{
	public Vars.music song;
	public bool songSetReady;
	public float timeSinceSongStart;
	public GameObject[] temp;
}
