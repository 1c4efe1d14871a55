/*
 * Sweeps an enemy's hit collider outward for AttackStoptime seconds after Attack() resets the
 * timer. The current attack sprite picks the direction: frame 0 moves the offset toward -x, frame
 * 1 toward +x, frame 2 toward +y and frame 3 toward -y. Once time runs out, the collider is
 * disabled and its offset goes back to where it started. For example, with AttackAreaspeed 2 and
 * AttackStoptime 0.5, the offset travels 1 unit.
 */
using UnityEngine;

public class EnemyAttack_buki : MonoBehaviour {

	public int damage;
	public Collider2D thiscol;
	public float AttackStoptime;
	public float AttackAreaspeed;
	Vector2 origin;
	float x;
	float y;
	public SpriteRenderer EnemySprite;
	public Sprite[] AttackSprite;
	/// <summary>
	/// Any value above AttackStoptime makes the component start idle, with the collider disabled.
	/// </summary>
	public float attacktime = 0.7f;
	// Use this for initialization
	void Start () {
		// Saves the starting offset so every sweep can restart from it.
		origin = thiscol.offset;
		x = origin.x;
		y = origin.y;

	}
	
	// Update is called once per frame
	void Update () {
		attacktime += Time.deltaTime;
		// The offset is written before this frame's move, so the collider shows the position from
		// the previous frame.
		thiscol.offset = new Vector2(x,y);
		if(attacktime <= AttackStoptime){
			if(EnemySprite.sprite == AttackSprite[0]){
				thiscol.enabled = true;
				x -= AttackAreaspeed * Time.deltaTime;
			}
			if(EnemySprite.sprite == AttackSprite[1]){
				thiscol.enabled = true;
				x += AttackAreaspeed * Time.deltaTime;
			}
			if(EnemySprite.sprite == AttackSprite[2]){
				thiscol.enabled = true;
				y += AttackAreaspeed * Time.deltaTime;
			}
			if(EnemySprite.sprite == AttackSprite[3]){
				thiscol.enabled = true;
				y -= AttackAreaspeed * Time.deltaTime;
			}
		}else{
			thiscol.enabled = false;
			x = origin.x;
			y = origin.y;
		}
	}
	public void Attack(){
		attacktime = 0;
		Debug.Log ("a0");
	}
	void OnTriggerEnter2D(Collider2D col){
	if(col.tag == "Shield"){
			// Jumps the timer to the limit; the next Update adds deltaTime, passes the limit,
			// disables the collider and resets it, so a sweep hits once.
			attacktime = AttackStoptime;
			col.SendMessageUpwards("Guard",gameObject,SendMessageOptions.DontRequireReceiver);
		}
	if(col.tag == "Player"){
			attacktime = AttackStoptime;
			col.SendMessage("DAMAGE",damage,SendMessageOptions.DontRequireReceiver);
			col.SendMessage("Handou",gameObject,SendMessageOptions.DontRequireReceiver);
		}

	}
}
