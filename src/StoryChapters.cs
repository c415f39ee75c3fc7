using System;
using UnityEngine;

/// <summary>
/// The story scene's chapters, indexed by Story_controller_ver2.currentChapter; each section is a
/// GameObject whose children hold the events in order.
/// </summary>
public class StoryChapters : MonoBehaviour
{
	public ChapterInfo[] Chapter;

	[Serializable]
	public class ChapterInfo
	{
		public string chapterNum;
		public string chapterName;
		public GameObject[] sections;
		public AudioClip[] backgroundmusics;
		public Sprite[] backgrounds;
	}
}
