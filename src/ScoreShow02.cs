using UnityEngine;
using System.Collections;
using UnityEngine.UI;

/// <summary>
/// Same results as ScoreShow, but counted up step by step; array holds which field is counting.
/// </summary>
public class ScoreShow02 : MonoBehaviour
{
	public GameObject[] texts;
	private int[] tempScore = new int[7];
	private Text[] grades = new Text[7];
	private int array;
	private float timeCnt;
	public AudioClip countingSE;
	public AudioClip backSE;
	
	void Start ()
	{
		for (int i = 0; i < 7; i ++)
		{
			grades[i] = texts[i].GetComponent<Text>();
			grades[i].text = tempScore[i].ToString ();
		}
	}
	
	void Update ()
	{
		timeCnt += Time.deltaTime;
		showScore ();

		if(Input.GetMouseButtonDown(0))
		{
			// The first tap skips to the end of the count and shows the final values; a tap once it
			// is finished plays a sound and returns to the song list one second later.
			if(array < 7)
			{
				for (int i = 0; i < 4; i ++)
					grades[i].text = Score.grade[i].ToString ();
				grades[4].text = Score.combo.ToString ();
				grades[5].text = ((int)Score.score).ToString ();
				grades[6].text = ((int)Score.highscore).ToString();
				array = 7;
			}
			else if (array == 7)
			{
				GetComponent<AudioSource>().PlayOneShot(backSE);
				Invoke("backToMenu", 1);
			}
		}
	}

	IEnumerator wait ()
	{
		array += 1;
		yield return new WaitForSeconds(1);
		
	}
	
	void showScore()
	{
		// One step every 0.04 s, independent of frame rate.
		if (timeCnt < 0.04f)
		{
			return;
		}
		timeCnt = 0;
		if (array < 7 && GetComponent<AudioSource>().isPlaying == false)
		{
			GetComponent<AudioSource>().PlayOneShot(countingSE);
		}
		else 
		{
		}
		if (array < 4)
		{
			if (tempScore[array] < Score.grade[array])
			{
				tempScore[array] += 1;
				grades[array].text = tempScore[array].ToString ();
			}
			else
			{
				array += 1;
			}
		}
		else if (array == 4)
		{
			if (tempScore[array] < Score.combo)
			{
				tempScore[array] += 1;
				grades[array].text = tempScore[array].ToString ();
			}
			else
			{
				grades[array].text = Score.combo.ToString ();
				array += 1;
			}
		}
		else if (array == 5)
		{
			if (tempScore[array] < Score.score)
			{
				// Score moves in tenths (at least 1), so it completes in about 10 steps and the
				// final text shows the exact value.
				tempScore[array] += (int)Mathf.Max(1, Score.score / 10);
				grades[array].text = tempScore[array].ToString ();
			}
			else
			{
				grades[array].text = ((int)Score.score).ToString ();
				array += 1;
			}
		}
		else if (array == 6)
		{
			grades[array].text = ((int)Score.highscore).ToString();
			array += 1;
		}
	}

	void backToMenu()
	{
		Application.LoadLevel("Song_List");
	}
}
