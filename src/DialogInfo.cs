using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A dialog event: its music and background, then actions of lines with the characters that come
/// in, stay, leave or shake; the first character listed is the speaker.
/// </summary>
public class DialogInfo : MonoBehaviour
{
	public enum CharacterPosition { Left, Right }
	public enum FadeType { In, Stay, Out, Both }
	public enum Act { None, Shake }

	public int usingBGM;
	public Sprite usingBG;
	public List<DialogEvent> dialogEvent = new List<DialogEvent>();

	[Serializable]
	public class DialogEvent
	{
		public AudioClip SE;
		public string[] dialogTexts;
		public List<CharacterInfo> Characters = new List<CharacterInfo>();
	}

	[Serializable]
	public class CharacterInfo
	{
		public CharacterPosition cPosition;
		public string cName;
		public Sprite cSprite;
		public FadeType fadeType;
		public Act CharaAct;
	}
}
