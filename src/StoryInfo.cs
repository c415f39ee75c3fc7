using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A story event: the background and music it uses, then actions that pan to a position and zoom
/// from camScale_Start to camScale_End over moveTime seconds while the captions show in turn.
/// </summary>
public class StoryInfo : MonoBehaviour
{
	public int usingBGM;
	public int usingBG;
	public List<StoryEvent> storyEvent = new List<StoryEvent>();

	[Serializable]
	public class StoryEvent
	{
		public Vector3 BGPivot;
		public Vector3 BGPosition;
		public float camScale_Start;
		public float camScale_End;
		public float moveTime;
		public string[] storyTexts;
	}
}
