/*
 * Moves the player from joystick axes each frame and picks one of four facings, each switching on
 * the matching Sword object and idle animation. Static status flags shared with other scripts
 * change movement: Slow cuts speed for 20 seconds, and Conran reverses movement for 20 seconds.
 * AttackStop or SceneChangeStop freeze movement, and so does holding Guard. Guard and Handou push
 * the player away from a given object.
 */
using UnityEngine;
using CnControls;
using UnityStandardAssets.CrossPlatformInput;

public class Player : MonoBehaviour
{
    public bool joystick;
    /// <summary>
    /// Indexed by facing: 0 right, 1 left, 2 up, 3 down, matching the r_, l_, u_ and d_ animation
    /// states.
    /// </summary>
    public GameObject[] Sword = new GameObject[4];
    public Animator ani;
    public static bool AttackStop;
    bool Stop2;
    public float AxisX;
    public float AxisY;
    public float SPEED;
    float speed;
    public AudioSource audi;
    public AudioClip GuardSE;
    public static string Rote;
    public static bool SceneChangeStop;
    public static bool Slow;
    public static bool Conran;
    public static float st;
    public static float ct;
    public float s;
    public float axis;
    public bool naname;
    public Rigidbody2D rigid;

    void Start()
    {
        speed = SPEED;
        SceneChangeStop = false;

        // Applies the facing held in the static Rote.
        Rotation();
        
    }
    void Update ()
    {
        AxisX = CnInputManager.GetAxisRaw("Horizontal");
        AxisY = CnInputManager.GetAxisRaw("Vertical");
        AnimatorStateInfo info = ani.GetCurrentAnimatorStateInfo(0);
        // Diagonal check: axes of 0.8 and 0.7 sum to 1.5, which is over 1.4, so 0.04 is taken off
        // the speed. A straight push of 1 sums to 1 and keeps full speed.
        axis = Mathf.Abs(AxisX) + Mathf.Abs(AxisY);
        if(axis >= Mathf.Abs(1.4f))
        {
            s = 0.04f;
            naname = true;
        }
        else {
            s = 0f;
            naname = false;
        }
        // Stop2 is set by the Guard check further down, so pressing Guard stops movement from the
        // next frame.
        if (!AttackStop && !Stop2 && !SceneChangeStop)
        {
            if (!Conran) transform.position += new Vector3(AxisX * (speed - s) * Time.deltaTime,AxisY*(speed-s)* Time.deltaTime, 0);
            else transform.position -= new Vector3(AxisX * (speed - s) * Time.deltaTime, AxisY * (speed - s) * Time.deltaTime, 0);
            // Ties go to the horizontal branch. With no input both axes are 0, so Speed is set to
            // 0 and the facing is left unchanged.
            if (Mathf.Abs(AxisY) <= Mathf.Abs(AxisX))
            {
                ani.SetFloat("Speed", Mathf.Abs(AxisX));
                if (AxisX > 0)
                {
                    Sword[0].SetActive(true);
                    Sword[1].SetActive(false);
                    Sword[2].SetActive(false);
                    Sword[3].SetActive(false);

                    // Play is skipped while already in this direction's idle or walk state, so the
                    // animation isn't restarted every frame.
                    if (info.nameHash != Animator.StringToHash("Base Layer.r_idle") && info.nameHash != Animator.StringToHash("Base Layer.r_w"))
                    {
                        ani.Play("r_idle");
                    }
                }
                else if (AxisX < 0)
                {
                    Sword[0].SetActive(false);
                    Sword[1].SetActive(true);
                    Sword[2].SetActive(false);
                    Sword[3].SetActive(false);
                    if (info.nameHash != Animator.StringToHash("Base Layer.l_idle") && info.nameHash != Animator.StringToHash("Base Layer.l_w"))
                    {
                        ani.Play("l_idle");
                    }
                }
            }
            else
            {
                ani.SetFloat("Speed", Mathf.Abs(AxisY));
                if (AxisY > 0)
                {
                    Sword[0].SetActive(false);
                    Sword[1].SetActive(false);
                    Sword[2].SetActive(true);
                    Sword[3].SetActive(false);
                    if (info.nameHash != Animator.StringToHash("Base Layer.u_idle") && info.nameHash != Animator.StringToHash("Base Layer.u_w"))
                    {
                        ani.Play("u_idle");
                    }
                }
                if(AxisY < 0)
                {
                    Sword[0].SetActive(false);
                    Sword[1].SetActive(false);
                    Sword[2].SetActive(false);
                    Sword[3].SetActive(true);
                    if (info.nameHash != Animator.StringToHash("Base Layer.d_idle") && info.nameHash != Animator.StringToHash("Base Layer.d_w"))
                    {
                        ani.Play("d_idle");
                    }
                }
            }
        }
        if (CrossPlatformInputManager.GetButton("Guard") || Input.GetButton("Guard"))
        {
            Stop2 = true;
            ani.SetFloat("Speed", 0);

        }
        else
        {
            Stop2 = false;
        }
        // While Slow is set, speed is 0.2 and the static st counts up. At 20 seconds both reset
        // and speed returns to SPEED.
        if(Slow)
        {
            st += Time.deltaTime;
            speed = 0.2f;
            if(st >= 20)
            {
                st = 0;
                Slow = false;
            }
        }
        else
        {
            speed = SPEED;
        }
        // ct times Conran's duration the same way; Conran's effect is the reversed move above.
        if(Conran)
        {
            
            ct += Time.deltaTime;
            if (ct >= 20)
            {
                ct = 0;
                Conran = false;
            }
        }
    }

    /// <summary>
    /// Any Rote other than "R", "L" or "U", null included, faces down.
    /// </summary>
    public void Rotation()
    {
        if (Rote == "R")
        {
            Sword[0].SetActive(true);
            Sword[1].SetActive(false);
            Sword[2].SetActive(false);
            Sword[3].SetActive(false);
            ani.Play("r_idle");
        }
        else if (Rote == "L")
        {
            Sword[0].SetActive(false);
            Sword[1].SetActive(true);
            Sword[2].SetActive(false);
            Sword[3].SetActive(false);
            ani.Play("l_idle");
        }
        else if (Rote == "U")
        {
            Sword[0].SetActive(false);
            Sword[1].SetActive(false);
            Sword[2].SetActive(true);
            Sword[3].SetActive(false);
            ani.Play("u_idle");
        }
        else
        {
            Sword[0].SetActive(false);
            Sword[1].SetActive(false);
            Sword[2].SetActive(false);
            Sword[3].SetActive(true);
            ani.Play("d_idle");
        }
    }
    public void Guard(GameObject obj)
    {
        audi.PlayOneShot(GuardSE);
        // The push scales with the distance to obj: an object 0.1 units away at 60 fps moves the
        // player 0.1*15/60 = 0.025 units back.
        transform.position -= (obj.transform.position - transform.position) * 15.0f * Time.deltaTime;
    }

    public void Handou(GameObject obj)
    {
        // The unit vector toward obj, negated, gives a speed-1 knockback that he() cancels 0.05
        // seconds later.
        Vector2 v = new Vector2(obj.transform.position.x - transform.position.x, obj.transform.position.y - transform.position.y).normalized;
        Debug.Log(v);
        rigid.velocity = -v;
        Invoke("he", 0.05f);
    }
    void he()
    {
        rigid.velocity = Vector2.zero;
    }
}
