/*
 * Tells thisEnemy, with a SearchOn message carrying the player object, when the player enters this
 * trigger. The search flag resets when the player leaves, so each new entry notifies again.
 */
using UnityEngine;

public class EnemySearchArea : MonoBehaviour {

	public GameObject thisEnemy;
	public bool search;
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		}
	void OnTriggerEnter2D(Collider2D col){
		if(col.tag == "Player"){
			// This guard stops a second notice while the player is already known to be inside.
			if(search == false){
				thisEnemy.SendMessage("SearchOn",col.gameObject,SendMessageOptions.DontRequireReceiver);
				search = true;
				}
			}
		}
	void OnTriggerExit2D(Collider2D col){
		if(col.tag == "Player"){
			if(search == true){
				search = false;
			}
		}
	}
}
