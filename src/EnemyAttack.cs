/*
 * Melee hitbox for an enemy. Attack() reopens a timed window in which the box collider is enabled
 * and its offset slides in a direction set by which attack sprite the enemy is showing. Once
 * AttackStoptime passes, the collider is disabled and snapped back to its origin. A hit on a
 * Shield or Player closes the window, and a Player also receives DAMAGE and Handou messages and
 * may be poisoned.
 */
using UnityEngine;

public class EnemyAttack : MonoBehaviour {
	
	public int damage;
	public BoxCollider2D thiscol;
	public GameObject SubAttackEffect;
	public CircleCollider2D subattackcol;
	/// <summary>
	/// Starts at 0.7, so the window is already closed at scene start whenever AttackStoptime is
	/// below that.
	/// </summary>
	public float attacktime = 0.7f;
	public float AttackStoptime;
	public float AttackAreaspeed;
	Vector2 origin;
	float x;
	float y;
	public SpriteRenderer EnemySprite;
	public Sprite[] AttackSprite;
	public Sprite[] AttackSprite2;
	public float attack2time;
	public bool Doku;
	// Use this for initialization
	void Start () {
		origin = thiscol.offset;
		x = origin.x;
		y = origin.y;
	}
	
	// Update is called once per frame
	void Update () {
		//攻撃時間を図る
		attacktime += Time.deltaTime;
		//攻撃範囲を広くする
		thiscol.offset = new Vector2 (x,y);
		//攻撃時間内で足を動かす
		if(attacktime <= AttackStoptime){
			// Index 0 slides the offset toward −x, 1 toward +x, 2 toward +y and 3 toward −y, with
			// entry i of either array matching. If no sprite matches, the collider keeps its last
			// state.
			if(EnemySprite.sprite == AttackSprite[0] || EnemySprite.sprite == AttackSprite2[0]){
				thiscol.enabled = true;
				x -= AttackAreaspeed * Time.deltaTime;
			}
			if(EnemySprite.sprite == AttackSprite[1] || EnemySprite.sprite == AttackSprite2[1]){
				thiscol.enabled = true;
				x += AttackAreaspeed * Time.deltaTime;
			}
			if(EnemySprite.sprite == AttackSprite[2] || EnemySprite.sprite == AttackSprite2[2]){
				thiscol.enabled = true;
				y += AttackAreaspeed * Time.deltaTime;
			}
			if(EnemySprite.sprite == AttackSprite[3] || EnemySprite.sprite == AttackSprite2[3]){
				thiscol.enabled = true;
				y -= AttackAreaspeed * Time.deltaTime;
			}
		}else{
			//thiscolを無効にして元の位置へ戻す
			thiscol.enabled = false;
			// Back to the offset saved in Start for the next attack.
			x = origin.x;
			y = origin.y;
		}
	}
	public void Attack(){
		//攻撃時間をゼロにする
		attacktime = 0f;
		// When a second sprite set is assigned, the window reopens after attack2time for a second
		// swing.
		if(AttackSprite2[0]){
			Invoke("Attack2",attack2time);
		}
		
		Debug.Log("a0");
	}
	void Attack2(){
		//攻撃時間をゼロにする
		attacktime = 0f;
	}
	public void SubAttack(){
		subattackcol.enabled = true;
	}
	public void SubAEnd(){
		subattackcol.enabled = false;
	}
		
	void OnTriggerEnter2D(Collider2D col){
		//もし当たった相手がShieldなら
		if(col.tag == "Shield"){
			// Setting the timer to the limit ends the window on the next frame, because that
			// Update adds deltaTime and fails the <= test.
			attacktime = AttackStoptime;
			col.SendMessageUpwards("Guard",gameObject, SendMessageOptions.DontRequireReceiver);
		}
		//もし当たった相手がPlayerなら、Playerscriptで予め指定したDAMAGEの関数に、damageの値を代入して送る
		if(col.tag == "Player"){
			attacktime = AttackStoptime;
			if(Doku){
				// a is 0 to 3, giving a 1-in-4 chance to set the static poison flag on
				// PlayerStatus.
				int a = Random.Range(0,4);
				if(a == 1){
					PlayerStatus.Doku = true;
				}
			}
			// DontRequireReceiver means no error is raised when nothing handles the message.
			col.SendMessage("DAMAGE", damage,SendMessageOptions.DontRequireReceiver);
		
			col.SendMessage("Handou",gameObject, SendMessageOptions.DontRequireReceiver);


		}
	}
		
}
