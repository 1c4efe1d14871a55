using UnityEngine;

public class lever_iventcamera : MonoBehaviour {
	public GameObject iventcamera;
	public Lever script;
	private float timer;
	public float time;

	// Use this for initialization
	void Start () {
		// Skips the camera event if the lever is already on.
		if(script.on==true){
			Destroy(gameObject);
			enabled = false;
		}
	}
	
	// Update is called once per frame
	void Update () {
		if(script.on==true){
			// Attacks are locked from the lever turning on until time seconds later; the camera
			// stays active.
			Player.AttackStop=true;
			iventcamera.SetActive(true);
			timer += Time.deltaTime;
			if(timer>=time){
				Player.AttackStop =false;
				Destroy(gameObject);
			}
		}
	}
}
