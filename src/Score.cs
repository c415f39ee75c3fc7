using UnityEngine;

/// <summary>
/// Results of the current play, shared by the note scripts, the score line and the result screens:
/// grade holds the perfect, great, good and miss counts.
/// </summary>
public class Score
{
	public static int[] grade = new int[4];
	public static int combo;
	public static int tempCombo;
	public static float score;
	public static float highscore;
}
