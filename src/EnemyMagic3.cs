/*
 * Grows a circular trigger over time, and destroys it after kierutime. When the player touches it,
 * it always deals damage and knockback. It also applies each enabled status: Slow every time, Doku
 * one time in four, and Conran and Mahoton one time in three each.
 */
using UnityEngine;

public class EnemyMagic3 : MonoBehaviour {
	public int damage;
	public float kierutime;
	public float hukuramuspeed;
	public CircleCollider2D col;
	public float ColMaxRadius;
	public bool Doku;
	public bool Slow;
	public bool Conran;
	public bool Mahoton;

	// Use this for initialization
	void Start () {
		Invoke ("B", kierutime);
	}
	void B(){
		Destroy (gameObject);
	}
	void OnTriggerEnter2D(Collider2D col){
				if(col.tag == "Player"){
						if(Doku == true){
								// Random.Range(0,4) gives 0 to 3, so testing for 2 gives a
								// one-in-four chance.
								int doku = Random.Range(0,4);
								if(doku == 2){
								PlayerStatus.Doku = true;
								}
						}
						if(Slow == true){
							Player.Slow = true;
						}
						if(Conran == true){
								// Random.Range(0,3) gives 0 to 2, so testing for 1 gives a
								// one-in-three chance.
								int conran = Random.Range(0,3);
									if(conran == 1){
										Player.Conran = true;
									}
						}
						if(Mahoton == true){
								int mahoton = Random.Range(0,3);
									if(mahoton == 1){
										Sword_Shield_Magic.Mahoton = true;
									}
						}
						col.SendMessage("DAMAGE",damage,SendMessageOptions.DontRequireReceiver);
						col.SendMessage("Handou",gameObject,SendMessageOptions.DontRequireReceiver);
				}
	}

	// Update is called once per frame
	void Update () {
		// The clamp runs before the growth step, so the radius written this frame can go past
		// ColMaxRadius by one frame's growth. The next frame pulls it back.
		col.radius = Mathf.Clamp(col.radius , 0 , ColMaxRadius);
		col.radius += hukuramuspeed * Time.deltaTime;
	}
}
