/*
 * Loads build index theSceneToLoad asynchronously with activation held back, then allows
 * activation once progress passes 0.85 and at least one second has elapsed, so this screen stays
 * up for at least a second.
 */
using UnityEngine;
using System.Collections;

public class Loading_Manager : MonoBehaviour
{
	public static int theSceneToLoad;
	AsyncOperation loadingLevel;
	float timePassed;
	public float thatprogress;

	IEnumerator loadTheLevel() { //비동기로 레벨 로딩을 개시하는 함수
		loadingLevel = Application.LoadLevelAsync(theSceneToLoad);
		loadingLevel.allowSceneActivation = false;	
		yield return 0;
	}
	
	void Start()
	{
		Resources.UnloadUnusedAssets();
		StartCoroutine("loadTheLevel");
	}

	void Update()
	{
		timePassed += Time.deltaTime;
		thatprogress = loadingLevel.progress;

		if (loadingLevel.progress > 0.85f && timePassed > 1f) { //최소 1초 이상은 무조건 생존하도록..
			loadingLevel.allowSceneActivation = true;
		}


	}
}
