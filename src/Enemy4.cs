/*
 * Runs a chase, wander, attack and damage loop for one enemy, with no poison handling. Movement
 * and attacks halt while stop or stop2 is set. Close targets get EAttack1 most of the time and
 * EAttack3 otherwise, and sub attacks are rolled every 2 s of chasing. The attack methods only set
 * the pause and schedule b(), while Update resets the attack timer itself. Physical hits from
 * DAMAGE are floored at nodamage instead of 1.
 */
using UnityEngine;
using UnityEngine.UI;

public class Enemy4 : MonoBehaviour {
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
	public EnemyAttack_Enkyori3 EAttack1;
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
	public bool notnull;
	public float ImageTakasa = 0.1f;

	public Vector3 dis = new Vector3(10,10,10);
	int sa = 1;
	/// <summary>
	/// Minimum result of DAMAGE; 0 lets a fully blocked hit deal nothing.
	/// </summary>
	public int nodamage = 1;
	// Use this for initialization
	void Start (){
		// Cached because speed is overwritten with 0.05 while in attack range.
		SPEED = speed;
		c = Enemysp.color;
	}
	
	// Update is called once per frame
	void Update () {
		
		stateInfo = ani.GetCurrentAnimatorStateInfo(0);
		if(stop == false && stop2 == false){
			//指定したPlayerを追いかける。
			if(this.Player){
				if(NotMove == true){
					NotMove = false;
				}
				// idoustop comes from the range check later in Update, so the slowdown applies
				// from the next frame.
				if(idoustop){
					speed = 0.05f;
				}else{
					speed = SPEED;
				}
				if(subAttack){
					SAtimer += Time.deltaTime;
				}
				if(SAtimer >= 2f){
					// sa is 1 or 2, giving a 50% sub attack chance every 2 s of chasing.
					sa = Random.Range(1,3);
					if(sa == 2){
						SubAttack();
						EAttack2.Attack();
					}
					SAtimer = 0f;
				}
				dis = Player.transform.position - transform.position;
				transform.position += Vector3.Normalize(dis) * speed * Time.deltaTime;
				// Drops the target at 1 unit or more on either axis unless notnull is set.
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
					// time starts at 0, so a move is picked on the first wandering frame.
					if(timer >= time){
						timer = 0f;
						//次の行動までの時間のランダム
						time = Random.Range(0.3f,1.0f);
						//行動の種類のランダム
						r = Random.Range(1,6);
					}
					//行動の指定
					switch(r){
					// Cases 1 to 4 move at half speed along the local axes; case 5 idles.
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
			// Movement this frame, used to pick the walk direction below.
			idouryou = transform.position - old;
			old = transform.position;
		
			// dis keeps its last value after the target is lost, so the this.Player test is what
			// prevents attacks based on a stale distance.
			if(this.Player && Mathf.Abs(dis.y) <= Mathf.Abs(AttackKyori) && Mathf.Abs(dis.x) <= Mathf.Abs(AttackKyori) && stop == false ){
				idoustop = true;
				ATime += Time.deltaTime;
				// RATime is 0 until b() first runs, so entering range attacks at once.
				if(ATime >= RATime){
					// g is 0 to 4: EAttack1 fires 4 times in 5, and EAttack3 fires when g is 3.
					int g = Random.Range(0,5);
					if(g != 3){
						Attack();
						EAttack1.Attack();
					}else{
						Attack2();
						EAttack3.Attack();
					}
					// Reset here, not in the attack methods, so sub attacks leave ATime unchanged.
					ATime=0f;
				}
			}else{
				idoustop = false;
			}
			if(NotMove == false){
			//アニメーションを決定する
				if(Mathf.Abs(idouryou.x) >= Mathf.Abs(idouryou.y)){
					// Ties and zero movement go to the right-facing walk. A clip is skipped if
					// that side's walk or attack clip is already playing.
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
		// Runs even while paused or stunned.
		if(EnemyLife <= 0){
			
			Des();
		}
	}
	/// <summary>
	/// Pause lasts until b() runs after EnemyStopTime.
	/// </summary>
	void Attack(){
		ani.SetTrigger("attack");
		audi.PlayOneShot(AttackSE);
		stop = true;
		Invoke("b",EnemyStopTime);
	}
	void Attack2(){
		ani.SetTrigger("attack2");
		audi.PlayOneShot(SubAttackSE);
		stop = true;
		Invoke("b",EnemyStopTime2);
	}
	void SubAttack(){
		ani.SetTrigger("sub_attack");
		audi.PlayOneShot(SubAttackSE);
		stop = true;
		Invoke("b",SubAttackEnemyStopTime);
	}
	void DAMAGE(int damage){
		int kk = Random.Range(ButuriBougyoryoku -1,ButuriBougyoryoku +2);
		damage -= kk;
		// Example: 10 damage against defense 4 gives 5 to 7. With nodamage 0, a 4-damage hit gives
		// 1, 0 or −1, and the −1 is raised to 0.
		damage = Mathf.Clamp(damage,nodamage,damage);
		GameObject Exp = Instantiate(Exptext,transform.position + new Vector3(0,ImageTakasa,0),transform.rotation) as GameObject;
		Etext = Exp.GetComponentInChildren<Text>();
		Etext.text = damage + "";
		EnemyLife -= damage;
		
		Enemysp.color = Color.red;
		audi.PlayOneShot(DamageSE);
		Invoke("a", 0.1f);
	}
	void DAMAGE_KIZETU(int damage){
		// Roughly a 1-in-99 chance of a 5 s stun, ended by d().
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
		// Uses MagicBougyoryoku, floored at 1.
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
	void a(){
		Enemysp.color = c;
	}
	void b(){
		stop = false;
		// Draws the next 0.2 to 1.0 s wait before attacking again.
		RATime = Random.Range(0.2f,1.0f);
	}
	void d(){
		stop2 = false;
	}
	//Playerを指定する
	void SearchOn(GameObject obj){
		// Target for Update's chase.
		Player = obj;
	}
	void Des(){
		Instantiate(Deadenemy,transform.position,transform.rotation);
		if(FLAGOn){
			// Saves a kill flag keyed by level and object name.
			PreviewLabs.PlayerPrefs.SetInt("FLAG" + Application.loadedLevelName + gameObject.name, 1);
		}
		Destroy (gameObject);
	}
	void OnCollisionEnter2D(Collision2D col){
		// Hitting an EnemyWall ends the chase.
		if(col.gameObject.tag == "EnemyWall"){
			Player = null;
		}
	}


}
