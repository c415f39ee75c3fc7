/*
 * Clicking tells TutorialController to show child page num.
 */
using UnityEngine;

public class ChangePage : MonoBehaviour {

    public TutorialControl TutorialController;
    public int num;

    void OnMouseDown()
    {
        TutorialController.SetChildNum(num);
    }

}
