/*
 * Drives one enemy that wanders at random until it is given a target, then closes in and attacks
 * once the target is in range. Update runs each frame in this order: poison ticks, movement and
 * attack timing, choice of walk animation, then the death check. Attack and SubAttack set stop and
 * use Invoke to schedule b or SAend, which clear it again. The damage handlers lower EnemyLife,
 * flash the sprite and schedule a, which restores the colour saved in Start. A stun from
 * DAMAGE_KIZETU sets stop2 for five seconds, which halts movement and attacks, though the
 * animation choice still runs.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Wandering and chasing enemy. Damage arrives by name through SendMessage, as DAMAGE, M_DAMAGE,
/// DAMAGE_KIZETU and DOKU.
/// </summary>
public class Enemy : MonoBehaviour {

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
    public EnemyAttack EAttack1;
    public EnemyAttack_Enkyori EAttack2;
    /// <summary>
    /// RATime starts at 0, so the first attack fires as soon as the target is in range. After that,
    /// b and SAend reroll it to between 0.2 and 1 second.
    /// </summary>
    private float RATime;
    float ATime;
    float timer;
    float time;
    int r;
    bool idoustop;

    public float ImageTakasa = 0.1f;

    public bool subAttack;
    int sa = 1;

    /// <summary>
    /// Start copies speed here because Update overwrites speed on every chasing frame, and this
    /// copy is what restores it after the slow approach.
    /// </summary>
    private float SPEED;

    public bool Doku;
    bool Dokuon;
    float Dokutimer;
    int dd;

    void Start()
    {
        SPEED = speed;
        // Saved so that a() can restore the sprite's own tint after each red or magenta damage
        // flash.
        c = Enemysp.color;
    }

    void Update()
    {
        // Poison deals 3 damage every 2.5 seconds for 15 ticks, which is 45 damage over 37.5
        // seconds. A new DOKU resets dd and so restarts the count, but it leaves Dokutimer
        // running.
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
            // This is measured before this frame's move, so idouryou holds the distance covered
            // since the last frame that was not stopped. It is used only for the facing choice
            // below.
            idouryou = transform.position - old;
            old = transform.position;

            if (Player != null)
            {
                if (NotMove == true)
                {
                    NotMove = false;
                }
                if (idoustop == true)
                {
                    // While the target is in attack range the enemy creeps at 0.05 rather than
                    // stopping. The flag comes from the previous frame's range check.
                    speed = 0.05f;
                }
                else
                {
                    speed = SPEED;
                }
                dis = Player.transform.position - transform.position;
                // Normalising dis gives the same speed in every direction. Vector3.Normalize
                // returns zero for a zero-length vector, so the enemy stays put when it sits on
                // the target.
                transform.position = transform.position + Vector3.Normalize(dis) * speed * Time.deltaTime;

                // The target is dropped once it is one unit or more away on either axis, so a
                // chase holds only inside a 2 by 2 box. The range check below still uses the dis
                // computed this frame.
                if (Mathf.Abs(dis.y) >= Mathf.Abs(1) || Mathf.Abs(dis.x) >= Mathf.Abs(1))
                {
                    Player = null;
                }
                if (Mathf.Abs(dis.y) <= Mathf.Abs(AttackKyori) && Mathf.Abs(dis.x) <= Mathf.Abs(AttackKyori) && stop == false)
                {
                    idoustop = true;
                    ATime += Time.deltaTime;

                    if (ATime >= RATime)
                    {
                        if (subAttack == true)
                        {
                            // Integer Random.Range excludes the top value, so sa runs from 1 to 5.
                            // Values 1 to 4 give Attack and 5 gives SubAttack, a one in five
                            // chance. While subAttack is off, sa is never rerolled.
                            sa = Random.Range(1, 6);
                        }
                        if (sa <= 4)
                        {
                            Attack();
                        }
                        else
                        {
                            SubAttack();
                        }
                        if (EAttack1 != null)
                        {
                            if (sa <= 4)
                            {
                                EAttack1.Attack();
                            }
                            else
                            {
                                EAttack1.SubAttack();
                            }
                        }
                        // EAttack2 fires on every attack, whether main or sub.
                        if (EAttack2 != null)
                        {
                            EAttack2.Attack();
                        }
                    }
                }
                else
                {
                    idoustop = false;
                }
            }
            else
            {
                if (NotMove == false)
                {
                    // time starts at 0, so the first wandering frame picks a direction at once.
                    // Each later choice lasts 0.3 to 1 second.
                    timer += Time.deltaTime;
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
        }

        if (NotMove == false)
        {
            // Ties, including no movement at all, fall to the horizontal branch and then to x >=
            // 0, so an enemy that has not moved faces right.
            if (Mathf.Abs(idouryou.x) >= Mathf.Abs(idouryou.y))
            {
                if (idouryou.x >= 0)
                {
                    // The state is left alone when the enemy is already walking or attacking in
                    // this direction, so Play neither restarts the walk clip every frame nor cuts
                    // an attack short.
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
        // The damage handlers only lower EnemyLife. Removal waits for this check, which runs after
        // everything else in Update.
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
        // stop blocks movement and attack timing until b runs after EnemyStopTime and rerolls
        // RATime.
        Invoke("b", EnemyStopTime);
    }
    void SubAttack()
    {
        ani.SetTrigger("sub_attack");
        audi.PlayOneShot(SubAttackSE);
        stop = true;
        ATime = 0;
        Invoke("SAend", SubAttackEnemyStopTime);
    }
    void DAMAGE(int damage)
    {
        // r is the defence minus 1 up to the defence plus 1. For example, 5 damage against defence
        // 4 subtracts 3, 4 or 5, leaving 2, 1 or 0, and the clamp below lifts 0 to 1.
        int r = Random.Range(ButuriBougyoryoku - 1, ButuriBougyoryoku + 2);
        damage = damage - r;

        // The value is also passed as the maximum, so this only raises results below 1 up to 1.
        // Every hit therefore does at least 1 damage.
        damage = Mathf.Clamp(damage, 1, damage);

        GameObject a = Instantiate(Exptext, transform.position + new Vector3(0, 0.1f, 0), transform.rotation) as GameObject;
        Etext = a.GetComponentInChildren<Text>();
        Etext.text = damage + "";
        EnemyLife -= damage;
        Enemysp.color = Color.red;
        audi.PlayOneShot(DamageSE);
        // Each hit schedules its own colour restore 0.1 seconds later, so overlapping hits each
        // reset the tint.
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
    /// Poison damage skips defence and the minimum clamp, and it flashes magenta instead of red.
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

    void DAMAGE_KIZETU(int damage)
    {
        // k runs from 1 to 49, so a stun triggers on one hit in 49. The stop2 check keeps a stun
        // from stacking or scheduling a second d.
        int k = Random.Range(1, 50);
        if (k == 5)
        {
            if (stop2 == false)
            {
                stop2 = true;
                GameObject b = Instantiate(kizetuImage, transform.position + new Vector3(0, ImageTakasa, 0), transform.rotation) as GameObject;
                // Parenting the stun image makes it follow the enemy as it moves.
                b.transform.parent = transform;
                k = 2;
                Invoke("d", 5f);
            }
        }
        // After the stun roll, the hit is scored exactly like DAMAGE, against physical defence.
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
    void a()
    {
        Enemysp.color = c;
    }
    void b()
    {
        stop = false;
        RATime = Random.Range(0.2f, 1f);
    }
    void SAend()
    {
        stop = false;
        RATime = Random.Range(0.2f, 1f);
        // EAttack1 is optional, as in Update.
        if (EAttack1 != null)
        {
            EAttack1.SubAEnd();
        }
    }
    void d()
    {
        stop2 = false;
    }
    void SearchOn(GameObject obj)
    {
        // The chase starts on the next Update, which also clears NotMove.
        Player = obj;
    }
    void Des()
    {
        Instantiate(Deadenemy, transform.position, transform.rotation);
        Destroy(this.gameObject);
    }
    void OnCollisionEnter2D(Collision2D col)
    {
        // Touching an object tagged EnemyWall drops the target, so the enemy goes back to
        // wandering.
        if (col.gameObject.tag == "EnemyWall")
        {
            Player = null;
        }
    }
}
