/*
 * Acts as a timing button: each accepted press stores the metronome's audio time, minus its
 * hitTime divided by 1000, in the next hitTime slot, while ShowWave and ShowHint start flashes
 * that Update fades out.
 */
using UnityEngine;

public class OffsetAdjust : MonoBehaviour {

    public Sprite unpressed;
    public Sprite pressed;
    public SpriteRenderer wave;
    public SpriteRenderer hint;
    public PlayMetronome _playaudio;
    public int howmanyTimes;
    public float[] hitTime = new float[8];
    public bool PressOneTime = false;
    private bool ispressed = false;

    private float hintStayTime = 0.2f;

	// Use this for initialization
	void Start () {
        wave.color = hint.color = Color.clear;
	}

	// Update is called once per frame
	void Update () {
        // Alpha falls by 10 per second, so a wave shown at full white is invisible after 0.1 s
        // while it keeps growing; both x and y grow from the current x scale.
        wave.color = new Color(wave.color.r, wave.color.g, wave.color.b, wave.color.a - (Time.deltaTime * 10));
        wave.transform.localScale = new Vector3(wave.transform.localScale.x + Time.deltaTime*10, wave.transform.localScale.x + Time.deltaTime*10, 1);

        // A hint stays red for 0.2 s, and then the timer is refilled for the next ShowHint.
        if (hint.color == Color.red)
        {
            hintStayTime -= Time.deltaTime;
            if (hintStayTime <= 0)
            {
                hint.color = Color.clear;
                hintStayTime = 0.2f;
            }
        }

        if (!ispressed)
        {
            GetComponent<SpriteRenderer>().sprite = unpressed;
        }
        else
        {
            GetComponent<SpriteRenderer>().sprite = pressed;
        }
	}

    public void ShowWave()
    {
        wave.color = Color.white;
        wave.transform.localScale = Vector3.one;
    }

    public void ShowHint()
    {
        hint.color = Color.red;
    }

    void OnMouseDown()
    {
        // A press counts only after the metronome has played, on beats where beatCount % 4 is 0 or
        // 1, while free slots remain and PressOneTime is still false.
        if (_playaudio.played && _playaudio.beatCount % 4 == 0 && howmanyTimes < hitTime.Length && !PressOneTime)
        {
            hitTime[howmanyTimes] = _playaudio._audio.time - ((_playaudio.hitTime) / 1000f);
            Debug.Log(hitTime[howmanyTimes]);
            howmanyTimes++;
            ispressed = true;
            // Once set, this flag stops any further press from being recorded until it is set back
            // to false.
            PressOneTime = true;
        }
        else if (_playaudio.played && _playaudio.beatCount % 4 == 1 && howmanyTimes < hitTime.Length && !PressOneTime)
        {
            // On the beat after the counted one, 0.5 is added to the stored time.
            hitTime[howmanyTimes] = _playaudio._audio.time - ((_playaudio.hitTime) / 1000f) + 0.5f;
            Debug.Log(hitTime[howmanyTimes]);
            howmanyTimes++;
            ispressed = true;
            PressOneTime = true;
        }
    }

    void OnMouseUp()
    {
        ispressed = false;
    }
}
