using UnityEngine;

public class magic_RotateAround : MonoBehaviour {
	private Vector3 origin;
	public float speed;
	public float x;
	// Use this for initialization
	void Start () {
		origin = transform.position;
		// Replaces the inspector speed with 0.1 to 1, then gains 0.2 per second over its 2 s life.
		speed = Random.Range(0.1f,1f);
		Invoke("Des",2);
	}
	
	// Update is called once per frame
	void Update () {
		speed += 0.2f*Time.deltaTime;
		transform.Rotate(new Vector3(0,0,10));
		// Moving along its own spinning up axis makes the path curl.
		transform.position -= transform.up * speed * Time.deltaTime;
	}
	void Des(){
		Destroy(gameObject);
	}
}
