using UnityEngine;

public class titleaudio : MonoBehaviour {
	public AudioSource audi;
	private float timer;
	public AudioClip SE;

	// Use this for initialization
	void Start () {
		// Starting at 4 plays the first sound after 2 s, then every 6 s.
		timer=4;
	}
	
	// Update is called once per frame
	void Update () {
		timer+= Time.deltaTime;
		if(timer>=6){
			audi.PlayOneShot(SE);
			timer=0;
		}
	}
}
