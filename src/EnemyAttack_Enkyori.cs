/*
 * Spawns one projectile or effect per attack, timed to the enemy's animation. Attack() arms the
 * Stop flag. On the first frame the enemy sprite matches one of the four AttackSprite entries, the
 * matching effect is created and the flag is cleared, so later frames of that sprite spawn
 * nothing.
 */
using UnityEngine;

public class EnemyAttack_Enkyori : MonoBehaviour {
	

	public float AttackStoptime;

	Vector2 origin;
	float x;
	float y;
	public SpriteRenderer EnemySprite;
	public Sprite[] AttackSprite;
	public GameObject Instantposi;
	public GameObject Effect;
	GameObject Player;
	public float attacktime = 0.7f;
	public GameObject[] Instantposi2 = new GameObject [4];
	public GameObject[] Effect2 = new GameObject [4];
	/// <summary>
	/// Armed from the start, so an attack sprite shown before any Attack() call still spawns once.
	/// </summary>
	bool Stop = true;
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		if(EnemySprite.sprite == AttackSprite[0] && Stop == true){
			// Without a per-direction prefab, the shared Effect spawns at Instantposi and is
			// parented here so it moves with the enemy. A per-direction prefab spawns at its own
			// point, unparented.
			if(Effect2[0] == null){
				GameObject thisantei = Instantiate(Effect, Instantposi.transform.position,Instantposi.transform.rotation) as GameObject;
				thisantei.transform.parent = transform;
			}else{
				Instantiate(Effect2[0],Instantposi2[0].transform.position,Instantposi2[0].transform.rotation);
			}
			Stop = false;
		}if(EnemySprite.sprite == AttackSprite[1] && Stop == true){
			if(Effect2[1] == null){
				GameObject thisantei = Instantiate(Effect, Instantposi.transform.position,Instantposi.transform.rotation) as GameObject;
				thisantei.transform.parent = transform;
			}else{
				Instantiate(Effect2[1],Instantposi2[1].transform.position,Instantposi2[1].transform.rotation);
			}
			Stop = false;
		}if(EnemySprite.sprite == AttackSprite[2] && Stop == true){
			if(Effect2[2] == null){
				GameObject thisantei = Instantiate(Effect, Instantposi.transform.position,Instantposi.transform.rotation) as GameObject;
				thisantei.transform.parent = transform;
			}else{
				Instantiate(Effect2[2],Instantposi2[2].transform.position,Instantposi2[2].transform.rotation);
			}
			Stop = false;
		}if(EnemySprite.sprite == AttackSprite[3] && Stop == true){
			if(Effect2[3] == null){
				GameObject thisantei = Instantiate(Effect, Instantposi.transform.position,Instantposi.transform.rotation) as GameObject;
				thisantei.transform.parent = transform;
			}else{
				Instantiate(Effect2[3],Instantposi2[3].transform.position,Instantposi2[3].transform.rotation);
			}
			Stop = false;
		}
	}
	/// <summary>
	/// Re-arms spawning for the next matching attack sprite.
	/// </summary>
	public void Attack(){
		Stop = true;
	}

}
