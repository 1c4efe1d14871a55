/*
 * Runs a timed spell, with every step scheduled from Start. It plays SE1 right away. At
 * syutugentime, C turns on particles and the collider and plays SE2. At time, A aims the spell at
 * the player and starts it flying along its forward axis. At deathtime, B destroys it. Update
 * finds the player by name, so A needs that lookup to have run first.
 */
using UnityEngine;

public class EnemyMagic2 : MonoBehaviour {
	GameObject Player;
	public int damage;
	public float time;
	public float deathtime;
	public float syutugentime;
	public float speed;
	Vector3 posi;
	Vector3 a;
	bool on;
	public ParticleSystem particle;
	public AudioSource audi;
	public AudioClip SE1;
	public AudioClip SE2;
	public Collider2D col;
	// Use this for initialization
	void Start () {
		audi.PlayOneShot (SE1);
		Invoke ("A", time);
		Invoke("B" , deathtime);
		Invoke("C" , syutugentime);
	}
	void A(){
		// LookAt points the z axis at the player, and Update then moves along transform.forward,
		// so the path is a straight line toward where the player stood.
		transform.LookAt (Player.transform);
		on = true;
	}
	void B(){
		Destroy (gameObject);
	}
	void C(){
		particle.enableEmission = true;
		col.enabled = true;
		audi.PlayOneShot (SE2);

	}
	/// <summary>
	/// The on flag is not checked, so the spell hits whenever its collider is enabled. It does not
	/// destroy itself on a hit.
	/// </summary>
	void OnTriggerEnter2D(Collider2D col){
			if(col.tag == "Shield"){
				col.SendMessageUpwards("Guard",gameObject,SendMessageOptions.DontRequireReceiver);
			}
			if(col.tag == "Player"){
				col.SendMessage("DAMAGE",damage,SendMessageOptions.DontRequireReceiver);
				col.SendMessage("Handou",gameObject,SendMessageOptions.DontRequireReceiver);
			}
		
	}
	// Update is called once per frame
	void Update () {
		if(Player == null){
			Player = GameObject.Find("PLAYER");
		}
		if(on){
			transform.position += transform.forward * speed * Time.deltaTime;

		}
	}
}
