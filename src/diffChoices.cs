using UnityEngine;

/// <summary>
/// The song list's difficulty: 0 easy, 1 normal, 2 hard, 3 NM (only for songs with
/// Vars.mNMEnabled). It starts from playerData.tempSerial % 4 and changes only when one of the
/// choices is clicked, which also moves the serial to that difficulty of the same song.
/// </summary>
public class diffChoices : MonoBehaviour
{
	public int difficulty;
	public Transform[] choices = new Transform[0];

	Vector3 mousePos;

	void Awake ()
	{
		difficulty = playerData.tempSerial % 4;
	}

	void Update ()
	{
		if (Input.GetMouseButtonDown (0))
		{
			mousePos = Camera.main.ScreenToWorldPoint (new Vector3 (Input.mousePosition.x, Input.mousePosition.y, Camera.main.transform.position.z * -1));
			for (int i = 0; i < choices.Length; i++)
			{
				if (Vector3.Distance (choices[i].position, mousePos) < 0.6f && (i < 3 || Vars.mNMEnabled[playerData.tempSerial / 4]))
				{
					difficulty = i;
					playerData.tempSerial = playerData.tempSerial / 4 * 4 + i;
				}
			}
		}
	}
}
