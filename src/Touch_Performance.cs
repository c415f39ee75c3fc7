/*
 * Draws touch effects. For each touch that begins, it spawns a tap effect, except in the
 * "Game_Play" scene, and always a hold effect kept by fingerId. The hold effect follows the finger
 * while it moves or rests. When the touch ends or is cancelled, the hold effect's particle start
 * lifetimes are set to zero and its EffectSelfDestruct component is enabled. Mouse clicks are
 * handled only when there are no touches, and they spawn only the tap effect.
 */
using UnityEngine;


public class Touch_Performance : MonoBehaviour {

    public GameObject touch;
    public GameObject hold;
    public GameObject touchStart;
    private GameObject[] holdEffects;

    private int touchCount;

    public Camera myCamera;

	void Start () {
        // Slots are indexed by fingerId, so this holds ids 0 to 10.
        holdEffects = new GameObject[11];
	}	
	
	void Update () {
        touchCount = Input.touchCount;
        if(touchCount > 0)
        {
            for(int i=0; i<touchCount; i++)
            {
                // The z of 5 places the effect 5 units in front of the camera.
                Vector3 touchPos = myCamera.ScreenToWorldPoint(new Vector3(Input.GetTouch(i).position.x, Input.GetTouch(i).position.y, 5f));
                if (Input.GetTouch(i).phase == TouchPhase.Began)
                {
                    if (Application.loadedLevelName == "Game_Play")
                    {
                    }
                    else
                    {
                        Instantiate(touch, touchPos, transform.rotation);
                    }
                    // An earlier effect left in the same finger's slot is simply overwritten here.
                    holdEffects[Input.GetTouch(i).fingerId] = Instantiate(hold, touchPos, transform.rotation) as GameObject;
                }
                else if(Input.GetTouch(i).phase == TouchPhase.Moved || Input.GetTouch(i).phase == TouchPhase.Stationary)
                {
                    holdEffects[Input.GetTouch(i).fingerId].transform.position = touchPos;
                }
                else if(Input.GetTouch(i).phase == TouchPhase.Ended || Input.GetTouch(i).phase == TouchPhase.Canceled)
                {
                    // Zero start lifetime on the root and its first child's particle systems stops
                    // new particles from showing.
                    holdEffects[Input.GetTouch(i).fingerId].GetComponent<ParticleSystem>().startLifetime = 0;
                    holdEffects[Input.GetTouch(i).fingerId].transform.GetChild(0).GetComponent<ParticleSystem>().startLifetime = 0;
                    holdEffects[Input.GetTouch(i).fingerId].GetComponent<EffectSelfDestruct>().enabled = true;
                }
            }
        }
        else if(Input.GetMouseButtonDown(0))
        {
            Vector3 touchPos = myCamera.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 5f));
            if (Application.loadedLevelName == "Game_Play")
            {
            }
            else
            {
                Instantiate(touch, touchPos, transform.rotation);
            }
        }
    }
}
