using UnityEngine;

public class game_Play : MonoBehaviour 
{
    public GameObject blackMask;
    Color maskColor = new Color32(0,0,0,255);

	// Use this for initialization
	void Start () 
    {
        blackMask.GetComponent<SpriteRenderer>().color = maskColor;
	}
	
	// Update is called once per frame
	void Update () 
    {
        // Alpha drops by one per second of frame time, so the opaque mask fades out over about a
        // second; it keeps going below zero.
        maskColor.a -= Time.deltaTime;
        blackMask.GetComponent<SpriteRenderer>().color = maskColor;
	}
}
