/*
 * Spawns one projectile effect each time the enemy's sprite shows one of four attack frames, and
 * is rearmed only by Attack(). Update compares EnemySprite.sprite against AttackSprite entries 0
 * to 3. On a match, it uses the Effect2 and Instantposi2 entries at that same index. The Stop flag
 * links the two: Attack sets it, and the first matching frame clears it. Because the four checks
 * run in order and each needs Stop, at most one projectile spawns per Update.
 */
using UnityEngine;

public class EnemyAttack_Enkyori2 : MonoBehaviour
{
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
	public GameObject[] Instantposi2 = new GameObject[4];
	public GameObject[] Effect2 = new GameObject[4];
	/// <summary>
	/// Starts true, so the first attack frame fires even before any Attack call.
	/// </summary>
	public bool Stop = true;
	void Start () {
}
	
	// Update is called once per frame
	void Update () {

		if(EnemySprite.sprite == AttackSprite[0] && Stop == true)
		{
			Debug.Log ("MISAILE");
			if(Effect2[0] == null){
				// With no Effect2 entry for this direction, the shared Effect spawns at
				// Instantposi and is parented here, so it moves with the enemy.
				GameObject g = Instantiate(Effect,Instantposi.transform.position,Instantposi.transform.rotation)as GameObject;
				g.transform.parent = transform;
			}else{
				// This projectile is left unparented, so it keeps its own path after the enemy
				// moves.
				Instantiate(Effect2[0],Instantposi2[0].transform.position,Instantposi2[0].transform.rotation);
			}
			// The sprite can stay on an attack frame for many Updates; clearing Stop keeps this to
			// one spawn per Attack call.
			Stop = false;
		}
		if(EnemySprite.sprite == AttackSprite[1] && Stop == true)
		{
			Debug.Log ("MISAILE");
			if(Effect2[1] == null){
				GameObject g = Instantiate(Effect,Instantposi.transform.position,Instantposi.transform.rotation)as GameObject;
				g.transform.parent = transform;
			}else{
				Instantiate(Effect2[1],Instantposi2[1].transform.position,Instantposi2[1].transform.rotation);
			}
			Stop = false;
		}
		if(EnemySprite.sprite == AttackSprite[2] && Stop == true)
		{
			Debug.Log ("MISAILE");
			if(Effect2[2] == null){
				GameObject g = Instantiate(Effect,Instantposi.transform.position,Instantposi.transform.rotation)as GameObject;
				g.transform.parent = transform;
			}else{
				Instantiate(Effect2[2],Instantposi2[2].transform.position,Instantposi2[2].transform.rotation);
			}
			Stop = false;
		}
		if(EnemySprite.sprite == AttackSprite[3] && Stop == true)
		{
			Debug.Log ("MISAILE");
			if(Effect2[3] == null){
				GameObject g = Instantiate(Effect,Instantposi.transform.position,Instantposi.transform.rotation)as GameObject;
				g.transform.parent = transform;
			}else{
				Instantiate(Effect2[3],Instantposi2[3].transform.position,Instantposi2[3].transform.rotation);
			}
			Stop = false;
		}
	}
	public void Attack(){

		Debug.Log ("MISAILEaaaaaaaaaaaa");
		Stop = true;
	}
}
