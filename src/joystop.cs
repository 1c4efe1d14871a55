using UnityEngine;

public class joystop : MonoBehaviour {
	public GameObject joystick;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Hides the joystick whenever timeScale is 0, restoring it otherwise.
		if(Time.timeScale==0){
			joystick.SetActive(false);
		}else{
			joystick.SetActive(true);
		}
	}
}
