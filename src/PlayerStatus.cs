/*
 * Holds the player's stats in static fields shared with the title screen, magic and player
 * scripts. Each frame it clamps HP and MP, updates both bars, recomputes attack power and ticks
 * Doku damage. It also levels the player up and triggers death at zero HP. The damage and heal
 * methods spawn a floating text and flash the sprite, and SAVE writes the statics to PlayerPrefs.
 */
using UnityEngine;
using UnityEngine.UI;
using CnControls;
using UnityStandardAssets.CrossPlatformInput;
using PlayerPrefs = PreviewLabs.PlayerPrefs;

public class PlayerStatus : MonoBehaviour
{
    public Slider PlayerLifeBar;
    public Slider PlayerMPBar;
    public SpriteRenderer PlayerSp;
    Color D_color;
    public AudioSource audi;
    public AudioClip DamageSE;
    public AudioClip DokuDamageSE;
    public GameObject DamageText;
    public GameObject KaihukuText;
    public GameObject LevelupText;
    Text Dtext;
    Text ktext;
    public GameObject Cam;
    public int[] SoubiWeaponPower;
    public static int kougekiryoku;
    public static int HP;
    public static int MaxHP;
    public static int MP;
    public static int MaxMP;
    public static int Level;
    public static int Exp;
    public static int Power;
    public static int SoubiWeapon;
    public static int SoubiMagic;
    public static float PosiX;
    public static float PosiY;
    public static int WeaponPower;
    public GameObject DeadPlayer;
    public GameObject Gameover;
    public static bool Scenechange;
    public static bool Doku;
    float Dokutimer;
    public static int d;
    /// <summary>
    /// Replaced in Start by Level*Level*5: level 1 needs 5, level 2 needs 20 and level 3 needs 45.
    /// </summary>
    public int NextLevelNeedExp = 6;

    void Start()
    {
        // Places the player at the position last held in PosiX and PosiY, set by a load, a new
        // game or the previous scene.
        transform.position = new Vector3(PosiX, PosiY, 0);
        D_color = PlayerSp.color;
        NextLevelNeedExp = Level * Level * 5;
        Scenechange = false;
    }
    void Update()
    {
        // Every 2.5 seconds Doku deals 2 damage. After the 15th tick it ends, having dealt 30 HP
        // over 37.5 seconds, and d resets to 0.
        if(Doku)
        {
            Dokutimer += Time.deltaTime;
            if(Dokutimer >= 2.5f)
            {
                DOKUDAMAGE(-2);
                d++;
                Dokutimer = 0;
            }
            if(d == 15)
            {
                Doku = false;
            }
        }
        if(!Doku)
        {
            d = 0;
        }
        // While Scenechange is set, PosiX and PosiY keep the value last assigned instead of
        // following this object.
        if (!Scenechange)
        {
            PosiX = transform.position.x;
            PosiY = transform.position.y;
        }
        // SoubiWeapon indexes SoubiWeaponPower, so the array must cover every weapon number.
        kougekiryoku = Power + SoubiWeaponPower[SoubiWeapon];
        HP = Mathf.Clamp(HP,0,MaxHP);
        MP = Mathf.Clamp(MP,0,MaxMP);
        PlayerLifeBar.maxValue = MaxHP;
        PlayerMPBar.maxValue = MaxMP;
        PlayerMPBar.value = MP;
        PlayerLifeBar.value = HP;
        if (HP <= 0)
        {
            Cam.transform.parent = null;
            Dead();
        }
        // Exp is not reduced, so thresholds are totals. At most one level is gained per frame, and
        // each adds 3 MaxHP, 3 MaxMP and 2 Power.
        if (Exp >= NextLevelNeedExp)
        {
            Level++;
            Instantiate(LevelupText, transform.position + new Vector3(0, 0.1f, 0), transform.rotation);
            NextLevelNeedExp = Level * Level * 5;
            MaxHP += 3;
            MaxMP += 3;
            Power += 2;
        }
    }
    /// <summary>
    /// Damage is added to HP, so it is negative for a hit, and the spawned text shows the sign, as
    /// in "-2". The red tint is undone by a() after 0.1 s.
    /// </summary>
    void DAMAGE(int Damage)
    {
        PlayerSp.color = Color.red;
        HP += Damage;
        audi.PlayOneShot(DamageSE);
        var O = Instantiate(DamageText, transform.position + new Vector3(0, 0.1f, 0), transform.rotation) as GameObject;
        Dtext = O.GetComponentInChildren<Text>();
        Dtext.text = string.Empty + Damage;
        Invoke("a", 0.1f);
    }
    void DOKUDAMAGE(int Damage)
    {
        PlayerSp.color = Color.magenta;
        HP += Damage;
        audi.PlayOneShot(DokuDamageSE);
        var O = Instantiate(DamageText, transform.position + new Vector3(0, 0.1f, 0), transform.rotation) as GameObject;
        Dtext = O.GetComponentInChildren<Text>();
        Dtext.text = string.Empty + Damage;
        Invoke("a", 0.1f);
    }
    void KAIFUKU(int k)
    {
        var O = Instantiate(KaihukuText, transform.position + new Vector3(0, 0.1f, 0), transform.rotation) as GameObject;
        ktext = O.GetComponentInChildren<Text>();
        ktext.text = string.Empty + k;
        HP += k;
    }
    /// <summary>
    /// Restores the sprite color saved in Start.
    /// </summary>
    void a()
    {
        PlayerSp.color = D_color;
    }
    /// <summary>
    /// Spawns the dead body, shows the game over object and destroys this one, which ends its
    /// Update.
    /// </summary>
    void Dead()
    {
        Instantiate(DeadPlayer, transform.position, transform.rotation);
        Gameover.SetActive(true);
        Destroy(gameObject);
    }
    /// <summary>
    /// Full HP and MP and cleared effects are applied before writing, so the saved HP always equals
    /// MaxHP. The level is written as "SceneName", which Load game and the warp item load.
    /// </summary>
    public void SAVE()
    {
        HP = MaxHP;
        MP = MaxMP;
        Doku = false;
        Player.Slow = false;
        Player.Conran = false;
        Sword_Shield_Magic.Mahoton = false;
        Debug.Log("SAVE");
        PlayerPrefs.SetInt("LEVEL",Level);
        PlayerPrefs.SetInt("EXP", Exp);
        PlayerPrefs.SetInt("Power",Power);
        PlayerPrefs.SetInt("HP", HP);
        PlayerPrefs.SetInt("MP", MP);
        PlayerPrefs.SetInt("MaxHP", MaxHP);
        PlayerPrefs.SetInt("MaxMP", MaxMP);
        PlayerPrefs.SetInt("Weapon", SoubiWeapon);
        PlayerPrefs.SetInt("Magic",SoubiMagic);
        PlayerPrefs.SetFloat("POSIX", PosiX);
        PlayerPrefs.SetFloat("POSIY",PosiY);
        PlayerPrefs.SetString("SceneName", Application.loadedLevelName);
        PlayerPrefs.Flush();
    }
}
