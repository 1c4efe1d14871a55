/*
 * Sword pickup event that plays SE1 and blocks player attacks, then plays SE2 after 1.5 s. Four
 * seconds after that it sends GetWeapon with 12, re-enables attacks and destroys itself.
 */
using UnityEngine;

public class legendsword2 : MonoBehaviour {
	public GameObject player;
	public AudioSource audi;
	public AudioClip SE1;
	public AudioClip SE2;

	// Use this for initialization
	void Start () {
		audi.PlayOneShot(SE1);
		Player.AttackStop=true;
		Invoke("a",1.5f);
	}

	void a(){
		audi.PlayOneShot(SE2);
		Invoke("b",4);
	}

	void b(){
		player.SendMessage("GetWeapon",12,SendMessageOptions.DontRequireReceiver);
		Player.AttackStop=false;
		Destroy(gameObject);
	}
}
