using UnityEngine;

public class Lever : MonoBehaviour {
	public bool on;

	void Awake(){
		// A lever pulled in an earlier visit is already on when the level loads.
		if(PreviewLabs.PlayerPrefs.HasKey("FLAG"+Application.loadedLevelName+gameObject.name)){
			on = true;
		}
	}

	void ACTION(){
		on = true;
		PreviewLabs.PlayerPrefs.SetInt("FLAG"+Application.loadedLevelName+gameObject.name,1);
	}
}
