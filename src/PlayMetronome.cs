/*
 * Runs a timing calibration, then a test loop for the player's offset. After a three-second wait
 * it plays the metronome clip once. It counts a beat every 500 ms of clip time and drives the
 * OffsetAdjust helper on each beat. Once the helper's count reaches 8, it averages the helper's
 * hitTime entries and stores the result in Vars.offset one second after the clip stops. It then
 * loops the clip, and the TestOffset object spawns a note every fourth beat; skip() jumps straight
 * to that test phase.
 */
using UnityEngine;

public class PlayMetronome : MonoBehaviour
{
	public OffsetAdjust _offsetadjust;
	public TextMesh _explain;
	public GameObject manualcontrol;
	public TestOffset _testoffset;
	public TextMesh count;
	private float readyTime;
	public int beatCount;

	public float hitTime = 1200;
	public AudioSource _audio;//AudioSource named _audio

	public bool played;

	private bool waitMoreTime;
	private float timeToTest;
	private float culculate;
	private bool testTime;

	void Start ()
	{
		_audio = this.GetComponent<AudioSource>();//Get the source(put these audios in the same only objects(metronome).
	}

	void Update ()
	{
		if(readyTime >= 3)
		{
			if(!_audio.isPlaying && !played && !testTime)
			{
				_audio.PlayDelayed(0);
				played = true;
			}
			else if (_audio.isPlaying && !testTime)
			{
				// Beats fall at 1.2 s of clip time and every 0.5 s after that: 1.2, 1.7, 2.2 s and
				// so on.
				if(_audio.time > hitTime/1000)
				{
					hitTime += 500;
					beatCount ++;

					// In each group of four beats, beat 0 flags one extra bar while the count is
					// under 8. Beat 1 shows a hint while the count is under 8; at 8 it stops the
					// clip and averages the hit times, unless an extra bar is pending, in which
					// case it clears that flag and waits one more bar.
					if(beatCount%4 == 0)
					{
						if(_offsetadjust.howmanyTimes < 8)
							waitMoreTime = true;
					}
					else if(beatCount%4 == 1)
					{
						if(_offsetadjust.howmanyTimes < 8)
							_offsetadjust.ShowHint ();
						else if(!waitMoreTime)
						{
							_audio.Stop();

							foreach(float time in _offsetadjust.hitTime)
							{
								culculate += time;
							}
							culculate = culculate/_offsetadjust.hitTime.Length;
						}
						else
							waitMoreTime = false;
					}
					else
						_offsetadjust.PressOneTime = false;


					if(_offsetadjust.howmanyTimes == 8)
						_explain.text = "請等待校準計算結果";

					_offsetadjust.ShowWave();

					switch(beatCount%4)
					{
					case 0:
						count.text = "1";
						break;
					case 1:
						count.text = "0";
						break;
					case 2:
						count.text = "3";
						break;
					case 3:
						count.text = "2";
						break;
					}
				}
			}
			else if(timeToTest > 1)
			{
				// The branch below counts time after the clip has stopped; after one second this
				// block runs once, and timeToTest = -1 keeps both branches from running again.
				Vars.offset = culculate;
				_explain.text = "右下方秒數為此次校準計算結果\n可使用左下方按鍵進行測試\n也可手動點擊箭頭進行校準微調";
				this._offsetadjust.gameObject.SetActive(false);
				manualcontrol.SetActive(true);
				testTime = true;
				hitTime = 1200;
				beatCount = 0;
				timeToTest = -1;
			}
			else if(timeToTest >= 0)
			{
				timeToTest += Time.deltaTime;
			}
		}
		else
		{
			readyTime += Time.deltaTime;
		}

		if(testTime)
		{
			if(!_audio.isPlaying)
			{
				_audio.PlayDelayed(0);
			}
			else if(_audio.isPlaying && (_audio.time + Vars.noteSpeed/1000 - Vars.offset) > hitTime/1000)
			{
				// Test beats fire noteSpeed ms early, shifted by the offset: with 650 and 0.15,
				// the first crossing is at 1.2 - 0.65 + 0.15 = 0.7 s. Notes spawn on beats 5, 9,
				// 13 and so on, skipping beat 1.
				hitTime += 500;
				beatCount ++;
				
				if(beatCount%4 == 1 && beatCount != 1)
					_testoffset.SpawnNote();
			}
		}
	}

	public void skip()
	{
		// Leaves the same state as the timed switch in Update, but Vars.offset is left unchanged.
		_offsetadjust.howmanyTimes = 8;
		_audio.Stop();
		_explain.text = "右下方秒數為此次校準計算結果\n可使用左下方按鍵進行測試\n也可手動點擊箭頭進行校準微調";
		this._offsetadjust.gameObject.SetActive(false);
		manualcontrol.SetActive(true);
		testTime = true;
		hitTime = 1200;
		beatCount = 0;
		timeToTest = -1;
	}
}
