/*
 * Shows the shared Vars.offset as a seconds label with two decimals, and each click moves it by
 * num hundredths and redraws the label.
 */
using UnityEngine;

public class ManualOffset : MonoBehaviour {

    public TextMesh offset;
    public int num;

	// Use this for initialization
	void Start () {
        // Rounding to two decimals first keeps the string-length checks below working on at most
        // two decimal digits.
        Vars.offset = (float)System.Math.Round(Vars.offset, 2);
        // A whole number of seconds such as 0 or -1 is shown as "0.00s" or "-1.00s".
        if (Vars.offset == Mathf.Floor(Vars.offset))
        {
            offset.text = Vars.offset.ToString() + ".00s";
        }
        else if (Vars.offset.ToString().Length == 3)
        {
            offset.text = Vars.offset.ToString() + "0s";
        }
        else if (Vars.offset.ToString().Length == 4 && Vars.offset.ToString().Contains("-"))
        {
            offset.text = Vars.offset.ToString() + "0s";
        }
        else
        {
            // Two decimals are kept by length: 1.25 gives "1.25s", and -1.25 keeps five characters
            // to include the sign.
            offset.text = Vars.offset.ToString().Substring(0, Vars.offset > 0 ? 4 : 5) + "s";
        }
    }

    // Update is called once per frame
    void Update () {

	}

    void OnMouseDown()
    {
        // The sign and size of num set the step, so num = -1 lowers the offset by 0.01.
        Vars.offset += 0.01f * num;
        Vars.offset = (float)System.Math.Round(Vars.offset, 2); 
        if (Vars.offset == Mathf.Floor(Vars.offset))
        {
            offset.text = Vars.offset.ToString() + ".00s";
        }
        else if (Vars.offset.ToString().Length == 3)
        {
            offset.text = Vars.offset.ToString() + "0s";
        }
        else if (Vars.offset.ToString().Length == 4 && Vars.offset.ToString().Contains("-"))
        {
            offset.text = Vars.offset.ToString() + "0s";
        }
        else
        {
            offset.text = Vars.offset.ToString().Substring(0, Vars.offset > 0 ? 4 : 5) + "s";
        }
        
    }
}
