/*
 * Missile that always flies along its forward axis. After a 0.3 s delay it starts turning each
 * frame to face the object named PLAYER. Touching any collider not tagged Enemy spawns an effect
 * and destroys it.
 */
using UnityEngine;

public class misail : MonoBehaviour {
	public GameObject player;
	public float speed;
	public GameObject effect;

	// Use this for initialization
	void Start () {
		Invoke("a",0.3f);
	}
	
	// Update is called once per frame
	void Update () {
		if(player){
		// LookAt turns the z axis toward the player, which is the axis the next line moves along.
		transform.LookAt(player.transform);
		}
		transform.position += transform.forward * speed* Time.deltaTime;
	}

	void a(){
		player = GameObject.Find("PLAYER");
	}

	void OnTriggerEnter2D(Collider2D col){
		if(col.tag!="Enemy"){
			Instantiate(effect,transform.position,transform.rotation);
			Destroy(gameObject);
		}
	}
}
