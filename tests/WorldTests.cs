/*
 * Scene-level tests drive game components through a simulated host: each test lays out GameObjects
 * with Lay, advances time with Host.Frame or Host.Run, and asserts on component fields,
 * PlayerPrefs keys, sounds heard and the level that ends up loaded. Tests that check persistence
 * load the same level twice through Load, so the second layout starts with the flags saved during
 * the first visit and shows each object's restored end state. Saved flags take the form FLAG plus
 * level name plus object name, as in FLAGcaveGroup. Lay.Seed pins randomness so that a given
 * Random.Range call yields a chosen value.
 */
using System.Linq;
using CnControls;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Prefs = PreviewLabs.PlayerPrefs;
using R = UnityEngine.Random;

public class WorldTests : SceneTest
{
    /// <summary>Loads the level, which the layout lays out, and runs its first frame.</summary>
    static void Load(string level, System.Action layout)
    {
        // The callback is set before LoadLevel so the layout builds its objects as the level
        // arrives, and the following frame runs their start-up code against that layout. Calling
        // Load again with the same layout replays a visit to the level with whatever flags the
        // first visit saved.
        Host.LevelLoaded = _ => layout();
        Application.LoadLevel(level);
        Host.Frame();
    }

    [Fact]
    public void ClearedGroupSavesItsFlagAndStaysGone()
    {
        enemys group = null;
        // A local function is used because the second Load runs it again and reassigns group to
        // the fresh instance.
        void Layout() => group = Lay.Add<enemys>("Group", g => g.enemy = new[] { Lay.Obj("A"), Lay.Obj("B") });
        Load("cave", Layout);
        Object.Destroy(group.enemy[0]);
        Host.Run(0.05f);
        // With one of its two enemies gone, the group must stay alive.
        Assert.True(group);
        Object.Destroy(group.enemy[1]);
        Host.Run(0.05f);
        // Once both enemies are destroyed, within 0.05 s the group removes itself and saves its
        // flag under the cave level and its own name.
        Assert.True(group == null);
        Assert.True(Prefs.HasKey("FLAGcaveGroup"));
        Load("cave", Layout);
        // On the reload the saved flag makes the new group remove itself during the first frame.
        Assert.True(group == null);
    }

    [Fact]
    public void LeverOpensItsDoorAndPlaysTheCameraEventOnce()
    {
        Lever lever = null;
        Door_Lever door = null;
        lever_iventcamera ivent = null;
        void Layout()
        {
            lever = Lay.Add<Lever>("Lever");
            door = Lay.Add<Door_Lever>("LeverDoor", d => d.script = lever);
            ivent = Lay.Add<lever_iventcamera>("Event", e => { e.script = lever; e.time = 1; e.iventcamera = Lay.Off("EventCamera"); });
        }
        Load("castle", Layout);
        // The extra frame lets the lever, door and event settle before the lever is used.
        Host.Frame();
        Assert.True(door && !lever.on);
        lever.SendMessage("ACTION");
        Host.Frame();
        // A single ACTION removes the door by the next frame, shows the event camera and sets
        // Player.AttackStop so the player cannot attack while the camera event plays.
        Assert.True(door == null && ivent.iventcamera.activeSelf && Player.AttackStop);
        // The event's time is 1, so after one second it ends, removes itself and clears
        // AttackStop.
        Host.Run(1);
        Assert.True(ivent == null && !Player.AttackStop);
        Load("castle", Layout);
        // The reload restores the lever as already on, and neither the door nor the camera event
        // comes back.
        Assert.True(lever.on && door == null && ivent == null);
        Assert.False(ivent.iventcamera.activeSelf || Player.AttackStop);
    }

    [Fact]
    public void HiddenDoorOpensOnlyForTheRightOrderOfSwitches()
    {
        kakusitobira door = null;
        void Layout()
        {
            door = Lay.Add<kakusitobira>("Hidden", d => d.script = new[] { Lay.Add<Swich>("S0"), Lay.Add<Swich>("S1"), Lay.Add<Swich>("S2") });
            door.ani = door.AddComponent<Animation>();
            door.audi = door.AddComponent<AudioSource>();
        }
        // Each press waits 0.25 s so every switch's ACTION is handled before the next one.
        void Press(params int[] order)
        {
            foreach (var i in order)
            {
                door.script[i].SendMessage("ACTION");
                Host.Run(0.25f);
            }
        }
        Load("castle", Layout);
        // Pressing switch 1 twice breaks the order, and the counter t ends at 0.
        Press(2, 0, 1, 1);
        Assert.Equal(0, door.t);
        Press(2, 0, 1, 0, 2);
        // This run alone does not complete the order, so nothing plays and no flag is saved yet.
        Assert.False(door.ani.isPlaying || Prefs.HasKey("FLAGcastleHidden"));
        Press(1);
        // Only this last press completes the right order, and it starts the animation and sound
        // and saves the door's flag together.
        Assert.True(door.ani.isPlaying && door.audi.isPlaying && Prefs.HasKey("FLAGcastleHidden"));
        Load("castle", Layout);
        Assert.True(door == null);
    }

    [Fact]
    public void PedestalsRemoveTheSealOnceBothOrbsAreOn()
    {
        // No level load is involved here: both orbs start inactive, and the seal object is
        // destroyed only when both are active.
        var daiza = Lay.Add<DAIZAFLAG>("Daiza", d => { d.obj1 = Lay.Off("Orb1"); d.obj2 = Lay.Off("Orb2"); d.FLAG = Lay.Obj("Seal"); });
        daiza.obj1.SetActive(true);
        Host.Frame();
        Assert.True(daiza.FLAG);
        daiza.obj2.SetActive(true);
        Host.Frame();
        Assert.True(daiza.FLAG == null);
    }

    [Fact]
    public void FlagObjectsReachTheirEndStateWhenTheBossIsGoneAndAtLoad()
    {
        GameObject boss = null;
        DestoyFlagon_aniPlay_col_false gate = null;
        objon chest = null;
        tikakaidan_bossivent stairs = null;
        // The search argument is passed through to the stairs, so the first visit starts with it
        // false and the reload starts with it true.
        void Layout(bool search)
        {
            boss = Lay.Obj("Boss");
            gate = Lay.Add<DestoyFlagon_aniPlay_col_false>("Gate", g => { g.obj = boss; g.SE = Lay.Clip("gate"); });
            gate.ani = gate.AddComponent<Animator>();
            gate.audi = gate.AddComponent<AudioSource>();
            gate.col = gate.AddComponent<BoxCollider2D>();
            chest = Lay.Add<objon>("Chest", o => { o.obj = boss; o.targetobj = Lay.Off("Treasure"); o.SE = Lay.Clip("chest"); }).At(5, 5);
            chest.audi = chest.AddComponent<AudioSource>();
            stairs = Lay.Add<tikakaidan_bossivent>("Stairs", t => { t.boss = boss; t.aniname = new[] { "close", "open" }; t.search = search; }).At(3, 0);
            stairs.ani = stairs.AddComponent<Animation>();
            stairs.col = stairs.AddComponent<BoxCollider2D>();
            stairs.col.isTrigger = true;
        }
        Load("castle", () => Layout(false));
        Lay.Target(3, 0);
        Host.Frame();
        // While the boss lives, the stairs play their first animation name, close, keep the
        // collider off and turn search on.
        Assert.True(stairs.ani.IsPlaying("close") && !stairs.col.enabled && stairs.search);
        Object.Destroy(boss);
        Host.Run(0.05f);
        // Destroying the boss triggers all three objects within 0.05 s: the gate sets its action
        // bool and drops its collider, and the chest shows its treasure.
        Assert.True(gate.ani.GetBool("action") && !gate.col.enabled && chest.targetobj.activeSelf);
        // Each object plays its own clip exactly once, gate first and chest second.
        Assert.Equal(new[] { "gate", "chest" }, Lay.Heard(gate.audi).Concat(Lay.Heard(chest.audi)));
        Assert.True(stairs.ani.IsPlaying("open") && stairs.col.enabled);
        Assert.True(Prefs.HasKey("FLAGcastleGate") && Prefs.HasKey("FLAGcastleStairs") && PlayerPrefs.HasKey("FLAGcastleChest"));

        Load("castle", () => Layout(true));
        // On the reload the flags put the gate and chest straight into their end state without
        // replaying any sound.
        Assert.True(gate.ani.GetBool("action") && !gate.col.enabled && gate.audi.Played.Count == 0);
        Assert.True(chest.targetobj.activeSelf && chest.audi.Played.Count == 0);
        Assert.True(stairs.ani.IsPlaying("open") && stairs.col.enabled);
        Host.Frame();
        // One frame later all three components are gone, while the new boss object still exists.
        Assert.True(gate == null && chest == null && stairs == null && boss);
    }

    [Fact]
    public void LastBossLoadsTheEndAndTheLegendSwordGivesWeapon12()
    {
        // The last boss and the sword share one timeline: the cumulative times traced below are
        // 1.55, 5.45, 5.55, 6.9 and 7.0 seconds.
        Lay.Add<lastbossdead>("LastBoss");
        var player = Lay.Player();
        var items = Lay.Items(player);
        var sword = Lay.Add<legendsword2>("Sword", s => { s.player = player.gameObject; s.SE1 = Lay.Clip("se1"); s.SE2 = Lay.Clip("se2"); });
        sword.audi = sword.AddComponent<AudioSource>();
        Host.Frame();
        Assert.True(Player.AttackStop);
        Assert.Equal(new[] { "se1" }, Lay.Heard(sword.audi));
        // The second clip has played by 1.55 s.
        Host.Run(1.55f);
        Assert.Equal(new[] { "se1", "se2" }, Lay.Heard(sword.audi));
        Host.Run(3.9f);
        Assert.True(sword && Player.AttackStop);
        // The sword lasts past 5.45 s but is gone by 5.55 s, and that is when AttackStop is
        // cleared and weapon slot 12 is set to 1.
        Host.Run(0.1f);
        Assert.True(sword == null && !Player.AttackStop);
        Assert.Equal(1, items.Weapons[12]);
        Assert.Equal("thing12を手に入れた", items.MessageText.GetComponent<Text>().text);
        Host.Run(1.35f);
        // The end level is not loaded at 6.9 s but is loaded by 7.0 s.
        Assert.Null(loaded);
        Host.Run(0.1f);
        Assert.Equal("end", loaded);
    }

    [Fact]
    public void MessageEventPausesShowsEachLineAndClosesAfterTheLast()
    {
        var sign = Lay.Add<message_Ivent>("Sign", m => { m.tag = "Action"; m.message = new[] { "one", "two" }; m.SE = Lay.Clip("se"); });
        sign.audi = sign.AddComponent<AudioSource>();
        sign.MessageCanvas = Lay.Off("Canvas");
        sign.messagetext = Lay.Add<Text>("Line");
        Host.Frame();
        sign.SendMessage("ACTION");
        Host.Frame();
        // Opening the message pauses time, clears the tag so ACTION cannot reopen it mid-dialogue,
        // shows the canvas and puts up the first line.
        Assert.Equal((0f, "Untagged", true, "one"), (Time.timeScale, sign.tag, sign.MessageCanvas.activeSelf, sign.messagetext.text));
        sign.Click();
        Host.Frame();
        Assert.Equal("two", sign.messagetext.text);
        sign.Click();
        // A click on the last line closes the canvas, restores time scale 1 and gives back the
        // Action tag.
        Assert.Equal((1f, "Action", false), (Time.timeScale, sign.tag, sign.MessageCanvas.activeSelf));
        // Three sounds in total: one when opening and one for each of the two clicks.
        Assert.Equal(3, sign.audi.Played.Count);
        sign.SendMessage("ACTION");
        Host.Frame();
        // Triggering the sign again starts over from the first line.
        Assert.Equal("one", sign.messagetext.text);
    }

    [Fact]
    public void BreakableBreaksOnAnyDamageOrAnEnemy()
    {
        var shards = Lay.Obj("Shards");
        var treasure = Lay.Obj("Treasure");
        DestroyObject Pot() => Lay.Add<DestroyObject>("Pot", p => { p.DestroyEffect1 = shards; p.DestroyEffect2 = treasure; });
        // Each of the three damage messages must break a new pot within one frame.
        foreach (var message in new[] { "DAMAGE", "M_DAMAGE", "DAMAGE_KIZETU" })
        {
            var pot = Pot();
            Lay.Seed(() => R.Range(1, 7) != 3);
            pot.SendMessage(message, 1);
            Host.Frame();
            Assert.True(pot == null);
        }
        Assert.Null(Lay.Clone("Treasure"));
        // A roll of 3 drops a treasure clone, and it appears at once with the damage call, before
        // any frame runs.
        Lay.Seed(() => R.Range(1, 7) == 3);
        Pot().SendMessage("DAMAGE", 1);
        Assert.NotNull(Lay.Clone("Treasure"));
        var last = Pot();
        last.AddComponent<BoxCollider2D>();
        Host.Frame();
        // A pot that touches a collider tagged Enemy breaks on the next frame, without any damage
        // message.
        Lay.Add<BoxCollider2D>("Enemy", e => e.tag = "Enemy");
        Host.Frame();
        Assert.True(last == null);
    }

    [Fact]
    public void GuideLightFollowsThePlayerWithItsItemAndGlowsInASirubeArea()
    {
        var player = Lay.Obj("PLAYER");
        // Without item 10 owned, the light removes itself in its first frame.
        var none = Lay.Add<mitisirube>("Light", l => l.Player = player);
        Host.Frame();
        Assert.True(none == null);
        Prefs.SetInt("ITEMS10", 1);
        var light = Lay.Add<mitisirube>("Light", l => { l.Player = player; l.par = l.AddComponent<ParticleSystem>(); }).At(9, 9);
        light.audi = light.AddComponent<AudioSource>();
        light.AddComponent<CircleCollider2D>().isTrigger = true;
        Lay.Add<BoxCollider2D>("Area", a => { a.tag = "SirubeArea"; a.isTrigger = true; }).At(0, 5);
        Host.Frame();
        // With item 10 owned, the light attaches itself to the player.
        Assert.Equal(player.transform, light.transform.parent);
        // Moving the player onto the area at (0, 5) turns on emission and sound and sets the
        // particle size to 0.3.
        player.transform.position = new Vector3(0, 5, 0);
        Host.Frame();
        Assert.True(light.par.enableEmission && light.audi.isPlaying);
        Assert.Equal(0.3f, light.par.startSize);
        // Leaving the area turns emission and sound back off.
        player.transform.position = Vector3.zero;
        Host.Frame();
        Assert.False(light.par.enableEmission || light.audi.isPlaying);
    }

    [Fact]
    public void InventoryLoadsCountsAddsWithAMessageAndSaves()
    {
        Prefs.SetInt("ITEMS2", 3);
        Prefs.SetInt("GOLDS", 50);
        var player = Lay.Player();
        var items = Lay.Items(player);
        var gold = Lay.Add<Gold>("Gold", g => g.GoldText = g.AddComponent<Text>());
        Host.Frame();
        // Counts come from PlayerPrefs: item 2 is 3, unset item 1 and magic 1 are 0, and the
        // shared gold is 50.
        Assert.Equal((3, 0, 0, 50), (items.Items[2], items.Items[1], items.Magics[1], Itemlist.GOLD));
        Assert.Equal("50G", gold.GoldText.text);
        var message = items.MessageText.GetComponent<Text>();
        items.GetItem(2);
        // GetItem adds one, writes the new count straight to PlayerPrefs and shows the pickup
        // message.
        Assert.Equal((4, 4, "thing2を手に入れた"), (items.Items[2], Prefs.GetInt("ITEMS2"), message.text));
        items.GetGold(7);
        Host.Frame();
        // Gold goes from 50 to 57 and is saved, and the gold label updates on the next frame.
        Assert.Equal((57, "7G手に入れた", "57G"), (Prefs.GetInt("GOLDS"), message.text, gold.GoldText.text));
        Assert.Equal(new[] { "get", "get" }, Lay.Heard(items.audi));
        // Together the two use calls take item 2 from 4 to 2 and save it, and only after UsedItem2
        // is the player's collider off.
        items.UsedItem(2);
        Assert.True(items.PlayerCol.enabled);
        items.UsedItem2(2);
        Assert.Equal((2, 2), (items.Items[2], Prefs.GetInt("ITEMS2")));
        Assert.False(items.PlayerCol.enabled);
    }
    /// <summary>
    /// Builds a door tagged Action whose obj is the key object, which must disappear before the
    /// door opens, and whose fanfare plays on opening.
    /// </summary>
    static FLAGDoor FlagDoor(GameObject key)
    {
        var door = Lay.Add<FLAGDoor>("Door", d => d.gameObject.tag = "Action");
        door.col = door.AddComponent<BoxCollider2D>();
        door.ani = door.AddComponent<Animator>();
        door.audi = door.AddComponent<AudioSource>();
        door.OKSE = Lay.Clip("ok");
        door.NGSE = Lay.Clip("ng");
        door.obj = key;
        door.script = Lay.Add<Fanfare>("Fanfare", f => f.audi = f.AddComponent<AudioSource>());
        door.script.audi.clip = Lay.Clip("fanfare");
        return door;
    }

    [Fact]
    public void FlagDoorIsShutUntilItsObjectIsGoneThenOpensForGood()
    {
        // The level name is set directly so the saved flag gets the castle prefix without loading
        // a level.
        Application.loadedLevelName = "castle";
        var message = Lay.Message();
        var key = new GameObject("Boss");
        var door = FlagDoor(key);
        Host.Frame();
        door.SendMessage("ACTION");
        // While the key object exists, ACTION shows the closed message, plays the refusal sound
        // and clears the tag.
        Assert.Equal(("かたく閉ざされている", "Untagged"), (message.text, door.tag));
        Assert.Equal(new[] { "ng" }, Lay.Heard(door.audi));
        Host.Run(0.25f);
        // The tag comes back after 0.25 s, so the door can be tried again.
        Assert.Equal("Action", door.tag);

        Object.Destroy(key);
        Host.Run(0.1f);
        Assert.Equal(new[] { "ng", "ok" }, Lay.Heard(door.audi));
        // Once the key is gone the door opens by itself: the Open bool is set, the collider is off
        // and the tag stays cleared.
        Assert.Equal((true, false, "Untagged"), (door.ani.GetBool("Open"), door.col.enabled, door.tag));
        Assert.Equal(new[] { "fanfare" }, Lay.Heard(door.script.audi));
        Assert.True(Prefs.HasKey("FLAGcastleDoor"));

        Load("castle", () => door = FlagDoor(Lay.Obj("Boss")));
        // On the reload the saved flag sets Opened instead of Open, so the door starts open
        // without playing the opening again.
        Assert.Equal((true, false, false, "Untagged"), (door.ani.GetBool("Opened"), door.ani.GetBool("Open"), door.col.enabled, door.tag));
    }

    static ItemSetumei Menu(Player player, Itemlist items)
    {
        var menu = Lay.Add<ItemSetumei>("ItemMenu", m => m.Itemnametext = m.AddComponent<Text>());
        menu.kouka = Lay.Add<Text>("Effect");
        menu.audi = menu.AddComponent<AudioSource>();
        menu.kaifukuSE = Lay.Clip("heal");
        menu.WarpSE = Lay.Clip("warp");
        menu.NotSE = Lay.Clip("not");
        // Thirteen names and effects cover item ids 0 to 12, so Click can index any item used
        // below.
        menu.Itemname = Enumerable.Range(0, 13).Select(i => "item" + i).ToArray();
        menu.koukatext = Enumerable.Range(0, 13).Select(i => "effect" + i).ToArray();
        menu.player = player.gameObject;
        menu.itemlist = items.gameObject;
        menu.HPkaihukuText = Lay.Popup("HPText");
        menu.MPkaihukuText = Lay.Popup("MPText");
        menu.fadeout = Lay.FadeOut().gameObject;
        return menu;
    }

    [Fact]
    public void WarpItemGoesToTheSavedPlaceAndLevel()
    {
        Application.loadedLevelName = "forest";
        Prefs.SetInt("ITEMS6", 1);
        var player = Lay.Player();
        var status = Lay.Status(player);
        var items = Lay.Items(player);
        var menu = Menu(player, items);
        PlayerStatus.PosiX = 6;
        PlayerStatus.PosiY = -1;
        Host.Frame();
        // SAVE is called after PosiX 6 and PosiY -1 are set, so that position is the warp target.
        status.SAVE();
        player.transform.position = new Vector3(30, 30, 0);
        Host.Frame();
        Time.timeScale = 0;
        menu.Click(6);
        Assert.Equal(("item6", "effect6"), (menu.Itemnametext.text, menu.kouka.text));
        // Using the warp item spends it, turns off the player's collider, restores time scale 1
        // even though the menu had paused it, and starts the fade.
        menu.UseItem();
        Assert.Equal(0, items.Items[6]);
        Assert.False(items.PlayerCol.enabled);
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(new[] { "warp" }, Lay.Heard(menu.audi));
        Assert.Equal((6f, -1f), (PlayerStatus.PosiX, PlayerStatus.PosiY));
        Assert.True(menu.fadeout.activeSelf);
        // The level reload waits for the fade: it has not happened at 0.95 s but has by 1.05 s.
        Host.Run(0.95f);
        Assert.Null(loaded);
        Host.Run(0.1f);
        Assert.Equal("forest", loaded);
    }

    [Fact]
    public void ItemMenuHealsCuresAndRefusesUnusableItems()
    {
        var player = Lay.Player();
        var status = Lay.Status(player);
        var items = Lay.Items(player);
        var menu = Menu(player, items);
        Prefs.SetInt("ITEMS1", 1);
        PlayerStatus.HP = PlayerStatus.MP = 1;
        Host.Frame();
        Lay.Seed(() => R.Range(15, 21) == 17);
        menu.Click(1);
        menu.UseItem();
        // HP was 1 and the seeded heal is 17, so HP becomes 18, the popup shows 17 and the single
        // item is spent.
        Assert.Equal((18, "17", 0), (PlayerStatus.HP, Lay.Popped("HPText"), items.Items[1]));
        Lay.Seed(() => R.Range(15, 21) == 16);
        menu.Click(4);
        menu.UseItem();
        // MP goes from 1 to 17 with a seeded roll of 16.
        Assert.Equal((17, "16"), (PlayerStatus.MP, Lay.Popped("MPText")));
        menu.Click(5);
        PlayerStatus.MaxMP = 30;
        menu.UseItem();
        // MP rises from 17 to 37 with MaxMP set to 30.
        Assert.Equal(37, PlayerStatus.MP);
        menu.Click(7);
        menu.UseItem();
        // Item 7 raises HP from 18 to 38 and MP from 37 to 67.
        Assert.Equal((38, 67), (PlayerStatus.HP, PlayerStatus.MP));
        PlayerStatus.Doku = true;
        menu.Click(3);
        menu.UseItem();
        Assert.False(PlayerStatus.Doku);
        PlayerStatus.Doku = Player.Slow = Player.Conran = Sword_Shield_Magic.Mahoton = true;
        menu.Click(8);
        menu.UseItem();
        Assert.False(PlayerStatus.Doku || Player.Slow || Player.Conran || Sword_Shield_Magic.Mahoton);
        menu.Click(9);
        menu.UseItem();
        // Item 9 is refused with the not sound and nothing is spent, its count staying 0.
        Assert.Equal("not", Lay.Heard(menu.audi).Last());
        Assert.Equal(0, items.Items[9]);
        Host.Frame();
        // The next frame brings HP and MP back to 20 and 30, the second being the MaxMP set above.
        Assert.Equal((20, 30), (PlayerStatus.HP, PlayerStatus.MP));
    }

    [Fact]
    public void MagicMenuShowsASpellEquipsItAndShowsOwnedSpellPanels()
    {
        var menu = Lay.Add<MagicSetumei>("MagicMenu", m => { m.magicnametext = m.AddComponent<Text>(); m.kougekiryoku = Lay.Add<Text>("Power"); });
        menu.magicname = new[] { "", "Fire", "Ice" };
        menu.setumei = new[] { "", "burns", "freezes" };
        menu.shouhiMP = new[] { 0, 3, 5 };
        menu.damage = new[] { 0, 10, 15 };
        menu.Click(2);
        // Spell 2 shows its description followed by its MP cost of 5 and power of 15.
        Assert.Equal(("Ice", "freezes\n消費MP5/威力15"), (menu.magicnametext.text, menu.kougekiryoku.text));
        menu.Soubi();
        Assert.Equal(2, PlayerStatus.SoubiMagic);

        Prefs.SetInt("MAGICS1", 1);
        var items = Lay.Items(Lay.Player());
        var window = Lay.Add<Magicwindow>("MagicWindow", w => { w.script = items; w.magicpanels = Enumerable.Range(0, 5).Select(i => Lay.Obj("Panel" + i)).ToArray(); });
        Host.Frame();
        // Owning spell 1 turns on panels 0 and 1 and leaves the other three off.
        Assert.Equal(new[] { true, true, false, false, false }, window.magicpanels.Select(p => p.activeSelf));
    }

    [Fact]
    public void PauseStopsTimeAndHidesTheJoystick()
    {
        var stick = Lay.Joystick();
        var pause = Lay.Add<time>("Pause");
        Lay.Add<joystop>("JoyStop", j => j.joystick = stick.gameObject);
        // Stop pauses time, and the joystop component hides the joystick on the next frame; Play
        // reverses both.
        pause.Stop();
        Host.Frame();
        Assert.Equal((0f, false), (Time.timeScale, stick.gameObject.activeSelf));
        pause.Play();
        Host.Frame();
        Assert.Equal((1f, true), (Time.timeScale, stick.gameObject.activeSelf));
    }

    [Fact]
    public void TouchpadFollowsTheTouchThatBeganOnItElseTheMouse()
    {
        var pad = Lay.Obj("Touchpad");
        // The pad is 100 by 100, so touches beginning at x 10 or 20 land on it and one at x 200
        // does not.
        pad.AddComponent<RectTransform>().sizeDelta = new Vector2(100, 100);
        pad.AddComponent<Touchpad>();
        pad.AddComponent<TouchpadInputHelper>();
        Host.Frame();
        float Step(params Touch[] touches)
        {
            Input.SetTouches(touches);
            Host.Frame();
            return CnInputManager.GetAxisRaw("Horizontal");
        }
        Touch T(int id, TouchPhase phase, float x, float dx = 0) => new Touch { fingerId = id, phase = phase, position = new Vector2(x, 0), deltaPosition = new Vector2(dx, 0) };
        Step(T(1, TouchPhase.Began, 200));
        // The touch that began outside the pad is ignored, so its movement gives 0.
        Assert.Equal(0, Step(T(1, TouchPhase.Moved, 200, 0.5f)));
        Step(T(2, TouchPhase.Began, 10));
        Step(T(2, TouchPhase.Stationary, 10), T(3, TouchPhase.Began, 20));
        // Finger 2 began first on the pad and is followed, while finger 3, which began later, is
        // not.
        Assert.Equal(0.5f, Step(T(2, TouchPhase.Moved, 10, 0.5f)));
        // Finger 3 moving by -0.7 does not change the axis, which stays at finger 2's 0.5.
        Assert.Equal(0.5f, Step(T(2, TouchPhase.Stationary, 10), T(3, TouchPhase.Moved, 20, -0.7f)));
        // Cancelling the followed touch resets the axis to 0.
        Assert.Equal(0, Step(T(2, TouchPhase.Canceled, 10)));

        Input.mousePosition = new Vector3(10, 0, 0);
        Input.SetMouseButton(0, true);
        Step();
        Input.SetAxis("Mouse X", 0.03f);
        // With no touches, a held mouse button drives the axis, and a Mouse X of 0.03 reads as
        // 0.3.
        Assert.Equal(0.3f, Step(), 3);
        Input.SetAxis("Mouse X", -0.05f);
        Input.SetMouseButton(0, false);
        // After the button is released, the -0.05 mouse movement is ignored and the axis stays at
        // 0.
        Assert.Equal(0, Step());
        Assert.Equal(0, Step());
    }

    [Fact]
    public void JoystickCurveShapesTheAxesKeepingTheirSign()
    {
        var stick = Lay.Joystick();
        Host.Frame();
        Lay.Drag(stick, -0.5f, 0.3f);
        Assert.Equal(-0.5f, CnInputManager.GetAxisRaw("Horizontal"), 4);
        Assert.Equal(0.3f, CnInputManager.GetAxisRaw("Vertical"), 4);
        // With tangents 0 and 2 at the two keys, the curve is y = x squared on [0, 1].
        stick.SensitivityCurve = new AnimationCurve(new Keyframe(0, 0, 0, 0), new Keyframe(1, 1, 2, 2));
        Lay.Drag(stick, -0.5f, 0.3f);
        // The curve is applied to each axis's size and the sign is put back: 0.5 becomes 0.25, so
        // -0.25, and 0.3 becomes 0.09.
        Assert.Equal(-0.25f, CnInputManager.GetAxisRaw("Horizontal"), 4);
        Assert.Equal(0.09f, CnInputManager.GetAxisRaw("Vertical"), 4);
    }
}
