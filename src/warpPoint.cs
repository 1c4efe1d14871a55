/*
 * Short-lived probe that picks a random speed and one of four axis directions, and moves until any
 * trigger touches it. After one second it sends Warp with itself upward through its parents and
 * destroys itself.
 */
using UnityEngine;

public class warpPoint : MonoBehaviour {
	private float speed;
	private float x;
	private float y;
	private float timer;
	private bool stop;

	// Use this for initialization
	void Start () {
		speed = Random.Range(0.3f,1f);
		// The integer Random.Range excludes its maximum, so a is 1 to 4 and each case sets exactly
		// one axis.
		int a = Random.Range(1,5);
		switch(a){
			case 1:
				x=1;
				break;
			case 2:
				x=-1;
				break;
			case 3:
				y=1;
				break;
			case 4:
				y=-1;
				break;
		}
		
	}
	
	// Update is called once per frame
	void Update () {
		timer+=Time.deltaTime;
		if(timer>=1){
			stop = true;
			gameObject.SendMessageUpwards("Warp",gameObject,SendMessageOptions.DontRequireReceiver);
			Destroy(gameObject);
		}
		if(stop==false){
			transform.position +=  new Vector3(x,y,0)*speed*Time.deltaTime;
		}
	}

	void OnTriggerEnter2D(Collider2D col){
		// Any trigger contact freezes the probe; the one-second timer still fires Warp from
		// wherever it stopped.
		stop=true;
	}

}
