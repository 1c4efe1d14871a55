/*
 * Drives the player-side scripts through the test host: the title, the opening and title sound,
 * walking with the on-screen joystick, guarding, the status script's damage, healing, levels and
 * poison, death, saving and doors. Each test lays out its objects with Lay, runs frames or timed
 * spans with Host, and then checks fields, status statics, played clip names, save keys and the
 * last level asked for. Title and Door build the screens that several tests share. Stats packs the
 * status statics into one tuple, so a whole game state compares in a single assert.
 */
using System.Linq;
using CnControls;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;
using Xunit;
using Prefs = PreviewLabs.PlayerPrefs;

public class PlayerTests : SceneTest
{
    /// <summary>
    /// The buttons and loading panel start inactive and the fade-in script disabled. The first test
    /// checks that one frame enables the script and hides LoadButton when no save exists.
    /// </summary>
    static New_Load_Game Title()
    {
        var t = Lay.Add<New_Load_Game>("Title");
        t.LoadButton = Lay.Off("LoadButton");
        t.YESNO = Lay.Off("YESNO");
        t.fadeout = Lay.FadeOut().gameObject;
        t.load = Lay.Off("Load");
        t.bar = t.load.AddComponent<Slider>();
        t.fadescript = Lay.Add<FadeIn>("FadeIn", f => f.fadepanel = f.AddComponent<Image>());
        t.fadescript.enabled = false;
        t.audi1 = t.AddComponent<AudioSource>();
        t.audi2 = t.AddComponent<AudioSource>();
        return t;
    }

    /// <summary>
    /// Order is Level, HP, MaxHP, MP, MaxMP, Exp, Power, SoubiWeapon, SoubiMagic, PosiX, PosiY; a
    /// new game reads as (1, 20, 20, 20, 20, 0, 3, 1, 0, -39, 0).
    /// </summary>
    static (int, int, int, int, int, int, int, int, int, float, float) Stats() => (PlayerStatus.Level, PlayerStatus.HP, PlayerStatus.MaxHP,
        PlayerStatus.MP, PlayerStatus.MaxMP, PlayerStatus.Exp, PlayerStatus.Power, PlayerStatus.SoubiWeapon, PlayerStatus.SoubiMagic, PlayerStatus.PosiX, PlayerStatus.PosiY);

    [Fact]
    public void NewGameFadesWipesTheSaveSetsTheFirstStatsAndLoadsTheOpening()
    {
        // A stray save key that a new game must wipe.
        Prefs.SetInt("ITEMS3", 4);
        var title = Title();
        var fadeIn = title.fadescript.fadepanel;
        Host.Frame();
        Assert.Equal((false, true), (title.LoadButton.activeSelf, title.fadescript.enabled));
        // At one second the fade-in is halfway; by 1.65 seconds its panel is destroyed, which
        // Unity's == reports as null.
        Host.Run(1);
        Assert.Equal(0.5f, fadeIn.color.a, 1);
        Host.Run(0.65f);
        Assert.True(fadeIn == null);

        // With no save, NewGame(false) starts at once: the fade-out shows, ITEMS3 goes, WEAPONS1
        // becomes 1 and the stats take their new-game values.
        title.NewGame(false);
        Assert.Equal((true, false, 1), (title.fadeout.activeSelf, Prefs.HasKey("ITEMS3"), Prefs.GetInt("WEAPONS1")));
        Assert.Equal((1, 20, 20, 20, 20, 0, 3, 1, 0, -39f, 0f), Stats());
        // After one second the fade is opaque and both music sources are at 0.6. The loading panel
        // shows at two seconds, and opening is requested at 2.05 with the bar at 90.
        Host.Run(1);
        Assert.Equal((1f, 0.6f, 0.6f, false), (System.MathF.Round(title.fadeout.GetComponent<Image>().color.a, 1),
            System.MathF.Round(title.audi1.volume, 1), System.MathF.Round(title.audi2.volume, 1), title.load.activeSelf));
        Host.Run(1);
        Assert.Equal((true, null), (title.load.activeSelf, loaded));
        Host.Run(0.05f);
        Assert.Equal((90f, "opening"), (title.bar.value, loaded));
    }

    [Fact]
    public void WithASaveTheLoadButtonShowsAndNewGameOnlyAsks()
    {
        // A SceneName key counts as a save, and its presence is what shows LoadButton.
        Prefs.SetString("SceneName", "cave");
        var title = Title();
        Host.Frame();
        Assert.True(title.LoadButton.activeSelf);
        PlayerStatus.Level = 7;
        // With a save, NewGame(false) only opens the YESNO prompt and leaves the stats and the
        // save alone. NewGame(true) is the confirmed path, and it wipes the save.
        title.NewGame(false);
        Assert.Equal((true, false, 7, true), (title.YESNO.activeSelf, title.fadeout.activeSelf, PlayerStatus.Level, Prefs.HasKey("SceneName")));
        title.NewGame(true);
        Assert.False(Prefs.HasKey("SceneName"));
    }

    [Fact]
    public void LoadGameRestoresTheSavedStatsWithNewGameValuesForMissingKeysAndLoadsTheSavedLevel()
    {
        // Only some keys are saved. MP, MaxMP, Power, SoubiWeapon and POSIY are absent and come
        // back as new-game values (20, 20, 3, 1, 0), while Magic feeds SoubiMagic.
        foreach (var (key, value) in new[] { ("LEVEL", 4), ("HP", 25), ("MaxHP", 29), ("EXP", 50), ("Magic", 3) })
            Prefs.SetInt(key, value);
        Prefs.SetFloat("POSIX", 5.5f);
        Prefs.SetString("SceneName", "cave");
        var title = Title();
        Host.Frame();
        title.LoadGame();
        Assert.True(title.fadeout.activeSelf);
        Assert.Equal((4, 25, 29, 20, 20, 50, 3, 1, 3, 5.5f, 0f), Stats());
        // The saved level is requested between 1.9 and 2.1 seconds after LoadGame.
        Host.Run(1.9f);
        Assert.Null(loaded);
        Host.Run(0.2f);
        Assert.Equal("cave", loaded);
    }

    [Fact]
    public void OpeningFadesItsTextInThenLoadsMain()
    {
        // time and change are set in the Add callback so they are in place before the first frame.
        // With time 1, the text is half faded in at 1.5 seconds, the fade-out shows by 3.05, the
        // loading panel by 5.05, and main is requested by 5.15.
        var o = Lay.Add<opning>("Opening", o => { o.time = 1; o.change = true; });
        o.te = o.AddComponent<Text>();
        o.te.color = new Color(1, 1, 1, 0);
        o.fadeout = Lay.FadeOut().gameObject;
        o.load = Lay.Off("Load");
        o.bar = o.load.AddComponent<Slider>();
        Host.Run(1.5f);
        Assert.Equal(0.5f, o.te.color.a, 1);
        Host.Run(1.55f);
        Assert.Equal((true, false), (o.fadeout.activeSelf, o.load.activeSelf));
        Host.Run(2);
        Assert.True(o.load.activeSelf);
        Host.Run(0.1f);
        Assert.Equal("main", loaded);
    }

    [Fact]
    public void TitleSoundPlaysAtTwoSecondsThenEverySix()
    {
        var t = Lay.Add<titleaudio>("TitleAudio", t => t.SE = Lay.Clip("se"));
        t.audi = t.AddComponent<AudioSource>();
        // 1.95 seconds is just short of the first play at two seconds; the second play comes six
        // seconds later, between 7.95 and 8.05.
        Host.Run(1.95f);
        Assert.Empty(t.audi.Played);
        Host.Run(0.1f);
        Assert.Single(t.audi.Played);
        Host.Run(5.9f);
        Assert.Single(t.audi.Played);
        Host.Run(0.1f);
        Assert.Equal(2, t.audi.Played.Count);
    }

    [Fact]
    public void JoystickDragWalksThePlayerAndFacesIt()
    {
        // At speed 1, a full right push for one second moves the player one unit, raises Sword[0]
        // and leaves the animator in r_idle with Speed 1.
        var player = Lay.Player(speed: 1);
        var stick = Lay.Joystick();
        Host.Frame();
        Assert.Equal(Lay.Hash("d_idle"), Lay.State(player.ani));
        Lay.Drag(stick, 1, 0);
        Host.Run(1);
        Assert.Equal(1f, player.transform.position.x, 3);
        Assert.Equal(new[] { true, false, false, false }, player.Sword.Select(s => s.activeSelf));
        Assert.Equal((Lay.Hash("r_idle"), 1f), (Lay.State(player.ani), player.ani.GetFloat("Speed")));
    }

    [Fact]
    public void WalkRules()
    {
        var player = Lay.Player(speed: 1);
        var stick = Lay.Joystick();
        Host.Frame();
        // A diagonal push gives a y of 0.679 after one second and still faces right.
        Lay.Drag(stick, 1, 1);
        Host.Run(1);
        Assert.Equal(0.679f, player.transform.position.y, 3);
        Assert.True(player.Sword[0].activeSelf);

        // Mostly downward input faces down, so Sword[3] replaces Sword[0].
        Lay.Drag(stick, 0.2f, -1);
        Host.Run(0.5f);
        Assert.Equal((true, false, Lay.Hash("d_idle")), (player.Sword[3].activeSelf, player.Sword[0].activeSelf, Lay.State(player.ani)));

        player.transform.position = Vector3.zero;
        // Conran reverses input: pushing left moves the player one unit right, and the flag clears
        // itself within 20.1 seconds.
        Player.Conran = true;
        Lay.Drag(stick, -1, 0);
        Host.Run(1);
        Assert.Equal(1f, player.transform.position.x, 3);
        Assert.True(player.Sword[1].activeSelf);
        Host.Run(19.1f);
        Assert.False(Player.Conran);

        player.transform.position = Vector3.zero;
        // The stick is still at (-1, 0) and Conran has ended, so the player walks left, but Slow
        // cuts one second's travel from 1 to 0.2; this flag also clears within 20.1 seconds.
        Player.Slow = true;
        Host.Run(1);
        Assert.Equal(-0.2f, player.transform.position.x, 1);
        Host.Run(19.1f);
        Assert.Equal((false, 0f), (Player.Slow, Player.st));

        // Each stop flag alone must freeze the player for half a second, and each is cleared
        // before the next one is tried.
        foreach (var stop in new System.Action<bool>[] { b => Player.AttackStop = b, b => Player.SceneChangeStop = b })
        {
            stop(true);
            var at = player.transform.position;
            Host.Run(0.5f);
            Assert.Equal(at, player.transform.position);
            stop(false);
        }
    }

    [Fact]
    public void GuardStopsWalkingFromTheNextFrameAndPushesBack()
    {
        var player = Lay.Player();
        var stick = Lay.Joystick();
        Host.Frame();
        Lay.Drag(stick, 1, 0);
        // A held Guard button blocks walking from the next frame, whether it comes through Input
        // or CrossPlatformInputManager. Only after both are released does the push resume,
        // covering more than 0.4 of the 0.5 units possible.
        Input.SetButton("Guard", true);
        Host.Frame();
        Assert.Equal(0, player.ani.GetFloat("Speed"));
        var x = player.transform.position.x;
        Host.Run(0.5f);
        Assert.Equal(x, player.transform.position.x);
        Input.SetButton("Guard", false);
        CrossPlatformInputManager.SetButtonDown("Guard");
        Host.Run(0.5f);
        Assert.Equal(x, player.transform.position.x);
        CrossPlatformInputManager.SetButtonUp("Guard");
        Host.Run(0.5f);
        Assert.True(player.transform.position.x > x + 0.4f);

        player.transform.position = Vector3.zero;
        var enemy = new GameObject("Enemy");
        enemy.transform.position = new Vector3(-0.6f, 0, 0);
        // An enemy 0.6 to the left makes Guard play the guard clip and push the player 0.15 to the
        // right, away from it.
        player.SendMessage("Guard", enemy);
        Assert.Equal(new[] { "guard" }, Lay.Heard(player.audi));
        Assert.Equal(0.15f, player.transform.position.x, 3);

        player.transform.position = Vector3.zero;
        enemy.transform.position = new Vector3(0, 3, 0);
        // With the enemy straight above, Handou sets a velocity of (0, -1), away from it; 0.1
        // seconds later the velocity is zero and the player sits at y -0.05.
        player.SendMessage("Handou", enemy);
        Assert.Equal(new Vector2(0, -1), player.rigid.velocity);
        Host.Run(0.1f);
        Assert.Equal((Vector2.zero, -0.05f), (player.rigid.velocity, System.MathF.Round(player.transform.position.y, 2)));
    }

    [Fact]
    public void StatusPlacesThePlayerTakesDamageAndFollowsIt()
    {
        // The status script places the player at PosiX and PosiY on its first frame.
        PlayerStatus.PosiX = 3;
        PlayerStatus.PosiY = 4;
        var player = Lay.Player();
        var status = Lay.Status(player);
        Host.Frame();
        Assert.Equal(new Vector3(3, 4, 0), player.transform.position);
        // DAMAGE takes a negative amount: -5 leaves HP 15, tints the sprite red and pops -5 with
        // the damage clip. By 0.1 seconds the tint is back to white and the life bar reads 15.
        player.SendMessage("DAMAGE", -5);
        Assert.Equal((15, Color.red, "-5"), (PlayerStatus.HP, status.PlayerSp.color, Lay.Popped("DamageText")));
        Assert.Equal(new[] { "damage" }, Lay.Heard(player.audi));
        Host.Run(0.1f);
        Assert.Equal((new Color(1, 1, 1), 15f, 20f), (status.PlayerSp.color, status.PlayerLifeBar.value, status.PlayerMPBar.maxValue));

        player.SendMessage("KAIFUKU", 3);
        Assert.Equal((18, "3"), (PlayerStatus.HP, Lay.Popped("KaihukuText")));
        // Healing 30 from 18 and MP raised to 50 are both capped to the maximum of 20 on the next
        // frame.
        player.SendMessage("KAIFUKU", 30);
        PlayerStatus.MP = 50;
        Host.Frame();
        Assert.Equal((20, 20), (PlayerStatus.HP, PlayerStatus.MP));

        // kougekiryoku is expected as Power plus SoubiWeaponPower[SoubiWeapon], 3 + 4 = 7. PosiX
        // and PosiY follow the player each frame until Scenechange is set, which holds them at 7.
        PlayerStatus.Power = 3;
        PlayerStatus.SoubiWeapon = 2;
        player.transform.position = new Vector3(7, 8, 0);
        Host.Frame();
        Assert.Equal((7, 7f, 8f), (PlayerStatus.kougekiryoku, PlayerStatus.PosiX, PlayerStatus.PosiY));
        PlayerStatus.Scenechange = true;
        player.transform.position = Vector3.zero;
        Host.Frame();
        Assert.Equal(7f, PlayerStatus.PosiX);
    }

    [Fact]
    public void PoisonTakesTwoHpEveryTwoAndAHalfSecondsForFifteenTicks()
    {
        var player = Lay.Player();
        var status = Lay.Status(player);
        // HP 100 leaves room for the whole run, since fifteen ticks of 2 take it to 70.
        PlayerStatus.HP = PlayerStatus.MaxHP = 100;
        Host.Frame();
        PlayerStatus.Doku = true;
        // The first tick lands between 2.45 and 2.55 seconds, tinting the sprite magenta, popping
        // -2 and playing the poison clip. Fifteen ticks span 37.5 seconds, well inside the next
        // 40, after which Doku is off.
        Host.Run(2.45f);
        Assert.Equal(100, PlayerStatus.HP);
        Host.Run(0.1f);
        Assert.Equal((98, Color.magenta, "-2"), (PlayerStatus.HP, status.PlayerSp.color, Lay.Popped("DamageText")));
        Assert.Equal(new[] { "poison" }, Lay.Heard(player.audi));
        Host.Run(40);
        Assert.Equal((70, false, 0), (PlayerStatus.HP, PlayerStatus.Doku, PlayerStatus.d));
    }

    [Fact]
    public void ExpGivesOneLevelAFrame()
    {
        var player = Lay.Player();
        Lay.Status(player);
        // Exp 4 is not enough for level 2. Exp 44 is enough for more than one level, yet each
        // frame grants only one, so level 3 arrives on a later frame.
        PlayerStatus.Exp = 4;
        Host.Frame();
        Assert.Equal(1, PlayerStatus.Level);
        PlayerStatus.Exp = 44;
        Host.Frame();
        Assert.Equal((2, 23, 23, 3), (PlayerStatus.Level, PlayerStatus.MaxHP, PlayerStatus.MaxMP, PlayerStatus.Power));
        Assert.NotNull(Lay.Clone("LevelupText"));
        Host.Run(0.05f);
        Assert.Equal(3, PlayerStatus.Level);
    }

    [Fact]
    public void HealSpotHealsAPlayerStandingInItOnce()
    {
        var player = Lay.Player();
        Lay.Status(player);
        PlayerStatus.HP = 5;
        // A heal of 3 to 4 on HP 5 gives 8 or 9. At x 5 the spot is clear of the player's 0.5
        // collider, so no healing happens until the spot moves onto the player.
        var spot = Lay.Add<kaifuku>("Heal", k => { k.kaihukutyoumin = 3; k.kaihukutyoumax = 4; }).At(5, 0);
        spot.AddComponent<BoxCollider2D>().isTrigger = true;
        Host.Run(0.5f);
        Assert.Equal(5, PlayerStatus.HP);
        spot.At(0, 0);
        Host.Run(1);
        Assert.InRange(PlayerStatus.HP, 8, 9);
        Assert.NotNull(Lay.Clone("KaihukuText"));
    }

    [Fact]
    public void DeathRemovesThePlayerAndShowsGameOver()
    {
        var player = Lay.Player();
        var status = Lay.Status(player);
        var over = status.Gameover.AddComponent<GameOver>();
        over.fadeobi = over.AddComponent<Image>();
        over.fadeobi.color = new Color(0, 0, 0, 0);
        over.fadetext = over.AddComponent<Text>();
        over.FadePanel = Lay.Off("FadePanel");
        over.audi = over.AddComponent<AudioSource>();
        over.audi.clip = Lay.Clip("over");
        Host.Frame();
        // -25 against HP 20 kills the player. On the next frame the player is destroyed, the
        // camera is left unparented, a DeadPlayer copy appears and Gameover shows.
        player.SendMessage("DAMAGE", -25);
        Host.Frame();
        Assert.True(player == null && status.Cam.transform.parent == null && Lay.Clone("DeadPlayer") && status.Gameover.activeSelf);
        // The game-over clip plays between 1.9 and 2.5 seconds, when the band is half faded in;
        // the fade panel follows by 5.1 seconds.
        Host.Run(1.9f);
        Assert.Empty(over.audi.Played);
        Host.Run(0.6f);
        Assert.Equal(new[] { "over" }, Lay.Heard(over.audi));
        Assert.Equal((0.5f, false), (System.MathF.Round(over.fadeobi.color.a, 1), over.FadePanel.activeSelf));
        Host.Run(2.6f);
        Assert.True(over.FadePanel.activeSelf);
    }

    [Fact]
    public void SaveWritesTheStatsAndTheLevelSoThatTheyOutliveTheRun()
    {
        // SAVE stores the current level name, which it takes from loadedLevelName.
        Application.loadedLevelName = "forest";
        var status = Lay.Status(Lay.Player());
        (PlayerStatus.PosiX, PlayerStatus.PosiY, PlayerStatus.HP, PlayerStatus.Level) = (2, 3, 4, 3);
        PlayerStatus.Doku = Player.Slow = Player.Conran = Sword_Shield_Magic.Mahoton = true;
        Host.Frame();
        // Saving also refills HP and MP and clears Doku, Slow, Conran and Mahoton.
        status.SAVE();
        Assert.Equal((20, 20), (PlayerStatus.HP, PlayerStatus.MP));
        Assert.False(PlayerStatus.Doku || Player.Slow || Player.Conran || Sword_Shield_Magic.Mahoton);

        var folder = Application.persistentDataPath;
        // Another folder shows no save, so the save follows persistentDataPath.
        Application.persistentDataPath = folder + "-other";
        Assert.False(Prefs.HasKey("SceneName"));
        Application.persistentDataPath = folder;
        // HP reads 20 because the refill comes before the write; LEVEL, POSIX and POSIY keep the
        // values set above.
        Assert.Equal(("forest", 3, 20, 2f, 3f), (Prefs.GetString("SceneName", ""), Prefs.GetInt("LEVEL"), Prefs.GetInt("HP"), Prefs.GetFloat("POSIX", 0), Prefs.GetFloat("POSIY", 0)));

        // A new title screen then finds the save and shows LoadButton.
        var title = Title();
        Host.Frame();
        Assert.True(title.LoadButton.activeSelf);
    }

    [Fact]
    public void SavePopupSlowsTimeWhileItShows()
    {
        // Enabling the image is what triggers the popup. On the next frame time slows to 0.1 and
        // the text shows; both hide, with time back at 1, between 0.8 and 0.9 of host time.
        var popup = Lay.Add<Save>("Save", s => s.p = s.AddComponent<Image>());
        popup.t = popup.AddComponent<Text>();
        popup.p.enabled = popup.t.enabled = false;
        Host.Frame();
        popup.p.enabled = true;
        Host.Frame();
        Assert.Equal((0.1f, true), (Time.timeScale, popup.t.enabled));
        Host.Run(0.8f);
        Assert.True(popup.p.enabled);
        Host.Run(0.1f);
        Assert.Equal((false, false, 1f), (popup.p.enabled, popup.t.enabled, Time.timeScale));
    }

    /// <summary>
    /// Shared door setup: fade-out, sprite, door clip, target level cave and arrival point (4, 5).
    /// set picks the facing flag before these fields are filled.
    /// </summary>
    DoorSceneChange Door(System.Action<DoorSceneChange> set)
    {
        var door = Lay.Add("Door", set);
        door.FADEOUT = Lay.FadeOut().gameObject;
        door.sp = door.AddComponent<SpriteRenderer>();
        door.audi = door.AddComponent<AudioSource>();
        door.audi.clip = Lay.Clip("door");
        door.SceneName = "cave";
        door.posi = new Vector3(4, 5, 0);
        return door;
    }

    [Fact]
    public void DoorTakesThePlayerToTheNextLevelFacingItsWay()
    {
        Player player = null;
        SensitiveJoystick stick = null;
        // Each level load builds a fresh player, status and stick and rebinds player to the new
        // one, as a real level would on arrival.
        Host.LevelLoaded = level =>
        {
            loaded = level;
            player = Lay.Player();
            Lay.Status(player);
            stick = Lay.Joystick();
        };
        // Loading forest runs that hook first, so the door acts on a laid-out level.
        Application.LoadLevel("forest");
        var door = Door(d => d.L = true);
        Host.Frame();
        // ACTION with L stores Rote L, shows the fade-out, plays the door clip and sets both stop
        // flags, writing the arrival point into PosiX and PosiY at once.
        door.SendMessage("ACTION");
        Assert.Equal(("L", true, true, true), (Player.Rote, door.FADEOUT.activeSelf, Player.SceneChangeStop, PlayerStatus.Scenechange));
        Assert.Equal(new[] { "door" }, Lay.Heard(door.audi));
        // The drag during the fade must not move the player; cave is requested between 0.5 and
        // 1.05 seconds.
        Lay.Drag(stick, 1, 0);
        Host.Run(0.5f);
        Assert.True(door.sp == null);
        Assert.Equal((Vector3.zero, 4f, 5f), (player.transform.position, PlayerStatus.PosiX, PlayerStatus.PosiY));
        Host.Run(0.55f);
        Assert.Equal("cave", loaded);
        // One frame after arrival, the new player stands at (4, 5) facing left, the flags are
        // cleared and walking works again.
        Host.Frame();
        Assert.Equal((new Vector3(4, 5, 0), Lay.Hash("l_idle"), false, false), (player.transform.position, Lay.State(player.ani), Player.SceneChangeStop, PlayerStatus.Scenechange));
        Lay.Drag(stick, 1, 0);
        Host.Run(1);
        Assert.Equal(5f, player.transform.position.x, 2);
    }

    [Fact]
    public void DoorWithNoWayLeavesRoteUnset()
    {
        // A door with no facing flag clears a stale Rote instead of keeping U, and it still loads
        // cave within 1.1 seconds.
        Player.Rote = "U";
        var door = Door(d => { });
        Host.Frame();
        door.SendMessage("ACTION");
        Assert.Null(Player.Rote);
        Host.Run(1.1f);
        Assert.Equal("cave", loaded);
    }
}
