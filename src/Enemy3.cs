/*
 * Drives one enemy through poison, movement, attacks, animation and damage. Each frame it first
 * applies poison ticks. Unless an attack pause (stop) or a stun (stop2) is active, it then chases
 * the assigned Player or wanders at random, attacks when the target is close, and picks a
 * directional walk clip from how far it moved. Each attack pairs an animator trigger and sound
 * here with Attack() on one of three attack components, and b() lifts the pause after that
 * attack's delay. The damage methods subtract a randomized defense, show a floating number, flash
 * the sprite and lower EnemyLife, and Update destroys the enemy once life reaches zero.
 */
using UnityEngine;
using UnityEngine.UI;

public class Enemy3 : MonoBehaviour {
	public int EnemyLife;
	Color c;
	public SpriteRenderer Enemysp;
	public AudioSource audi;
	public AudioClip DamageSE;
	public AudioClip AttackSE;
	public AudioClip SubAttackSE;
	public GameObject Deadenemy;
	public GameObject Exptext;
	Text Etext;
	public GameObject kizetuImage;
	public int ButuriBougyoryoku;
	public int MagicBougyoryoku;
	public GameObject Player;
	public float speed;
	Vector3 old;
	Vector3 idouryou;
	public Animator ani;
	AnimatorStateInfo stateInfo;
	bool stop;
	public bool stop2;
	public bool NotMove;
	public float AttackKyori;
	public float EnemyStopTime;
	public float EnemyStopTime2;
	public float SubAttackEnemyStopTime;
	public EnemyAttack EAttack1;
	public EnemyAttack_Enkyori EAttack2;
	public EnemyAttack_Enkyori2 EAttack3;
	public bool subAttack;
	float RATime;
	float ATime;
	float timer;
	float time;
	int r;
	float SAtimer;
	bool idoustop;
	float SPEED;
	public bool FLAGOn;
	public bool AudioChange;
	public bool Doku;
	bool Dokuon;
	float Dokutimer;
	int dd;
	public bool notnull;
	public float ImageTakasa = 0.1f;

	public Vector3 dis = new Vector3(10,10,10);
	int sa = 1;
	// Use this for initialization
	void Start(){
		// Keeps the inspector speed, because Update overwrites speed with 0.05 while in attack
		// range and restores it from this copy.
		SPEED = speed;
		// Original tint, restored by a() after each damage flash.
		c = Enemysp.color;
	}
	
	// Update is called once per frame
	void Update () {
		if(Dokuon){
			Dokutimer += Time.deltaTime;
			// Every 2.5 s the poison deals 3 damage with no defense; after 15 ticks (45 damage
			// over 37.5 s) it wears off and the counter resets.
			if(Dokutimer >= 2.5f){
				DOKUDAMAGE(3);
				dd ++;
				Dokutimer = 0f;
			}
			if(dd == 15){
				Dokuon = false;
				dd = 0;
			}
		}
		stateInfo = ani.GetCurrentAnimatorStateInfo(0);
		if(stop == false && stop2 == false){
			//指定したPlayerを追いかける。
			if(this.Player){
				if(NotMove == true){
					NotMove = false;
				}
				if(idoustop){
					// idoustop is set by the range check further down, so the slowdown takes
					// effect on the frame after the enemy enters range.
					speed = 0.05f;
				}else{
					speed = SPEED;
				}
				if(subAttack){
					SAtimer += Time.deltaTime;
				}
				if(SAtimer >= 2f){
					// Integer Random.Range excludes its upper bound, so sa is 1 or 2: each 2 s of
					// chasing gives a 50% chance of the sub attack.
					sa = Random.Range(1,3);
					if(sa == 2){
						SubAttack();
						EAttack2.Attack();
					}
					SAtimer = 0f;
				}
				dis = Player.transform.position - transform.position;
				transform.position += Vector3.Normalize(dis) * speed * Time.deltaTime;
				// The target is dropped once it is 1 unit or more away on either axis, unless
				// notnull keeps it.
				if(Mathf.Abs(dis.y) >= Mathf.Abs(1) || Mathf.Abs(dis.x) >= Mathf.Abs(1)){
					if(notnull == false){
						Player = null;
					}
				}
			}else{
				//Playerが指定されていない時は動き回る
				if( !NotMove ){
				
					//ランダムな時間ごとにランダムな行動をする
					timer += Time.deltaTime;
					// time starts at 0, so the first wandering frame picks a move at once.
					if(timer >= time){
						timer = 0f;
						//次の行動までの時間のランダム
						time = Random.Range(0.3f,1.0f);
						//行動の種類のランダム
						r = Random.Range(1,6);
					}
					//行動の指定
					switch(r){
					// r is 1 to 5: cases 1 to 4 step along the enemy's own up or right axis at
					// half speed, and case 5 stands still.
					case 1:
						transform.position += transform.up * (speed/2) * Time.deltaTime;
						break;
					case 2:
						transform.position -= transform.up * (speed/2) * Time.deltaTime;
						break;
					case 3:
						transform.position += transform.right * (speed/2) * Time.deltaTime;
						break;
					case 4:
						transform.position -= transform.right * (speed/2) * Time.deltaTime;
						break;
					case 5:
						break;
					}	

				}
			}
			// Movement over this frame, from either chasing or wandering; the facing below is
			// chosen from it.
			idouryou = transform.position - old;
			old = transform.position;
		
			// dis keeps its last value after the Player is lost, so only a chased Player can be in
			// range.
			if(this.Player && Mathf.Abs(dis.y) <= Mathf.Abs(AttackKyori) && Mathf.Abs(dis.x) <= Mathf.Abs(AttackKyori) && stop == false ){
				idoustop = true;
				ATime += Time.deltaTime;
				// RATime stays 0 until b() first runs, so the first frame in range attacks at
				// once; after that, b() draws a 0.2 to 1.0 s wait.
				if(ATime >= RATime){
					// g is 0 to 4, so the main attack fires 4 times in 5, and the second attack
					// fires only when g is 3.
					int g = Random.Range(0,5);
					if(g != 3){
						Attack();
						EAttack1.Attack();
					}else{
						Attack2();
						EAttack3.Attack();
					}
				}
			}else{
				idoustop = false;
			}
			if(NotMove == false){
			//アニメーションを決定する
				if(Mathf.Abs(idouryou.x) >= Mathf.Abs(idouryou.y)){
					// The larger movement axis wins, and ties go horizontal, so a motionless enemy
					// falls to r_w. A clip starts only if neither the walk nor the attack clip for
					// that side is playing, so attacks aren't cut off.
					if(idouryou.x >= 0){
						if( stateInfo.nameHash == Animator.StringToHash("Base Layer.r_w") || 
					   	stateInfo.nameHash == Animator.StringToHash("Base Layer.r_a")
						){
					
						}else{
							ani.Play("r_w");
						}
					}else{
						if( stateInfo.nameHash == Animator.StringToHash("Base Layer.l_w") || 
					   	stateInfo.nameHash == Animator.StringToHash("Base Layer.l_a")
						){
					
						}else{
							ani.Play("l_w");
						}
					}
				}
				else{
					if(idouryou.y >= 0){
						if( stateInfo.nameHash == Animator.StringToHash("Base Layer.u_w") || 
					   	stateInfo.nameHash == Animator.StringToHash("Base Layer.u_a")
						){
					
						}else{
							ani.Play("u_w");
						}
					}else{
						if( stateInfo.nameHash == Animator.StringToHash("Base Layer.d_w") || 
					   	stateInfo.nameHash == Animator.StringToHash("Base Layer.d_a")
						){
					
						}else{
							ani.Play("d_w");
						}
					}
				}
			}
		}
		// Checked even while paused or stunned, so damage taken during a stop still kills.
		if(EnemyLife <= 0){
			
			Des();
		}
	}
	/// <summary>
	/// Freezes movement and further attacks until b() runs EnemyStopTime seconds later.
	/// </summary>
	void Attack(){
		ani.SetTrigger("attack");
		audi.PlayOneShot(AttackSE);
		stop = true;
		ATime=0f;
		Invoke("b",EnemyStopTime);
	}
	void Attack2(){
		ani.SetTrigger("attack2");
		audi.PlayOneShot(SubAttackSE);
		stop = true;
		ATime=0f;
		Invoke("b",EnemyStopTime2);
	}
	void SubAttack(){
		ani.SetTrigger("sub_attack");
		audi.PlayOneShot(SubAttackSE);
		stop = true;
		ATime=0f;
		Invoke("b",SubAttackEnemyStopTime);
	}
	void DAMAGE(int damage){
		// Defense rolls ButuriBougyoryoku −1, +0 or +1. Example: 10 damage against defense 4 loses
		// 3 to 5, leaving 5 to 7; any result below 1 becomes 1.
		int kk = Random.Range(ButuriBougyoryoku -1,ButuriBougyoryoku +2);
		damage -= kk;
		damage = Mathf.Clamp(damage,1,damage);
		GameObject Exp = Instantiate(Exptext,transform.position + new Vector3(0,ImageTakasa,0),transform.rotation) as GameObject;
		Etext = Exp.GetComponentInChildren<Text>();
		Etext.text = damage + "";
		EnemyLife -= damage;
		
		Enemysp.color = Color.red;
		audi.PlayOneShot(DamageSE);
		Invoke("a", 0.1f);
	}
	void DAMAGE_KIZETU(int damage){
		// kii is 1 to 99, so there is about a 1-in-99 chance to stun an enemy that isn't already
		// stunned. The stun halts it for 5 s until d() runs, and the icon is parented so it
		// follows the enemy.
		int kii = Random.Range(1,100);
		if(kii == 5 && stop2 == false){
			stop2 = true;
			GameObject Exp = Instantiate(kizetuImage,transform.position + new Vector3(0,ImageTakasa,0),transform.rotation) as GameObject;
			Exp.transform.parent = transform;
			kii = 2;
			Invoke("d", 5f);
		}
		int k = Random.Range(ButuriBougyoryoku -1,ButuriBougyoryoku +2);
		damage -= k;
		damage = Mathf.Clamp(damage,1,damage);
		GameObject Exp2 = Instantiate(Exptext,transform.position + new Vector3(0,ImageTakasa,0),transform.rotation) as GameObject;
		Etext = Exp2.GetComponentInChildren<Text>();
		Etext.text = damage + "";
		EnemyLife -= damage;
		
		Enemysp.color = Color.red;
		audi.PlayOneShot(DamageSE);
		Invoke("a", 0.1f);
	}
	void M_DAMAGE(int damage){
		// Same formula as DAMAGE, using MagicBougyoryoku.
		int k = Random.Range(MagicBougyoryoku -1,MagicBougyoryoku +2);
		damage -= k;
		damage = Mathf.Clamp(damage,1,damage);
		GameObject Exp = Instantiate(Exptext,transform.position + new Vector3(0,ImageTakasa,0),transform.rotation) as GameObject;
		Etext = Exp.GetComponentInChildren<Text>();
		Etext.text = damage + "";
		EnemyLife -= damage;
		Enemysp.color = Color.red;
		audi.PlayOneShot(DamageSE);
		Invoke("a", 0.1f);
	}
	void DOKU(){
		// 50% chance to start poison; if poison is already running, its tick count is not reset.
		if(Doku == true){
			int a = Random.Range(1,3);
			if(a == 2){
				Dokuon = true;
			}
		}
	}
	void DOKUDAMAGE(int damage){
	
		// Poison ignores both defenses and flashes magenta.
		GameObject Exp2 = Instantiate(Exptext,transform.position + new Vector3(0,0.1f,0),transform.rotation) as GameObject;
		Etext = Exp2.GetComponentInChildren<Text>();
		Etext.text = damage + "";
		EnemyLife -= damage;
		
		Enemysp.color = Color.magenta;
		audi.PlayOneShot(DamageSE);
		Invoke("a", 0.1f);
	}
	void a(){
		Enemysp.color = c;
	}
	void b(){
		stop = false;
		// Next attack waits 0.2 to 1.0 s of time spent in range.
		RATime = Random.Range(0.2f,1.0f);
	}
	void d(){
		stop2 = false;
	}
	//Playerを指定する
	void SearchOn(GameObject obj){
		// Update chases this object until it is 1 unit away or the enemy touches an EnemyWall.
		Player = obj;
	}
	void Des(){
		Instantiate(Deadenemy,transform.position,transform.rotation);
		if(FLAGOn){
			// Stores a kill flag keyed by level name and object name.
			PreviewLabs.PlayerPrefs.SetInt("FLAG" + Application.loadedLevelName + gameObject.name, 1);
		}
		Destroy (gameObject);
	}
	void OnCollisionEnter2D(Collision2D col){
		// Dropping the target sends the enemy back to wandering.
		if(col.gameObject.tag == "EnemyWall"){
			Player = null;
		}
	}


}
