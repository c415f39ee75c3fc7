/*
 * Counts unpaused time since the object started and, once that time exceeds life (1 s by default),
 * destroys the object half a second later through Invoke.
 */
using UnityEngine;

public class noteSelfDestruct : MonoBehaviour {

    float timePassed;
    public float life = 1f;

    public TimeOut gameTimeOut;
    public int paused;

    /// <summary>
    /// resetBoard destroys a note03 clone only when this is below its own myStartTime.
    /// </summary>
    public int myTransAccessStartTime;

	// Use this for initialization
	void Start () 
    {
        gameTimeOut = GameObject.FindGameObjectWithTag("timeOut").GetComponent<TimeOut>();
	}
	
	// Update is called once per frame
	void Update () 
    {
        paused = gameTimeOut.paused;
        if (paused != 1)
            timePassed += Time.deltaTime;
        if (timePassed > life)
        {
            miss();
        }
	}

    void miss()
    {
        Invoke("des", 0.5f);
    }
    void des()
    {
        Destroy(gameObject);
    }
}
