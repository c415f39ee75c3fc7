/*
 * Each frame, shows beat-tapping calibration instructions on the attached TextMesh, counting down
 * the eight taps required.
 */
using UnityEngine;

public class ExplainWord : MonoBehaviour {
    public OffsetAdjust _offsetadjust;    //調整時間物件

	public TextMesh text;
	void Start () {
		text = GetComponent<TextMesh>();
	}
	

	void Update () {
		// From eight taps on, the text stops changing and keeps its last message.
		if (_offsetadjust.howmanyTimes < 8)
		{
			text.text = "請依照節拍的聲音\n在數字為0時點擊按鍵\n再點擊至少" + (8 - _offsetadjust.howmanyTimes).ToString() + "次後計算校準";
		}
	}
}
