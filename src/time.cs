using UnityEngine;

public class time : MonoBehaviour {
	// Use this for initialization
	void Start () {
	
	}
	
	/// <summary>
	/// Pause and resume for UI buttons; timeScale 0 also hides the joystick.
	/// </summary>
	public void Stop () {
		Time.timeScale=0;
	}

	public void Play (){
		Time.timeScale=1;
	}
}
