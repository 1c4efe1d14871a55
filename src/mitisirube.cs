/*
 * Guide marker that is attached to the player at start only when saved ITEMS10 is above zero;
 * otherwise it is destroyed. Inside a SirubeArea trigger it emits particles at size 0.3 and plays
 * audio; leaving the area turns both off.
 */
using UnityEngine;

public class mitisirube : MonoBehaviour {
	public GameObject Player;
	public ParticleSystem par;
	bool on;
	public AudioSource audi;

	// Use this for initialization
	void Start () {
		if(PreviewLabs.PlayerPrefs.GetInt("ITEMS"+10)>0){
			transform.position = Player.transform.position;
			transform.parent = Player.transform;
		}else{
			Destroy(gameObject);
		}

	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnTriggerEnter2D(Collider2D col){
		if(col.tag=="SirubeArea"){
			Debug.Log("on");
			par.enableEmission = true;
			par.startSize=0.3f;
			audi.Play();
		}
	}

	void OnTriggerExit2D(Collider2D col){
		if(col.tag=="SirubeArea"){
			 
			par.enableEmission = false;
			par.startSize=0f;
			audi.Stop();
		}
	}


}
