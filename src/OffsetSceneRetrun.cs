/*
 * Clicking starts the "Loading" scene toward scene 1 and saves Vars.offset to PlayerPrefs.
 */
using UnityEngine;
using LitJson;

public class OffsetSceneRetrun:MonoBehaviour
{
    void OnMouseDown()
    {
        Application.LoadLevelAsync("Loading");
        Loading_Manager.theSceneToLoad = 1;
        PlayerPrefs.SetFloat("offset", Vars.offset);
        PlayerPrefs.Save();
    }
}
