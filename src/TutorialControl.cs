/*
 * Pages through one tutorial, picked by the static currentTutorial as an index into
 * tutorialPrefab; each child of that prefab carries one page's TutorialVars. childNum is the page
 * index. Start and SetChildNum set the previous/next buttons and load the page, while Update shows
 * the page number and cycles the page's pictures every two seconds. Clicking this object advances
 * one page, and clicking past the last page saves the tutorial as unlocked and picks the scene to
 * load next.
 */
using UnityEngine;

public class TutorialControl : MonoBehaviour {
	public static int currentTutorial = 0;

	/// <summary>
	/// Scene index loaded afterwards when the tutorial is not part of a chain.
	/// </summary>
	public static int tutorialReturnScene;
	/// <summary>
	/// While true and playerData.tutorials is above zero, SceneReturn chains to another tutorial
	/// instead of returning.
	/// </summary>
	public static bool fromSongList;

	public GameObject[] tutorialPrefab;
	public SpriteRenderer tutorialPic;
	public TextMesh tutorialTitle;
	public TextMesh tutorialText;
	public TextMesh pageText;
	public GameObject previous;
	public GameObject next;

	private TutorialVars _tutorial;	//現在に読込んでるチュートリアル部分の情報
	private float changePicTime;	//圖片切換時間(每2秒切換圖片)
	private int picNum;				//圖片累積
	private int childNum;			//チュートリアル部分累積
	private bool returning;

	void Start ()
	{
		//頁面範囲(一)假如沒有チュートリアル部分(一)上一步的按鈕將不會顯示
		if (childNum == 0) {
			previous.SetActive(false);
		}
		else {
			previous.SetActive(true);
		}
		
		//頁面範圍(二)假如現在的頁面(第一)到最後一個チュートリアル部分(第四)觀看完畢，下一步的按鈕將不會顯示
		if (childNum == tutorialPrefab[currentTutorial].transform.childCount-1) {
			next.SetActive(false);
		}
		else {
			next.SetActive(true);
		}
		
		//如果累積的チュートリアル小於回復チュートリアル的総共部分
		//如果現在想跳到下一頁，到目前為止都ok的話，就會讀取。
		if (childNum < tutorialPrefab[currentTutorial].transform.childCount)
		{
			GetTutorialPart();
		}
	}

	void Update ()
	{
		changePicTime += Time.deltaTime;

		// After the last page is passed, childNum equals the page count, so the counter stays at
		// total/total rather than showing one more.
		if(childNum + 1 > tutorialPrefab[currentTutorial].transform.childCount)
		{
			pageText.text = tutorialPrefab[currentTutorial].transform.childCount.ToString()
				+"/"+tutorialPrefab[currentTutorial].transform.childCount.ToString();
		}
		else
		{
			pageText.text = (childNum + 1).ToString()+"/"+tutorialPrefab[currentTutorial].transform.childCount.ToString();
		}

		if(changePicTime > 2)
		{
			changePicTime = 0;
			picNum ++;
			// Wrapping keeps the index inside the current page's picture array.
			if(picNum >= _tutorial.tutorialPic.Length)
				picNum = 0;
			tutorialPic.sprite = _tutorial.tutorialPic[picNum];
		}
		

	}
	private void GetTutorialPart()
	{
		_tutorial = tutorialPrefab[currentTutorial].transform.GetChild(childNum).GetComponent<TutorialVars>();
		tutorialTitle.text = _tutorial.tutorialTitle;
		tutorialText.text = string.Empty;
		foreach(string s in _tutorial.tutorialText)
		{
			tutorialText.text = tutorialText.text + s + "\n";
		}
		tutorialPic.sprite = _tutorial.tutorialPic[picNum];
	}

	/// <summary>
	/// Moves by i pages; the pictures restart from the first one so the new page opens on its first
	/// image.
	/// </summary>
	public void SetChildNum(int i)
	{
		childNum += i;

		//假如還沒有上一步
		if (childNum <= 0)
		{
			previous.SetActive(false);
		}
		else
		{
			previous.SetActive(true);
		}
		
		//前往已經瀏覽過(二)假如沒有觀看下一部分的行動按鈕將不會顯示。
		if (childNum >= tutorialPrefab[currentTutorial].transform.childCount-1)
		{
			next.SetActive(false);
		}
		else
		{
			next.SetActive(true);
		}
		changePicTime = 0;
		picNum = 0;
		GetTutorialPart();
	}

	void OnMouseDown ()
	{
		childNum ++;

		//假如還沒有觀看上一步的話，上一步的按鈕將不會顯示
		if (childNum <= 0)
		{
			previous.SetActive(false);
		}
		else
		{
			previous.SetActive(true);
		}
		
		//假如沒有觀看下一部分的行動按鈕將不會顯示。
		if (childNum >= tutorialPrefab[currentTutorial].transform.childCount-1)
		{
			next.SetActive(false);
		}
		else
		{
			next.SetActive(true);
		}

		//如果累積的チュートリアル小於回復チュートリアル的総共部分
		//如果現在想跳到下一頁，到目前為止都ok的話，就會讀取。
		if (childNum < tutorialPrefab[currentTutorial].transform.childCount)
		{
			changePicTime = 0;
			picNum = 0;
			GetTutorialPart();
		}
		else if (returning == false)
		{
			// The returning flag keeps further clicks during the load from running SceneReturn
			// again.
			SceneReturn();
			returning = true;
		}
	}

	private void SceneReturn()
	{

		Application.LoadLevelAsync("Loading");
		// The unlock is kept both in memory and in PlayerPrefs under "tutorialUnlocked" plus the
		// index, the key loadOthers reads back.
		Vars.tutorialUnlocked[currentTutorial] = true;
		PlayerPrefs.SetInt("tutorialUnlocked" + currentTutorial.ToString(), 1);
		PlayerPrefs.Save();
		// In a chain, each finished tutorial counts down playerData.tutorials and picks the next
		// one as the song's mDiff minus the remainder. With mDiff 5 and 2 left, scene 10 loads
		// tutorial 4, then tutorial 5. After that the return scene is 3.
		if(fromSongList == true && playerData.tutorials > 0)
		{
			Loading_Manager.theSceneToLoad = 10;
			playerData.tutorials --;
			currentTutorial = (playerData.songs[playerData.tempSerial].mDiff - playerData.tutorials);
			if(playerData.tutorials == 0)
			{
				tutorialReturnScene = 3;
				fromSongList = false;
			}
		}
		else
		{
			if(fromSongList == true)
			{
				fromSongList = false;
				tutorialReturnScene = 3;
			}
			Loading_Manager.theSceneToLoad = tutorialReturnScene;
		}
	}
}
