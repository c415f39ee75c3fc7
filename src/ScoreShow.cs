/*
 * Fills seven UI texts once with the last result: slots 0 to 3 get the four grade counts, 4 the
 * combo, 5 the score and 6 the high score.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScoreShow : MonoBehaviour
{
	public GameObject[] texts;
	public Text[] grades;

	void Start ()
	{
		for (int i = 0; i < 7; i ++)
		{
			if (i == 7)
			{
				break;
			}
			grades[i] = texts[i].GetComponent<Text>();
			if (i < 4)
			{
				grades[i].text = Score.grade[i].ToString ();
			}
			else if (i == 4)
			{
				grades[i].text = Score.combo.ToString ();
			}
			else if (i == 5)
			{
				grades[i].text = Score.score.ToString ();
			}
			else if (i == 6)
			{
				grades[i].text = Score.highscore.ToString ();
			}
		}
	}

	void FixedUpdate ()
	{

	}
}
