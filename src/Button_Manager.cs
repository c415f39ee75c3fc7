using UnityEngine;

/// <summary>
/// The main menu's button list: a click on it opens or closes the list, and while it is open a
/// click on an entry leaves through Loading for that entry's scene.
/// </summary>
public class Button_Manager : MonoBehaviour
{
	public bool listOpened;
	public GameObject[] entries;
	public int[] entryScenes;

	Vector3 mousePos;

	void Update ()
	{
		if (!Input.GetMouseButtonDown (0))
			return;
		mousePos = Camera.main.ScreenToWorldPoint (new Vector3 (Input.mousePosition.x, Input.mousePosition.y, transform.position.z - Camera.main.transform.position.z));
		if (Vector3.Distance (transform.position, mousePos) < 0.8f)
		{
			listOpened = !listOpened;
			foreach (GameObject entry in entries)
				entry.SetActive (listOpened);
		}
		else if (listOpened)
		{
			for (int i = 0; i < entries.Length; i++)
			{
				if (Vector3.Distance (entries[i].transform.position, mousePos) < 0.8f)
				{
					Application.LoadLevel ("Loading");
					Loading_Manager.theSceneToLoad = entryScenes[i];
				}
			}
		}
	}
}
