/*
 * Swaps to the pressed sprite on mouse down and back on release.
 */
using UnityEngine;

public class buttonBehavior : MonoBehaviour
{
	public Sprite pressed;
	public Sprite unpressed;

	void OnMouseDown ()
	{
		this.GetComponent<SpriteRenderer> ().sprite = pressed;
	}

	void OnMouseUp ()
	{
		this.GetComponent<SpriteRenderer> ().sprite = unpressed;
	}
}
