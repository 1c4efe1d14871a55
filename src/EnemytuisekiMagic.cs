/*
 * Fires a homing projectile. After hassyatime, it moves each frame toward the player's current
 * position. At DestroyTime, B removes it and spawns Destroyeffect if one is set. Hits only count
 * once it is moving.
 */
using UnityEngine;

public class EnemytuisekiMagic : MonoBehaviour {
	GameObject Player;
	public int damage;
	public float hassyatime;
	public float DestroyTime;
	public float speed;
	Vector3 posi;
	Vector3 a;
	public GameObject Destroyeffect;
	bool on;
	// Use this for initialization
	void Start () {
		Invoke ("A", hassyatime);
		Invoke ("B", DestroyTime);
	}
	void A(){
		on = true;
	}
	void B(){
		if(Destroyeffect){
			Instantiate(Destroyeffect,transform.position,transform.rotation);
		}
		Destroy (gameObject);
	}
	void OnTriggerEnter2D(Collider2D col){
		if(on){
			if(col.tag == "Shield"){
				col.SendMessageUpwards("Guard",gameObject,SendMessageOptions.DontRequireReceiver);
			}
			if(col.tag == "Player"){
				col.SendMessage("DAMAGE",damage,SendMessageOptions.DontRequireReceiver);
				col.SendMessage("Handou",gameObject,SendMessageOptions.DontRequireReceiver);
			}
			// Without a Destroyeffect, the projectile is not destroyed on a hit. It keeps flying
			// until DestroyTime.
			if(Destroyeffect){
				B();	
			}
		}
	}
	// Update is called once per frame
	void Update () {
		if(Player == null){
			Player = GameObject.Find("PLAYER");
		}
		if(on){
			posi = Player.transform.position;
			// Normalizing the direction makes speed a fixed number of units per second, however
			// far away the player is.
			transform.position += (Vector3.Normalize(posi - transform.position)) * speed * Time.deltaTime ;
			}
	}
}
