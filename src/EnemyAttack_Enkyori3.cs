/*
 * Spawns a projectile on each of four attack sprite frames, rearmed by Attack(). Each armed frame
 * rolls a fresh random number, which picks between two prefabs for that direction. If that
 * direction's Effect2 entry is null, the shared Effect spawns at Instantposi and is parented to
 * this enemy, whatever the roll. Stop is private here, so only Attack() can rearm it from outside.
 */
using UnityEngine;

/// <summary>
/// Works like EnemyAttack_Enkyori2, but each attack may spawn the Effect3 projectile
/// instead of Effect2.
/// </summary>
public class EnemyAttack_Enkyori3 : MonoBehaviour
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
	/// <summary>
	/// Holds the latest roll; each spawn overwrites it before it is read, so nothing carries over
	/// between attacks.
	/// </summary>
	int i;
	public float attacktime = 0.7f;
	public GameObject[] Instantposi2 = new GameObject[4];
	public GameObject[] Effect2 = new GameObject[4];
	public GameObject[] Effect3 = new GameObject[4];
	/// <summary>
	/// Starts armed, so the first attack frame fires without an Attack call. It is cleared after
	/// each spawn.
	/// </summary>
	bool Stop = true;
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		if(EnemySprite.sprite == AttackSprite[0] && Stop == true)
		{
             // The integer Random.Range excludes its upper bound, so i is 0 to 3 and i == 3 gives
             // a one-in-four chance. Each attack draws its own roll.
             i = Random.Range(0, 4);
			// This null test comes before the roll test, so Effect3 is only chosen when that
			// direction's Effect2 entry is set.
			if(Effect2[0] == null){
				GameObject g = Instantiate(Effect,Instantposi.transform.position,Instantposi.transform.rotation)as GameObject;
				g.transform.parent = transform;
			}else if(i == 3){
				Instantiate(Effect3[0],Instantposi2[0].transform.position,Instantposi2[0].transform.rotation);
			}else{
				Instantiate(Effect2[0],Instantposi2[0].transform.position,Instantposi2[0].transform.rotation);
			}
			// Clears the flag so the later frame checks in this Update, and later Updates on the
			// same frame, spawn nothing more.
			Stop = false;
		}
		if(EnemySprite.sprite == AttackSprite[1] && Stop == true)
		{
             i = Random.Range(0, 4);
			if(Effect2[1] == null){
				GameObject g = Instantiate(Effect,Instantposi.transform.position,Instantposi.transform.rotation)as GameObject;
				g.transform.parent = transform;
			}else if(i == 3){
				Instantiate(Effect3[1],Instantposi2[1].transform.position,Instantposi2[1].transform.rotation);
			}else{
				Instantiate(Effect2[1],Instantposi2[1].transform.position,Instantposi2[1].transform.rotation);
			}
			Stop = false;
		}
		if(EnemySprite.sprite == AttackSprite[2] && Stop == true)
		{
             i = Random.Range(0, 4);
			if(Effect2[2] == null){
				GameObject g = Instantiate(Effect,Instantposi.transform.position,Instantposi.transform.rotation)as GameObject;
				g.transform.parent = transform;
			}else if(i == 3){
				Instantiate(Effect3[2],Instantposi2[2].transform.position,Instantposi2[2].transform.rotation);
			}else{
				Instantiate(Effect2[2],Instantposi2[2].transform.position,Instantposi2[2].transform.rotation);
			}
			Stop = false;
		}
		if(EnemySprite.sprite == AttackSprite[3] && Stop == true)
		{
             i = Random.Range(0, 4);
			if(Effect2[3] == null){
				GameObject g = Instantiate(Effect,Instantposi.transform.position,Instantposi.transform.rotation)as GameObject;
				g.transform.parent = transform;
			}else if(i == 3){
				Instantiate(Effect3[3],Instantposi2[3].transform.position,Instantposi2[3].transform.rotation);
			}else{
				Instantiate(Effect2[3],Instantposi2[3].transform.position,Instantposi2[3].transform.rotation);
			}
			Stop = false;
		}
	}
	public void Attack(){
		Stop = true;
	}
}
