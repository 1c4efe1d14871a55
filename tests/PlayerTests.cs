using System.Linq;
using CnControls;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;
using Xunit;
using Prefs = PreviewLabs.PlayerPrefs;

public class PlayerTests : SceneTest
{
    string loaded;

    public PlayerTests() => Host.LevelLoaded = level => loaded = level;

    static New_Load_Game Title()
    {
        var t = Lay.Add<New_Load_Game>("Title");
        t.LoadButton = Lay.Off("LoadButton");
        t.YESNO = Lay.Off("YESNO");
        t.fadeout = Lay.FadeOut().gameObject;
        t.load = Lay.Off("Load");
        t.bar = t.load.AddComponent<Slider>();
        t.fadescript = Lay.Add<FadeIn>("FadeIn", f => f.fadepanel = f.gameObject.AddComponent<Image>());
        t.fadescript.enabled = false;
        t.audi1 = t.gameObject.AddComponent<AudioSource>();
        t.audi2 = t.gameObject.AddComponent<AudioSource>();
        return t;
    }

    static (int, int, int, int, int, int, int, int, int, float, float) Stats() => (PlayerStatus.Level, PlayerStatus.HP, PlayerStatus.MaxHP,
        PlayerStatus.MP, PlayerStatus.MaxMP, PlayerStatus.Exp, PlayerStatus.Power, PlayerStatus.SoubiWeapon, PlayerStatus.SoubiMagic, PlayerStatus.PosiX, PlayerStatus.PosiY);

    [Fact]
    public void JoystickDragWalksThePlayerAndFacesIt()
    {
        var player = Lay.Player(speed: 1);
        var stick = Lay.Joystick();
        Host.Frame();
        Assert.Equal(Lay.Hash("d_idle"), Lay.State(player.ani));
        Lay.Drag(stick, 1, 0);
        Host.Run(1);
        Assert.Equal(1f, player.transform.position.x, 3);
        Assert.True(player.Sword[0].activeSelf);
        Assert.False(player.Sword[1].activeSelf || player.Sword[2].activeSelf || player.Sword[3].activeSelf);
        Assert.Equal(Lay.Hash("r_idle"), Lay.State(player.ani));
        Assert.Equal(1, player.ani.GetFloat("Speed"));
    }

    [Fact]
    public void PoisonTakesTwoHpEveryTwoAndAHalfSecondsForFifteenTicks()
    {
        var player = Lay.Player();
        var status = Lay.Status(player);
        PlayerStatus.HP = PlayerStatus.MaxHP = 100;
        Host.Frame();
        PlayerStatus.Doku = true;
        Host.Run(2.45f);
        Assert.Equal(100, PlayerStatus.HP);
        Host.Run(0.1f);
        Assert.Equal(98, PlayerStatus.HP);
        Assert.Equal(Color.magenta, status.PlayerSp.color);
        Assert.Equal("-2", Lay.Popped("DamageText"));
        Assert.Equal(new[] { "poison" }, Lay.Heard(player.audi));
        Host.Run(40);
        Assert.Equal(70, PlayerStatus.HP);
        Assert.False(PlayerStatus.Doku);
        Assert.Equal(0, PlayerStatus.d);
    }

    [Fact]
    public void SaveWritesTheStatsAndTheLevelSoThatTheyOutliveTheRun()
    {
        Application.loadedLevelName = "forest";
        var status = Lay.Status(Lay.Player());
        PlayerStatus.PosiX = 2;
        PlayerStatus.PosiY = 3;
        PlayerStatus.HP = 4;
        PlayerStatus.Level = 3;
        PlayerStatus.Doku = Player.Slow = Player.Conran = Sword_Shield_Magic.Mahoton = true;
        Host.Frame();
        status.SAVE();
        Assert.Equal((20, 20), (PlayerStatus.HP, PlayerStatus.MP));
        Assert.False(PlayerStatus.Doku || Player.Slow || Player.Conran || Sword_Shield_Magic.Mahoton);

        var folder = Application.persistentDataPath;
        Application.persistentDataPath = folder + "-other";
        Assert.False(Prefs.HasKey("SceneName"));
        Application.persistentDataPath = folder;
        Assert.Equal("forest", Prefs.GetString("SceneName", ""));
        Assert.Equal((3, 20, 2f, 3f), (Prefs.GetInt("LEVEL"), Prefs.GetInt("HP"), Prefs.GetFloat("POSIX", 0), Prefs.GetFloat("POSIY", 0)));

        var title = Title();
        Host.Frame();
        Assert.True(title.LoadButton.activeSelf);
    }
}
