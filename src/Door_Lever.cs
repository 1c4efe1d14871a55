using UnityEngine;

public class Door_Lever : MonoBehaviour {

	public AudioSource audi;
	public AudioClip SE;

	public Lever script;



	// Use this for initialization
	void Start () {

		// Checked on load too, so a lever that is already on removes the door at once.
		if (script.on) {
			Destroy (this.gameObject);		}

	}
	
	// Update is called once per frame
	void Update () {


		if (script.on) {
			Destroy (this.gameObject);		}
	}
}
