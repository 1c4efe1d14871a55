using UnityEngine;

/// <summary>
/// Waits time seconds, then flies in a straight line to where the player stood at that moment.
/// </summary>
public class EnemyMagic : MonoBehaviour {
	GameObject Player;
	public int damage;
	public float time;
	public float speed;
	Vector3 posi;
	Vector3 a;
	bool on;
	public GameObject Destroyeffect;

	// Use this for initialization
	void Start () {
		Invoke ("A", time);
	}
	void A(){
		// The target is captured once, so the shot does not follow the player's later movement.
		posi = Player.transform.position;
		on = true;
	}
	void B(){
		Instantiate(Destroyeffect,transform.position,transform.rotation);
		Destroy (gameObject);
	}
	void OnTriggerEnter2D(Collider2D col){
		// While on is false, triggers are ignored, so the spell cannot hit before it launches.
		if(on){
			if(col.tag == "Shield"){
				col.SendMessageUpwards("Guard",gameObject,SendMessageOptions.DontRequireReceiver);
			}
			if(col.tag == "Player"){
				col.SendMessage("DAMAGE",damage,SendMessageOptions.DontRequireReceiver);
				col.SendMessage("Handou",gameObject,SendMessageOptions.DontRequireReceiver);
			}
			B();
		}
	}
	// Update is called once per frame
	void Update () {
		if(Player == null){
			Player = GameObject.Find("PLAYER");
		}
		if(on){
		transform.position = Vector3.MoveTowards(transform.position, posi, speed * Time.deltaTime);
		a = transform.position - posi;
			// MoveTowards never passes the target, so the last step lands within 0.05 units on each
			// axis and the spell bursts there.
			if(Mathf.Abs(a.x) <= 0.05f && Mathf.Abs(a.y) <= 0.05f){
				B ();
					}
		}
	}
}
