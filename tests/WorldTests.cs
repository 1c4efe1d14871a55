using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Prefs = PreviewLabs.PlayerPrefs;

public class WorldTests : SceneTest
{
    static FLAGDoor FlagDoor(GameObject key)
    {
        var door = Lay.Add<FLAGDoor>("Door", d => d.gameObject.tag = "Action");
        door.col = door.gameObject.AddComponent<BoxCollider2D>();
        door.ani = door.gameObject.AddComponent<Animator>();
        door.audi = door.gameObject.AddComponent<AudioSource>();
        door.OKSE = Lay.Clip("ok");
        door.NGSE = Lay.Clip("ng");
        door.obj = key;
        door.script = Lay.Add<Fanfare>("Fanfare", f => f.audi = f.gameObject.AddComponent<AudioSource>());
        door.script.audi.clip = Lay.Clip("fanfare");
        return door;
    }

    [Fact]
    public void FlagDoorIsShutUntilItsObjectIsGoneThenOpensForGood()
    {
        Application.loadedLevelName = "castle";
        var message = Lay.Message();
        var key = new GameObject("Boss");
        var door = FlagDoor(key);
        Host.Frame();
        door.SendMessage("ACTION");
        Assert.Equal("かたく閉ざされている", message.text);
        Assert.Equal(new[] { "ng" }, Lay.Heard(door.audi));
        Assert.Equal("Untagged", door.tag);
        Host.Run(0.25f);
        Assert.Equal("Action", door.tag);

        Object.Destroy(key);
        Host.Run(0.1f);
        Assert.Equal(new[] { "ng", "ok" }, Lay.Heard(door.audi));
        Assert.True(door.ani.GetBool("Open"));
        Assert.False(door.col.enabled);
        Assert.Equal("Untagged", door.tag);
        Assert.Equal(new[] { "fanfare" }, Lay.Heard(door.script.audi));
        Assert.True(Prefs.HasKey("FLAGcastleDoor"));

        FLAGDoor again = null;
        Host.LevelLoaded = level => again = FlagDoor(new GameObject("Boss"));
        Application.LoadLevel("castle");
        Host.Frame();
        Assert.True(again.ani.GetBool("Opened"));
        Assert.False(again.ani.GetBool("Open") || again.col.enabled);
        Assert.Equal("Untagged", again.tag);
    }

    static ItemSetumei Menu(Player player, Itemlist items)
    {
        var menu = Lay.Add<ItemSetumei>("ItemMenu", m => m.Itemnametext = m.gameObject.AddComponent<Text>());
        menu.kouka = Lay.Add<Text>("Effect");
        menu.audi = menu.gameObject.AddComponent<AudioSource>();
        menu.kaifukuSE = Lay.Clip("heal");
        menu.WarpSE = Lay.Clip("warp");
        menu.NotSE = Lay.Clip("not");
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
        var player = Lay.Player();
        var status = Lay.Status(player);
        var items = Lay.Items(player);
        var menu = Menu(player, items);
        PlayerStatus.PosiX = 6;
        PlayerStatus.PosiY = -1;
        Host.Frame();
        status.SAVE();
        player.transform.position = new Vector3(30, 30, 0);
        Host.Frame();
        Time.timeScale = 0;
        menu.Click(6);
        Assert.Equal(("item6", "effect6"), (menu.Itemnametext.text, menu.kouka.text));
        menu.UseItem();
        Assert.Equal(99999998, items.Items[6]);
        Assert.False(items.PlayerCol.enabled);
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(new[] { "warp" }, Lay.Heard(menu.audi));
        Assert.Equal((6f, -1f), (PlayerStatus.PosiX, PlayerStatus.PosiY));
        Assert.True(menu.fadeout.activeSelf);
        Host.Run(0.95f);
        Assert.Null(loaded);
        Host.Run(0.1f);
        Assert.Equal("forest", loaded);
    }
}
