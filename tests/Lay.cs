/*
 * Gives the tests a shared base that resets the scene host and the game scripts' static fields
 * before each test, plus helpers that build scene objects as a level would. Each helper creates a
 * GameObject, adds the component, fills its public fields and returns it, so calls can chain with
 * At or Child. Popup, Clone and Popped work together: a popup is a named object with a Text child,
 * and Popped reads the text of the first "(Clone)" copy in the scene. State, Hash and Seed read
 * back animator states and steer UnityEngine.Random for the assertions.
 */
using System;
using System.IO;
using System.Linq;
using CnControls;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts on an empty scene with its own save folder and the scripts' statics as a new run has them.
/// </summary>
public abstract class SceneTest
{
    /// <summary>The level that Application.LoadLevel was last asked for.</summary>
    protected string loaded;

    /// <summary>
    /// xUnit builds a new instance for each test, so this constructor runs before every test. The
    /// scripts keep their state in static fields that all tests share, which is why the assembly
    /// attribute turns off parallel runs.
    /// </summary>
    protected SceneTest()
    {
        Host.Reset();
        // Records the level name instead of loading anything, so tests can assert on loaded. A
        // test may replace this hook, as the door test does to build a fresh player on each load.
        Host.LevelLoaded = level => loaded = level;
        // A new GUID folder per test keeps one test's saves out of the next. The save test relies
        // on this when it switches to another folder and finds no key.
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "gametest-" + Guid.NewGuid());
        // Puts the statics back to the values a new run starts with; a test that sets one, such as
        // Conran or Doku, would otherwise carry it into later tests.
        Player.AttackStop = Player.SceneChangeStop = Player.Slow = Player.Conran = false;
        Player.st = Player.ct = 0;
        Player.Rote = null;
        PlayerStatus.Doku = PlayerStatus.Scenechange = Sword_Shield_Magic.Mahoton = false;
        PlayerStatus.d = 0;
        PlayerStatus.Level = PlayerStatus.Power = 1;
        // HP, MP and both maxima start at 20, so DAMAGE of -5 leaves 15 and KAIFUKU of 30 is
        // capped back to 20 in the status test.
        PlayerStatus.HP = PlayerStatus.MaxHP = PlayerStatus.MP = PlayerStatus.MaxMP = 20;
        PlayerStatus.Exp = PlayerStatus.SoubiWeapon = PlayerStatus.SoubiMagic = 0;
        PlayerStatus.PosiX = PlayerStatus.PosiY = 0;
    }
}

/// <summary>Lays out objects as a level would, with their fields set.</summary>
public static class Lay
{
    /// <summary>
    /// set runs on the new component before it is returned, so its fields are filled in before any
    /// frame is run.
    /// </summary>
    public static T Add<T>(string name, Action<T> set = null) where T : Component, new()
    {
        var c = new GameObject(name).AddComponent<T>();
        set?.Invoke(c);
        return c;
    }

    /// <summary>
    /// Returns the same component so placement chains onto Add or Status calls; z is always 0, as
    /// in a 2D level.
    /// </summary>
    public static T At<T>(this T c, float x, float y) where T : Component
    {
        c.transform.position = new Vector3(x, y, 0);
        return c;
    }

    /// <summary>
    /// Copies the parent's position before parenting, so the child starts exactly on its parent, as
    /// search areas and attack colliders need.
    /// </summary>
    public static T Child<T>(this Component parent, string name) where T : Component, new()
    {
        var c = Add<T>(name);
        c.transform.position = parent.transform.position;
        c.transform.parent = parent.transform;
        return c;
    }

    /// <summary>
    /// Lets helper code add a component through any component by forwarding to that component's
    /// GameObject.
    /// </summary>
    public static T AddComponent<T>(this Component c) where T : Component, new() => c.gameObject.AddComponent<T>();

    /// <summary>The first copy of a prefab.</summary>
    public static GameObject Clone(string name) => GameObject.Find(name + "(Clone)");

    public static GameObject Obj(string name, float x = 0, float y = 0)
    {
        var g = new GameObject(name);
        g.transform.position = new Vector3(x, y, 0);
        return g;
    }

    /// <summary>
    /// Builds the object already inactive, for objects the scripts are expected to switch on, such
    /// as LoadButton or Gameover.
    /// </summary>
    public static GameObject Off(string name)
    {
        var g = new GameObject(name);
        g.SetActive(false);
        return g;
    }

    /// <summary>
    /// The panel starts fully transparent and the object inactive, so a script that activates it
    /// fades up from alpha 0. The new-game test expects alpha 1 one second after it shows.
    /// </summary>
    public static FadeOut FadeOut()
    {
        var f = Add<FadeOut>("FadeOut", f => f.fadepanel = f.AddComponent<Image>());
        f.fadepanel.color = new Color(0, 0, 0, 0);
        f.gameObject.SetActive(false);
        return f;
    }

    /// <summary>
    /// Clips carry only a name. Heard turns the source's Played list into those names in play
    /// order, so asserts compare plain strings.
    /// </summary>
    public static AudioClip Clip(string name) => new AudioClip { name = name };
    public static string[] Heard(AudioSource audi) => audi.Played.Select(c => c.name).ToArray();

    /// <summary>
    /// Gives the prefab a Text child so that Popped can find the text of its copies through
    /// GetComponentInChildren.
    /// </summary>
    public static GameObject Popup(string name)
    {
        var g = new GameObject(name);
        Add<Text>("Text").transform.parent = g.transform;
        return g;
    }

    /// <summary>The text of the first copy of a popup prefab.</summary>
    public static string Popped(string name) => Clone(name)?.GetComponentInChildren<Text>().text;

    /// <summary>
    /// Builds the player tagged Player with four Sword children, which the walk tests read to see
    /// which way it faces (index 0 when walking right). It also gets an animator, audio source,
    /// rigidbody and a 0.5 by 0.5 collider.
    /// </summary>
    public static Player Player(float speed = 1)
    {
        var p = Add<Player>("PLAYER", p => p.gameObject.tag = "Player");
        p.ani = p.AddComponent<Animator>();
        for (int i = 0; i < 4; i++) (p.Sword[i] = Obj("Sword" + i)).transform.parent = p.transform;
        p.SPEED = speed;
        p.audi = p.AddComponent<AudioSource>();
        p.GuardSE = Clip("guard");
        p.rigid = p.AddComponent<Rigidbody2D>();
        p.AddComponent<BoxCollider2D>().size = new Vector2(0.5f, 0.5f);
        return p;
    }

    /// <summary>
    /// Wires the status script to the player's own audio source, so damage and poison sounds land
    /// in the same Played list as the guard sound.
    /// </summary>
    public static PlayerStatus Status(Player p)
    {
        var s = p.AddComponent<PlayerStatus>();
        s.PlayerLifeBar = Add<Slider>("LifeBar");
        s.PlayerMPBar = Add<Slider>("MPBar");
        s.PlayerSp = p.AddComponent<SpriteRenderer>();
        s.audi = p.audi;
        s.DamageSE = Clip("damage");
        s.DokuDamageSE = Clip("poison");
        s.DamageText = Popup("DamageText");
        s.KaihukuText = Popup("KaihukuText");
        s.LevelupText = Popup("LevelupText");
        // The camera is a child of the player; the death test checks that it is unparented once
        // the player is removed.
        s.Cam = p.Child<Camera>("Camera").gameObject;
        // Indexed by SoubiWeapon: with Power 3 and SoubiWeapon 2, the status test expects
        // kougekiryoku to be 3 + 4 = 7.
        s.SoubiWeaponPower = new[] { 0, 2, 4 };
        s.DeadPlayer = new GameObject("DeadPlayer");
        s.Gameover = Off("Gameover");
        return s;
    }

    public static Itemlist Items(Player p)
    {
        var items = p.AddComponent<Itemlist>();
        items.Items = new int[11];
        items.Weapons = new int[13];
        items.Magics = new int[5];
        // All three name lists share one 13-entry array, thing0 to thing12, which is as long as
        // the longest list.
        items.itemname = items.weaponname = items.Magicname = Enumerable.Range(0, 13).Select(i => "thing" + i).ToArray();
        items.audi = p.audi;
        items.GETSE = Clip("get");
        items.MessageText = Message().gameObject;
        items.PlayerCol = p.GetComponent<BoxCollider2D>();
        return items;
    }

    public static Text Message()
    {
        var text = Add<Text>("meaage");
        text.AddComponent<MiddleMessageText>().messagetext = text;
        return text;
    }

    /// <summary>
    /// Sets the saved position statics as well as the object's position, so a status script that
    /// places the player from PosiX and PosiY keeps it at (x, y).
    /// </summary>
    public static PlayerStatus Target(float x = 0, float y = 0)
    {
        PlayerStatus.PosiX = x;
        PlayerStatus.PosiY = y;
        return Status(Player()).At(x, y);
    }

    /// <summary>
    /// Shared across tests. Swing hands Attack to every enemy attack, ordered left, right, up,
    /// down.
    /// </summary>
    public static readonly Sprite Walk = new Sprite { name = "walk" };
    public static readonly Sprite[] Attack = { new Sprite { name = "left" }, new Sprite { name = "right" }, new Sprite { name = "up" }, new Sprite { name = "down" } };

    /// <summary>Enemy, Enemy2, Enemy3 or Enemy4: life 100, speed 1, a body collider.</summary>
    public static T Enemy<T>(float x = 0, float y = 0) where T : MonoBehaviour, new()
    {
        var e = Add<T>("Enemy", e => e.gameObject.tag = "Enemy").At(x, y);
        // Fills public fields by name through reflection so that one helper serves several enemy
        // types. GetField returns null for a missing field, so each T must declare every name used
        // below with a matching type; speed, for example, takes a float.
        void Set(string field, object value) => typeof(T).GetField(field).SetValue(e, value);
        var sp = e.AddComponent<SpriteRenderer>();
        sp.sprite = Walk;
        Set("Enemysp", sp);
        Set("EnemyLife", 100);
        Set("audi", e.AddComponent<AudioSource>());
        foreach (var clip in new[] { "DamageSE", "AttackSE", "SubAttackSE" }) Set(clip, Clip(clip));
        Set("Deadenemy", new GameObject("Deadenemy"));
        Set("Exptext", Popup("Exptext"));
        Set("kizetuImage", new GameObject("kizetu"));
        Set("ani", e.AddComponent<Animator>());
        Set("speed", 1f);
        Set("AttackKyori", 0.3f);
        Set("EnemyStopTime", 1f);
        e.AddComponent<BoxCollider2D>().size = new Vector2(0.5f, 0.5f);
        return e;
    }

    /// <summary>
    /// A trigger circle on a child at the enemy's position, with thisEnemy pointing back at the
    /// enemy object.
    /// </summary>
    public static EnemySearchArea SearchArea(Component enemy, float radius)
    {
        var area = enemy.Child<EnemySearchArea>("SearchArea");
        area.thisEnemy = enemy.gameObject;
        var col = area.AddComponent<CircleCollider2D>();
        col.radius = radius;
        col.isTrigger = true;
        return area;
    }

    /// <summary>
    /// damage follows the sign the DAMAGE message uses, where -5 took HP from 20 to 15 in the
    /// status test. Both attack colliders start disabled.
    /// </summary>
    public static EnemyAttack Swing(Component enemy)
    {
        var swing = enemy.Child<EnemyAttack>("Swing");
        swing.damage = -4;
        swing.thiscol = swing.AddComponent<BoxCollider2D>();
        swing.thiscol.size = new Vector2(0.2f, 0.2f);
        swing.thiscol.isTrigger = true;
        swing.thiscol.enabled = false;
        swing.subattackcol = swing.AddComponent<CircleCollider2D>();
        swing.subattackcol.enabled = false;
        swing.AttackStoptime = 0.3f;
        swing.AttackAreaspeed = 1;
        swing.EnemySprite = enemy.GetComponent<SpriteRenderer>();
        swing.AttackSprite = Attack;
        swing.AttackSprite2 = new Sprite[4];
        return swing;
    }

    public static SensitiveJoystick Joystick()
    {
        var g = new GameObject("Joystick");
        g.AddComponent<RectTransform>();
        return g.AddComponent<SensitiveJoystick>();
    }

    /// <summary>
    /// Hands OnDrag a pointer at (x, y) times MovementRange, so (1, 0) is a push to the full range
    /// along x and (0.2, -1) is mostly downward.
    /// </summary>
    public static void Drag(SimpleJoystick stick, float x, float y) =>
        stick.OnDrag(new UnityEngine.EventSystems.PointerEventData { position = new Vector2(x, y) * stick.MovementRange });

    /// <summary>
    /// nameHash is compared against Hash, which prefixes the layer name, so tests can write bare
    /// state names like d_idle.
    /// </summary>
    public static int State(Animator ani) => ani.GetCurrentAnimatorStateInfo(0).nameHash;
    public static int Hash(string state) => Animator.StringToHash("Base Layer." + state);

    /// <summary>Seeds Random so that the next rolls the scripts make pass the check.</summary>
    public static void Seed(Func<bool> rolls)
    {
        // Tries seeds 0, 1, 2 and so on until rolls returns true. Because rolls has used up draws,
        // the passing seed is set again so that the script sees the same rolls; if seed 2 is the
        // first to pass, Random ends seeded with 2.
        int seed = 0;
        for (UnityEngine.Random.InitState(seed); !rolls(); UnityEngine.Random.InitState(++seed)) { }
        UnityEngine.Random.InitState(seed);
    }
}
