/*
 * Copies the attached Text component's text into storyText at start.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextBehavior : MonoBehaviour {

    public string storyText;

    void Start () {
        storyText = this.gameObject.GetComponent<Text>().text;
    }

}
