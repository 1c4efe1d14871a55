using UnityEngine;
using Xunit;

public class PlayerTests : SceneTest
{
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
    }
}
