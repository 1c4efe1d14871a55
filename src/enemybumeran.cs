/*
 * Boomerang enemy projectile that spins every frame and homes toward the object named PLAYER for
 * its first second, then heads back to where it spawned. Hitting a Player, Shield or Weapon
 * collider also starts the return early. A Player hit sends DAMAGE and Handou, and a Shield hit
 * sends Guard upwards. Once returning, it destroys itself on touching an Enemy-tagged collider.
 */
using UnityEngine;

public class enemybumeran : MonoBehaviour {
	public float speed = 1f;
	public float x ;
	public float y;
	private float timer;
	public bool Stop;
	private GameObject player;
	private Vector3 dis;
	private Vector3 origin;
	public int Damage;
	public AudioSource audi;
	public AudioClip se;

	// Use this for initialization
	void Start () {
		player = GameObject.Find("PLAYER");
		origin = transform.position;
	}
	
	// Update is called once per frame
	void Update () {
		timer += Time.deltaTime;

		transform.Rotate (0, 0, 10);
		// Once a second has accumulated, Stop is forced true every frame, so the return phase
		// cannot be switched off again.
		if (timer >= 1f) {
			Stop = true;
				}
		if (Stop == false) {
			dis = player.transform.position - transform.position;
		transform.position += Vector3.Normalize(dis) * speed*Time.deltaTime;
		}else{
			// The return target is the position captured in Start; the step is normalized, so the
			// speed stays the same however far away origin is.
			dis = origin - transform.position;
			transform.position += Vector3.Normalize(dis) * speed*Time.deltaTime;
		}
	}

	void OnTriggerEnter2D(Collider2D col){
		if(col.tag == "Player"){
			col.SendMessage("DAMAGE",Damage,SendMessageOptions.DontRequireReceiver);
			col.SendMessage("Handou",gameObject,SendMessageOptions.DontRequireReceiver);
			Stop=true;
		}
		if (col.tag=="Shield") {
			col.SendMessageUpwards("Guard",gameObject,SendMessageOptions.DontRequireReceiver);
			audi.PlayOneShot(se);
			Stop=true;
		}
		if (col.tag=="Weapon") {
			audi.PlayOneShot(se);
			Stop=true;
		}
	}

	void OnTriggerStay2D(Collider2D col){
		// Only a returning projectile is removed by Enemy colliders, so on the way out it passes
		// through them.
		if(Stop==true){
			if(col.tag == "Enemy"){
				Destroy(gameObject);
			}
		}
	}
}
