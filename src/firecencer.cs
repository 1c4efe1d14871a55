using UnityEngine;

public class firecencer : MonoBehaviour {
	public fireTrap script;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnTriggerEnter2D (Collider2D col){
		// Player entry raises the start request on the linked trap.
		if(col.tag == "Player" && script.on==false){
			script.on =true;
		}
	}
	void OnTriggerExit2D (Collider2D col){
		// Leaving clears only an unconsumed request; a started cycle keeps running.
		if(col.tag == "Player" && script.on==true){
			script.on =false;
		}
	}
}
