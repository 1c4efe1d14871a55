/*
 * Moves at constant speed toward the first Enemy-tagged collider that enters its trigger; later
 * enemies are ignored because on stays true.
 */
using UnityEngine;

public class tuisekisearcharea : MonoBehaviour {
	bool on;
	public GameObject target;
	Vector3 dis;
	public float speed; 

	void Update () {
		// Once the target is destroyed this check is false and movement stops.
		if(target){
			dis = target.transform.position - transform.position;
			transform.position += Vector3.Normalize(dis) * speed*Time.deltaTime;
		}
	}
	
	void OnTriggerEnter2D(Collider2D col){
		if(col.tag == "Enemy" && on==false){
			target = col.gameObject;
			on=true;
		}
	}
}
