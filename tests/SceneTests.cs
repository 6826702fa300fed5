/*
 * Checks scene props through command-driven runs: a keyed door that opens and closes while its
 * button icon switches, a kick door that opens once and offers no button afterwards, and a
 * pickup's rotation.
 */
using UnityEngine;
using Xunit;

public class SceneTests
{
    [Fact]
    public void DoorWithTheKeyOpensThenCloses()
    {
        GameScene game = GameScene.Landed("EnemyBomb", "Enemy1", "Enemy2").Run("set GameController gameData._data.hasLockKey true", "call Door ShowButton true");
        Assert.Equal("doorOpenIcon", game.Get<UnityEngine.UI.Image>("GenericButton").sprite.name);
        game.Run("click GenericButton", "wait 0.3");
        Assert.False(game.Object("GenericButton").activeSelf);
        Assert.True(game.Get<Animator>("Player").GetBool("Open"));
        // Just after the click the hinge is still at zero; one more second brings it to 90 degrees
        // about y.
        Assert.Equal(Vector3.zero, game.Object("DoorHinge").transform.localEulerAngles);
        game.Run("wait 1");
        Assert.Equal(new Vector3(0, 90, 0), game.Object("DoorHinge").transform.localEulerAngles);

        game.Run("call Door ShowButton true");
        Assert.Equal("doorCloseIcon", game.Get<UnityEngine.UI.Image>("GenericButton").sprite.name);
        game.Run("click GenericButton", "wait 1.3");
        Assert.Equal(Vector3.zero, game.Object("DoorHinge").transform.localEulerAngles);
    }

    [Fact]
    public void KickDoorOnlyOpens()
    {
        GameScene game = GameScene.Landed("EnemyBomb", "Enemy1", "Enemy2").Run("set GameController gameData._data.hasLockKey true", "call KickDoor ShowButton true", "click GenericButton", "wait 1.5");
        Assert.True(game.Get<Animator>("Player").GetBool("OpenKick"));
        Assert.Equal(new Vector3(0, 90, 0), game.Object("KickDoorHinge").transform.localEulerAngles);
        game.Run("call KickDoor ShowButton true");
        // After the kick the button stays off, so this door never offers to close.
        Assert.False(game.Object("GenericButton").activeSelf);
    }

    [Fact]
    public void RotatingTurnsAtItsSpeedAndAtOnceWhenForced()
    {
        GameScene game = GameScene.Landed("EnemyBomb", "Enemy1", "Enemy2");
        Transform drink = game.Object("DrinkPickup").transform;
        float start = drink.eulerAngles.y;
        game.Run("call DrinkPickup ForcedRotation 2");
        // Yaw is compared modulo 360 because eulerAngles stay within [0, 360). A start of 300
        // expects 120 after the forced half turn, then 210 one second later at 90 degrees per
        // second. The 3 is the decimal precision.
        Assert.Equal((start + 180) % 360, drink.eulerAngles.y, 3);
        game.Run("wait 1");
        Assert.Equal((start + 270) % 360, drink.eulerAngles.y, 3);
    }
}
