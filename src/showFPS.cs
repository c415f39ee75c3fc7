using UnityEngine;
using UnityEngine.UI;

public class showFPS : MonoBehaviour {
	private static GameObject Instence;
	// Use this for initialization
	void Awake(){
		if(Instence == null)
		{
			Instence = this.gameObject;
			DontDestroyOnLoad(Instence);
		}else
		{
			// Copies created by later scenes destroy themselves, so only the first survives.
			Destroy(this.gameObject);
		}
	}
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
}
