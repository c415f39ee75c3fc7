using UnityEngine;

/// <summary>
/// A note on the board: its size in cells and, for a long note, its prompt, line and hold score.
/// </summary>
public class NoteBehavior : MonoBehaviour
{
	public float xSize = 1;
	public float ySize = 1;
	public bool isLongNote;
	public float holdMaxTime;
	public GameObject myPrompt;
	public GameObject myLine;
	public GameObject myHoldScore;

	public void LongNoteCheck ()
	{
	}

	public void HoldScoreUpdate (float holdScore)
	{
	}

	public void HoldScoreFinish ()
	{
	}
}
