/*
 * Drives one enemy that wanders at random, chases a target it is given, and strikes when close.
 * Each Update applies poison, then moves the enemy, measures the move, checks attack range and
 * picks a walk animation; every step after poison is skipped while stop or stop2 is set. Attacks
 * set stop and schedule b to clear it. A separate two-second timer can fire a sub-attack while the
 * enemy is chasing. The damage handlers lower EnemyLife and flash the sprite, and on death Des can
 * save a per-scene flag through PreviewLabs.PlayerPrefs.
 */
using UnityEngine;
using UnityEngine.UI;
using PreviewLabs;

public class Enemy2 : MonoBehaviour {

    public int EnemyLife;
    private Color c;
    public SpriteRenderer Enemysp;
    public AudioSource audi;
    public AudioClip DamageSE;
    public AudioClip AttackSE;
    public AudioClip SubAttackSE;
    public GameObject Deadenemy;
    public GameObject Exptext;
    private Text Etext;
    public GameObject kizetuImage;
    public int ButuriBougyoryoku;
    public int MagicBougyoryoku;

    public GameObject Player;
    public Vector3 dis = new Vector3(10, 10, 10);
    public float speed;
    Vector3 old;
    Vector3 idouryou;
    public Animator ani;
    AnimatorStateInfo stateInfo;
    private bool stop;
    public bool stop2;
    public bool NotMove;

    public float AttackKyori;
    public float EnemyStopTime;
    public float SubAttackEnemyStopTime;
    public float ImageTakasa = 0.1f;

    public EnemyAttack EAttack1;
    public EnemyAttack_Enkyori EAttack2;
    /// <summary>
    /// RATime starts at 0, so the first attack is immediate once the target is in range. b then
    /// rerolls it to between 0.2 and 1 second.
    /// </summary>
    private float RATime;
    float ATime;
    float timer;
    float time;
    int r;
    bool idoustop;

    public bool subAttack;
    private float SAtimer;
    /// <summary>
    /// Here sa only drives the sub-attack roll. Random.Range(1, 3) gives 1 or 2, so each two-second
    /// check has an even chance.
    /// </summary>
    int sa = 1;

    /// <summary>
    /// This copy of the Inspector speed restores speed after the slow creep inside attack range.
    /// </summary>
    private float SPEED;

    public bool FLAGOn;
    public bool AudioChange;

    public bool Doku;
    bool Dokuon;
    float Dokutimer;
    int dd;

    /// <summary>
    /// When this is set, distance never drops the target, and only an EnemyWall collision does.
    /// </summary>
    public bool notnull;
    void Start()
    {
        SPEED = speed;
        c = Enemysp.color;
    }

    void Update()
    {
        // Poison deals 3 damage every 2.5 seconds for 15 ticks, 45 damage in all. A new DOKU
        // resets the tick count but not Dokutimer.
        if (Dokuon == true)
        {
            Dokutimer += Time.deltaTime;
            if (Dokutimer >= 2.5f)
            {
                DOKUDAMAGE(3);
                dd++;
                Dokutimer = 0;
            }
            if (dd == 15)
            {
                Dokuon = false;
            }
        }
        stateInfo = ani.GetCurrentAnimatorStateInfo(0);
        if (stop == false && stop2 == false)
        {
            if (Player != null)
            {
                if (NotMove == true)
                {
                    NotMove = false;
                }
                if (idoustop == true)
                {
                    speed = 0.05f;
                }
                else
                {
                    speed = SPEED;
                }
                if (subAttack == true)
                {
                    SAtimer += Time.deltaTime;
                }
                // SAtimer grows only while the enemy is chasing, is not stopped and has subAttack
                // on. It resets at every check whether or not a sub-attack fires, so there is at
                // most one sub-attack per two seconds of chasing.
                if (SAtimer >= 2f)
                {
                    sa = Random.Range(1, 3);
                    if (sa ==2)
                    {
                        SubAttack();
                        // EAttack2 is called here without a null check, so it must be assigned
                        // when subAttack is on. SubAttack has already set stop, so the range check
                        // below fails this frame and clears idoustop.
                        EAttack2.Attack();
                    }
                    SAtimer = 0;
                }
                dis = Player.transform.position - transform.position;
                transform.position = transform.position + Vector3.Normalize(dis) * speed * Time.deltaTime;

                // Beyond one unit on either axis, the target is dropped unless notnull is set.
                if (Mathf.Abs(dis.y) >= Mathf.Abs(1) || Mathf.Abs(dis.x) >= Mathf.Abs(1))
                {
                    if (notnull == false)
                    {
                        Player = null;
                    }
                }
            }
            else
            {
                if (NotMove == false)
                {
                    timer += Time.deltaTime;
                    // time starts at 0, so the first wandering frame picks a direction at once.
                    // Each later choice lasts 0.3 to 1 second.
                    if (timer >= time)
                    {
                        timer = 0;
                        time = Random.Range(0.3f, 1.0f);
                        // r runs from 1 to 5. Values 1 to 4 move at half speed along the enemy's
                        // own up and right axes, and 5 stands still.
                        r = Random.Range(1, 6);
                    }
                    switch (r)
                    {
                        case 1:
                            transform.position = transform.position + transform.up * (speed / 2) * Time.deltaTime;
                            break;
                        case 2:
                            transform.position = transform.position - transform.up * (speed / 2) * Time.deltaTime;
                            break;
                        case 3:
                            transform.position = transform.position + transform.right * (speed / 2) * Time.deltaTime;
                            break;
                        case 4:
                            transform.position = transform.position - transform.right * (speed / 2) * Time.deltaTime;
                            break;
                        case 5:
                            break;
                    }
                }
            }
            // This is measured after moving, so idouryou holds this frame's step, which drives the
            // facing choice below.
            idouryou = transform.position - old;
            old = transform.position;
            // dis keeps its last chased value after the target is lost, so only a chased target
            // can be in range.
            if (Player != null && Mathf.Abs(dis.y) <= Mathf.Abs(AttackKyori) && Mathf.Abs(dis.x) <= Mathf.Abs(AttackKyori) && stop == false)
            {
                idoustop = true;
                ATime += Time.deltaTime;

                // EAttack1 is called without a null check, so it must be assigned on any enemy
                // whose target can come into range.
                if (ATime >= RATime)
                {
                    Attack();
                    EAttack1.Attack();
                }
            }
            else
            {
                idoustop = false;
            }
            if (NotMove == false)
            {
                // Ties, including no movement, fall to the horizontal branch and then to x >= 0,
                // so an enemy that has not moved faces right.
                if (Mathf.Abs(idouryou.x) >= Mathf.Abs(idouryou.y))
                {
                    if (idouryou.x >= 0)
                    {
                        // The state is left alone when the enemy is already walking or attacking
                        // in this direction, so Play neither restarts the walk clip each frame nor
                        // cuts an attack short.
                        if (stateInfo.nameHash == Animator.StringToHash("Base Layer.r_w") || stateInfo.nameHash == Animator.StringToHash("Base Layer.r_a"))
                        {
                        }
                        else
                        {
                            ani.Play("r_w");
                        }
                    }
                    else
                    {
                        if (stateInfo.nameHash == Animator.StringToHash("Base Layer.l_w") || stateInfo.nameHash == Animator.StringToHash("Base Layer.l_a"))
                        {
                        }
                        else
                        {
                            ani.Play("l_w");
                        }
                    }
                }
                else
                {
                    if (idouryou.y >= 0)
                    {
                        if (stateInfo.nameHash == Animator.StringToHash("Base Layer.u_w") || stateInfo.nameHash == Animator.StringToHash("Base Layer.u_a"))
                        {
                        }
                        else
                        {
                            ani.Play("u_w");
                        }
                    }
                    else
                    {
                        if (stateInfo.nameHash == Animator.StringToHash("Base Layer.d_w") || stateInfo.nameHash == Animator.StringToHash("Base Layer.d_a"))
                        {
                        }
                        else
                        {
                            ani.Play("d_w");
                        }
                    }
                }
            }
        }
        // The damage handlers only lower EnemyLife, and removal waits for this check at the end of
        // Update.
        if (EnemyLife <= 0)
        {
            Des();
        }
    }
    void Attack()
    {
        ani.SetTrigger("attack");
        audi.PlayOneShot(AttackSE);
        stop = true;
        ATime = 0;
        Invoke("b", EnemyStopTime);
    }
    void SubAttack()
    {
        ani.SetTrigger("sub_attack");
        audi.PlayOneShot(SubAttackSE);
        stop = true;
        ATime = 0;
        // A sub-attack ends through b, like a main attack, but after SubAttackEnemyStopTime.
        Invoke("b", SubAttackEnemyStopTime);
    }
    void DAMAGE(int damage)
    {
        // r is the defence minus 1 up to the defence plus 1. For example, 10 damage against
        // defence 3 subtracts 2, 3 or 4, leaving 8, 7 or 6; any result below 1 is lifted to 1 by
        // the clamp.
        int r = Random.Range(ButuriBougyoryoku - 1, ButuriBougyoryoku + 2);
        damage = damage - r;

        damage = Mathf.Clamp(damage, 1, damage);

        GameObject a = Instantiate(Exptext, transform.position + new Vector3(0, 0.1f, 0), transform.rotation) as GameObject;
        Etext = a.GetComponentInChildren<Text>();
        Etext.text = damage + "";
        EnemyLife -= damage;
        Enemysp.color = Color.red;
        audi.PlayOneShot(DamageSE);
        Invoke("a", 0.1f);
    }
    void DAMAGE_KIZETU(int damage)
    {
        // k runs from 1 to 99, so a stun triggers on one hit in 99. The stop2 check stops stuns
        // from stacking.
        int k = Random.Range(1, 100);
        if (k == 5)
        {
            if (stop2 == false)
            {
                stop2 = true;
                GameObject b = Instantiate(kizetuImage, transform.position + new Vector3(0, ImageTakasa, 0), transform.rotation) as GameObject;
                // Parenting the stun image makes it follow the enemy. d clears stop2 after five
                // seconds.
                b.transform.parent = transform;
                k = 2;
                Invoke("d", 5f);
            }
        }
        int r = Random.Range(ButuriBougyoryoku - 1, ButuriBougyoryoku + 2);
        damage = damage - r;

        damage = Mathf.Clamp(damage, 1, damage);

        GameObject a = Instantiate(Exptext, transform.position + new Vector3(0, 0.1f, 0), transform.rotation) as GameObject;
        Etext = a.GetComponentInChildren<Text>();
        Etext.text = damage + "";
        EnemyLife -= damage;
        Enemysp.color = Color.red;
        audi.PlayOneShot(DamageSE);
        Invoke("a", 0.1f);
    }
    void M_DAMAGE(int damage)
    {
        // This uses the same formula as DAMAGE, but against magic defence.
        int r = Random.Range(MagicBougyoryoku - 1, MagicBougyoryoku + 2);
        damage = damage - r;

        damage = Mathf.Clamp(damage, 1, damage);

        GameObject a = Instantiate(Exptext, transform.position + new Vector3(0, 0.1f, 0), transform.rotation) as GameObject;
        Etext = a.GetComponentInChildren<Text>();
        Etext.text = damage + "";
        EnemyLife -= damage;
        Enemysp.color = Color.red;
        audi.PlayOneShot(DamageSE);
        Invoke("a", 0.1f);
    }

    void DOKU()
    {
        if (Doku == true)
        {
            // r is 1 or 2, so when Doku is set, each call has an even chance of starting or
            // restarting the poison.
            int r = Random.Range(1, 3);
            if (r == 2)
            {
                Dokuon = true;
                dd = 0;
            }
        }
    }

    /// <summary>
    /// Poison damage skips defence and the minimum clamp, and it flashes magenta.
    /// </summary>
    void DOKUDAMAGE(int damage)
    {
        GameObject a = Instantiate(Exptext, transform.position + new Vector3(0, 0.1f, 0), transform.rotation) as GameObject;
        Etext = a.GetComponentInChildren<Text>();
        Etext.text = damage + "";
        EnemyLife -= damage;
        Enemysp.color = Color.magenta;
        audi.PlayOneShot(DamageSE);
        Invoke("a", 0.1f);
    }
    void a()
    {
        // Restores the tint saved in Start, 0.1 seconds after each damage flash.
        Enemysp.color = c;
    }
    void b()
    {
        stop = false;
        RATime = Random.Range(0.2f, 1f);
    }
    void d()
    {
        stop2 = false;
    }
    void SearchOn(GameObject obj)
    {
        Player = obj;
    }
    void Des()
    {
        Instantiate(Deadenemy, transform.position, transform.rotation);
        if (FLAGOn == true)
        {
            // The key joins "FLAG", the loaded scene name and the object's name, so two flagged
            // enemies with the same name in one scene write the same key.
            PreviewLabs.PlayerPrefs.SetInt("FLAG" + Application.loadedLevelName + gameObject.name, 1);
        }
        Destroy(this.gameObject);
    }
    void OnCollisionEnter2D(Collision2D col)
    {
        // Touching an EnemyWall drops the target even when notnull is set.
        if (col.gameObject.tag == "EnemyWall")
        {
            Player = null;
        }
    }
}
