/*
 * A component that declares only fields, such as movement axes, sound clips, direction objects and
 * sprites, timers and search colliders. It has no methods, so by itself it does nothing each
 * frame.
 */
using UnityEngine;
using CnControls;
using UnityStandardAssets.CrossPlatformInput;

public class Player1 : MonoBehaviour
{
    public float SPEED;
    public Animator ani;
    public float axisX;
    public float axisY;
    float x;
    float y;
    public AudioSource audi;
    
    public AudioClip BUTUKARI_SE;
    public AudioClip Damage_SE;
    public AudioClip TAMAGIRE_SE;
    
    /// <summary>
    /// Static, so one fire rate is shared by every Player1 instance.
    /// </summary>
    public static float RateOfFire;

    public float timer;
    public float timer2;

    public GameObject posi;
    public GameObject up;
    public GameObject down;
    public GameObject left;
    public GameObject right;
    public Sprite[] playerRotation;
    public SpriteRenderer Psprit;
    public GameObject DeadPlayer;
    bool xa;
    bool ya;
    public GameObject Kansenritu;
    float dam;
    Color c;
    public BoxCollider2D[] searchArea;
    bool ON;
    string PROTE;
}
