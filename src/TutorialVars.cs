/*
 * Holds one tutorial page's title, text lines and rotating pictures.
 */
using UnityEngine;

public class TutorialVars : MonoBehaviour {
	public Sprite[] tutorialPic;
	public string tutorialTitle;
	public string[] tutorialText;
}
