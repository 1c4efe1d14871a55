// The example: a host program that plays the engine's part for the scripts of src/ on the stand-in
// in stubs/. It lays out the levels "title", "opening" and "main" in code, as the level files
// would, steps frames at 60 a second of game time and reads one command a line from standard input.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using CnControls;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;

static class Program
{
    /// <summary>
    /// How many entries of each source's Played list have already been reported. Sound adds every
    /// source at 0, and Report prints only the clips past that count, then moves the count up to
    /// the list's length.
    /// </summary>
    static readonly Dictionary<AudioSource, int> sources = new Dictionary<AudioSource, int>();
    /// <summary>
    /// Set by the layout of their level and never cleared. Once a level change destroys the object,
    /// the stub's Unity-style null test makes the reference false, so Do answers such a command
    /// with not here.
    /// </summary>
    static New_Load_Game title;
    static SensitiveJoystick stick;
    static PlayerStatus status;
    static Image savePopup;
    static Enemy enemy;

    static void Main()
    {
        // Puts PreviewLabs.PlayerPrefs' save file beside the program rather than in the current
        // folder, so a save made in one run is found by the next wherever it is started from.
        Application.persistentDataPath = AppContext.BaseDirectory;
        // Must be set before the first load, since loading a level calls it to build that level's
        // objects.
        Host.LevelLoaded = Layout;
        Application.LoadLevel("title");
        Host.Frame();
        Report();
        // Reads until end of input or a quit line. Every other command is echoed, run, and
        // followed by a report, even when Do refuses it.
        for (string line; (line = Console.ReadLine()) != null;)
        {
            // Runs of spaces give no empty words, so a blank or all-space line has no words and is
            // skipped without an echo.
            var word = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (word.Length == 0) continue;
            if (word[0] == "quit") break;
            Console.WriteLine("> " + line);
            if (!Do(word)) Console.WriteLine("not here: " + line);
            Report();
        }
    }

    /// <summary>A command, as the on-screen buttons, the joystick and the action button would give it.</summary>
    static bool Do(string[] word)
    {
        // Arguments are parsed with the invariant culture, so 0.5 reads the same in every locale.
        // A missing or non-numeric argument throws out of Do.
        float Number(int i) => float.Parse(word[i], CultureInfo.InvariantCulture);
        switch (word[0])
        {
            case "new": if (!title) return false; title.NewGame(false); return true;
            case "yes": if (!title) return false; title.NewGame(true); return true;
            case "load": if (!title) return false; title.LoadGame(); return true;
            case "drag":
                if (!stick) return false;
                // Places the pointer at the stick's position plus (x, y) times MovementRange. A
                // joystick that divides the offset by MovementRange, as SimpleJoystick.OnDrag
                // does, reads back x and y: drag 0.5 0 gives 0.5 horizontally, while drag 2 2 lies
                // outside the unit circle and is normalized to about 0.71 on each axis.
                stick.OnDrag(new PointerEventData { position = (Vector2)stick.transform.position + new Vector2(Number(1), Number(2)) * stick.MovementRange });
                return true;
            // AxisControl.OnPointerUp sets both axes back to zero.
            case "release": if (!stick) return false; stick.OnPointerUp(new PointerEventData()); return true;
            // The virtual Guard button stays down until unguard. With no object to look up, these
            // two commands always succeed.
            case "guard": CrossPlatformInputManager.SetButtonDown("Guard"); return true;
            case "unguard": CrossPlatformInputManager.SetButtonUp("Guard"); return true;
            case "action":
                // Only an active object whose name is exactly word[1] is found, so a name
                // containing a space cannot be targeted. Each behaviour on it with an ACTION
                // method receives the call, and none is required.
                var target = GameObject.Find(word[1]);
                if (!target) return false;
                target.SendMessage("ACTION", null, SendMessageOptions.DontRequireReceiver);
                return true;
            // The status check also covers savePopup, since MainLevel sets both. The host only
            // shows the popup's image, which MainLevel created hidden.
            case "save": if (!status) return false; status.SAVE(); savePopup.enabled = true; return true;
            case "wait":
                // Game time advances in whole frames at 60 a second: wait 0.5 gives 30 frames,
                // wait 0.01 rounds to 1, and zero or a negative time steps none. The enemy's
                // sprite is updated after each frame.
                for (int n = (int)Math.Round(Number(1) * 60); n > 0; n--)
                {
                    Host.Frame();
                    AnimateEnemy();
                }
                return true;
        }
        return false;
    }

    /// <summary>The level's name, the player, the stats and what sounded since the last report.</summary>
    static void Report()
    {
        var player = GameObject.Find("PLAYER");
        var heard = new List<string>();
        // Iterates a copy of the keys, because sources on destroyed objects are removed inside the
        // loop.
        foreach (var source in sources.Keys.ToList())
        {
            // A source that played with no clip records null, which is shown as (no clip).
            heard.AddRange(source.Played.Skip(sources[source]).Select(c => c ? c.name : "(no clip)"));
            sources[source] = source.Played.Count;
            // Clips are taken before a destroyed source is dropped, so what it sounded in its last
            // frames is still reported. Removal finds the key because the stub's Equals and hash
            // go by identity, not by the null-like == test.
            if (!source) sources.Remove(source);
        }
        // The position is shown only while an active object named PLAYER exists. The stats are
        // static, so they print in every level.
        Console.WriteLine($"[{Application.loadedLevelName}]" + (player ? " player " + player.transform.position : "")
            + $" HP {PlayerStatus.HP}/{PlayerStatus.MaxHP} MP {PlayerStatus.MP}/{PlayerStatus.MaxMP} Level {PlayerStatus.Level} Exp {PlayerStatus.Exp}"
            + (heard.Count > 0 ? " sounded: " + string.Join(", ", heard) : ""));
    }

    /// <summary>What the enemy's attack clip does: the attack sprite toward the player while its swing lasts.</summary>
    static void AnimateEnemy()
    {
        // Does nothing outside the main level, where enemy and status are unset or destroyed.
        if (!enemy || !status) return;
        var swing = enemy.EAttack1;
        var dis = status.transform.position - enemy.transform.position;
        // Picks the dominant axis of the enemy-to-player offset, with ties going to the
        // horizontal: 0 left, 1 right, 2 up, 3 down, the order of AttackSprite. With the enemy at
        // (-38, 1) and the player at the origin, the offset is (38, -1), so side is 1, attack
        // right.
        int side = Math.Abs(dis.x) >= Math.Abs(dis.y) ? (dis.x < 0 ? 0 : 1) : (dis.y > 0 ? 2 : 3);
        // While attacktime is at most AttackStoptime, the swing's sprite is shown; otherwise the
        // shared walk sprite is.
        enemy.Enemysp.sprite = swing.attacktime <= swing.AttackStoptime ? swing.AttackSprite[side] : Walk;
    }

    /// <summary>
    /// One shared instance: the enemy starts with it and gets it back after each swing, so the
    /// sprite's name reads walk.
    /// </summary>
    static readonly Sprite Walk = new Sprite { name = "walk" };

    /// <summary>
    /// Called by the host on every load with the level's name. An unknown name lays out nothing.
    /// </summary>
    static void Layout(string level)
    {
        if (level == "title") TitleLevel();
        else if (level == "opening") OpeningLevel();
        else if (level == "main") MainLevel();
    }

    static void TitleLevel()
    {
        title = Obj("Title").AddComponent<New_Load_Game>();
        title.LoadButton = Obj("LoadButton", false);
        title.YESNO = Obj("YESNO", false);
        title.fadeout = FadeOutPanel();
        title.load = Obj("LoadPanel", false);
        title.bar = title.load.AddComponent<Slider>();
        var fadeIn = Obj("FadeIn").AddComponent<FadeIn>();
        fadeIn.fadepanel = fadeIn.gameObject.AddComponent<Image>();
        fadeIn.enabled = false;
        title.fadescript = fadeIn;
        title.audi1 = Sound(Obj("BGM"), "title bgm");
        // Only the BGM starts playing during layout, so title bgm is among the sounds in the first
        // report. audi2 is given a clip but is not played.
        title.audi1.Play();
        title.audi2 = Sound(Obj("Ambience"), "wind");
        var audio = Obj("TitleAudio").AddComponent<titleaudio>();
        audio.audi = Sound(audio.gameObject, null);
        audio.SE = Clip("title se");
    }

    static void OpeningLevel()
    {
        var opening = Obj("Opening").AddComponent<opning>();
        opening.time = 1;
        opening.change = true;
        opening.te = Obj("OpeningText").AddComponent<Text>();
        opening.te.color = new Color(1, 1, 1, 0);
        opening.fadeout = FadeOutPanel();
        opening.load = Obj("LoadPanel", false);
        opening.bar = opening.load.AddComponent<Slider>();
    }

    static void MainLevel()
    {
        // Itemlist's MessageText is this object, and MiddleMessageText on it writes whatever it is
        // sent into the Text beside it.
        var message = Obj("meaage");
        message.AddComponent<MiddleMessageText>().messagetext = message.AddComponent<Text>();

        // Report finds the player by the name PLAYER. The body sits at the origin.
        var body = Obj("PLAYER", tag: "Player");
        var player = body.AddComponent<Player>();
        player.ani = body.AddComponent<Animator>();
        // Each sword is a child placed at the body's position, so it moves with the player.
        for (int i = 0; i < 4; i++) player.Sword[i] = Obj("Sword" + i, parent: body);
        player.SPEED = 1;
        player.audi = Sound(body, null);
        player.GuardSE = Clip("guard");
        player.rigid = body.AddComponent<Rigidbody2D>();
        var collider = body.AddComponent<BoxCollider2D>();
        collider.size = new Vector2(0.5f, 0.5f);
        status = body.AddComponent<PlayerStatus>();
        status.PlayerLifeBar = Obj("LifeBar").AddComponent<Slider>();
        status.PlayerMPBar = Obj("MPBar").AddComponent<Slider>();
        status.PlayerSp = body.AddComponent<SpriteRenderer>();
        // Player, PlayerStatus and Itemlist share one AudioSource, so their sounds come out
        // together, in order, in the report.
        status.audi = player.audi;
        status.DamageSE = Clip("damage");
        status.DokuDamageSE = Clip("poison");
        status.DamageText = Popup("DamageText");
        status.KaihukuText = Popup("KaihukuText");
        status.LevelupText = Popup("LevelupText");
        status.Cam = Obj("Camera", parent: body);
        status.Cam.AddComponent<Camera>();
        // Thirteen entries, the same count as the Weapons array below.
        status.SoubiWeaponPower = new[] { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 20 };
        status.DeadPlayer = Obj("DeadPlayer", false);
        // The game-over object starts inactive; its band and text are children, so they are
        // inactive with it.
        var gameOver = Obj("Gameover", false).AddComponent<GameOver>();
        gameOver.fadeobi = Obj("Band", parent: gameOver.gameObject).AddComponent<Image>();
        gameOver.fadetext = Obj("GameoverText", parent: gameOver.gameObject).AddComponent<Text>();
        gameOver.FadePanel = Obj("FadePanel", false);
        gameOver.audi = Sound(gameOver.gameObject, "game over");
        status.Gameover = gameOver.gameObject;
        var items = body.AddComponent<Itemlist>();
        items.Items = new int[11];
        items.Weapons = new int[13];
        items.Magics = new int[5];
        items.audi = player.audi;
        items.GETSE = Clip("get");
        items.MessageText = message;
        items.PlayerCol = collider;

        stick = Obj("Joystick").AddComponent<SensitiveJoystick>();
        // Adding a RectTransform makes it the joystick's transform, still at the origin.
        stick.gameObject.AddComponent<RectTransform>();

        var popup = Obj("SavePopup").AddComponent<Save>();
        savePopup = popup.p = popup.gameObject.AddComponent<Image>();
        popup.t = popup.gameObject.AddComponent<Text>();
        savePopup.enabled = popup.t.enabled = false;

        Enemy(-38, 1);

        var heal = Obj("HealSpot", x: -39, y: -2).AddComponent<kaifuku>();
        heal.kaihukutyoumin = 5;
        heal.kaihukutyoumax = 10;
        heal.gameObject.AddComponent<BoxCollider2D>().isTrigger = true;

        // The door's SceneName is the level it stands in.
        var door = Obj("Door", x: -36, y: -2).AddComponent<DoorSceneChange>();
        door.FADEOUT = FadeOutPanel();
        door.sp = door.gameObject.AddComponent<SpriteRenderer>();
        door.SceneName = "main";
        door.audi = Sound(door.gameObject, "door");
        door.posi = new Vector3(-30, 0, 0);
        door.R = true;
    }

    /// <summary>
    /// Overwrites the static enemy, so only the last enemy laid out is animated by AnimateEnemy.
    /// </summary>
    static void Enemy(float x, float y)
    {
        var body = Obj("Enemy", x: x, y: y, tag: "Enemy");
        enemy = body.AddComponent<Enemy>();
        enemy.EnemyLife = 10;
        enemy.Enemysp = body.AddComponent<SpriteRenderer>();
        enemy.Enemysp.sprite = Walk;
        enemy.audi = Sound(body, null);
        enemy.DamageSE = Clip("enemy damage");
        enemy.AttackSE = Clip("enemy attack");
        enemy.SubAttackSE = Clip("enemy sub attack");
        enemy.Deadenemy = Obj("Deadenemy", false);
        enemy.Exptext = Popup("Exptext");
        enemy.kizetuImage = Obj("kizetu", false);
        enemy.ButuriBougyoryoku = enemy.MagicBougyoryoku = 1;
        enemy.speed = 0.3f;
        enemy.ani = body.AddComponent<Animator>();
        enemy.AttackKyori = 0.4f;
        enemy.EnemyStopTime = enemy.SubAttackEnemyStopTime = 1;
        body.AddComponent<BoxCollider2D>().size = new Vector2(0.5f, 0.5f);

        // A child trigger circle of radius 0.6 centred on the enemy, wider than its 0.4
        // AttackKyori.
        var search = Obj("SearchArea", parent: body).AddComponent<EnemySearchArea>();
        search.thisEnemy = body;
        var area = search.gameObject.AddComponent<CircleCollider2D>();
        area.radius = 0.6f;
        area.isTrigger = true;

        var swing = Obj("Attack", parent: body).AddComponent<EnemyAttack>();
        swing.damage = -2;
        swing.thiscol = swing.gameObject.AddComponent<BoxCollider2D>();
        swing.thiscol.size = new Vector2(0.3f, 0.3f);
        swing.thiscol.isTrigger = true;
        swing.subattackcol = swing.gameObject.AddComponent<CircleCollider2D>();
        swing.subattackcol.enabled = false;
        swing.AttackStoptime = 0.3f;
        swing.AttackAreaspeed = 1;
        swing.EnemySprite = enemy.Enemysp;
        // Named sprites in left, right, up, down order, the order that AnimateEnemy indexes.
        // AttackSprite2 holds four nulls.
        swing.AttackSprite = new[] { "left", "right", "up", "down" }.Select(s => new Sprite { name = "attack " + s }).ToArray();
        swing.AttackSprite2 = new Sprite[4];
        // AnimateEnemy reads the swing through this reference.
        enemy.EAttack1 = swing;
    }

    /// <summary>
    /// x and y are offsets from the parent when there is one: a child at (1, 0) of the enemy at
    /// (-38, 1) lands at (-37, 1). Setting parent afterwards keeps that world position.
    /// </summary>
    static GameObject Obj(string name, bool active = true, GameObject parent = null, float x = 0, float y = 0, string tag = "Untagged")
    {
        var g = new GameObject(name) { tag = tag };
        g.transform.position = new Vector3(x, y, 0) + (parent ? parent.transform.position : Vector3.zero);
        if (parent) g.transform.parent = parent.transform;
        // Deactivation comes last. An inactive object, or a child of one, is invisible to
        // GameObject.Find.
        g.SetActive(active);
        return g;
    }

    /// <summary>
    /// Each call makes a new clip object; only its name shows in the report.
    /// </summary>
    static AudioClip Clip(string name) => new AudioClip { name = name };

    /// <summary>
    /// Every source is registered at count 0, so everything it ever plays is reported. A null clip
    /// name gives a source whose Play is recorded as (no clip).
    /// </summary>
    static AudioSource Sound(GameObject g, string clip)
    {
        var source = g.AddComponent<AudioSource>();
        source.clip = clip == null ? null : Clip(clip);
        sources[source] = 0;
        return source;
    }

    /// <summary>
    /// Each caller gets its own inactive FadeOut panel, whose Image starts as transparent black.
    /// </summary>
    static GameObject FadeOutPanel()
    {
        var g = Obj("FadeOut", false);
        g.AddComponent<FadeOut>().fadepanel = g.AddComponent<Image>();
        g.GetComponent<Image>().color = new Color(0, 0, 0, 0);
        return g;
    }

    /// <summary>A popup prefab: an object with a Text child.</summary>
    static GameObject Popup(string name)
    {
        // The popup starts inactive, so its Text child is inactive with it.
        var g = Obj(name, false);
        Obj("Text", parent: g).AddComponent<Text>();
        return g;
    }
}
