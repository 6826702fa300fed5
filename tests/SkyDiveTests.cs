/*
 * Plays the skydive opening from scene start: the lobby countdown, the airplane flight that drops
 * the diver on his own if the player waits, a jump with or without the parachute, and the
 * hand-over to the on-foot soldier after landing. Time passes only through wait commands, so each
 * check falls at a fixed total of simulated seconds. A failed dive's restart must leave a single
 * sound controller playing the looping gameplay track.
 */
using SkyDiver;
using UnityEngine;
using Xunit;
using Diver = SkyDiver.SkyDiver;

public class SkyDiveTests
{
    [Fact]
    public void LobbyCountsDownThenHandsOverToTheFlight()
    {
        GameScene game = new GameScene("wait 10.5");
        // After 10.5 seconds the lobby timer shows 9 seconds left, and the diver is still idle.
        Assert.Equal("00 : 09", game.Text("LobbyTimerText"));
        Assert.True(game.Object("Lobby").activeSelf);
        Assert.Equal(Diver.States.Idle, game.Get<Diver>("SkyDiver").currentState);

        // At 23.5 seconds in total the lobby is gone, the plane has started, and the jump button,
        // route line and plane map icon are showing.
        game.Run("wait 13");
        Assert.False(game.Object("Lobby").activeSelf);
        Assert.False(game.Object("LobbyTimer").activeSelf);
        Assert.True(game.Object("LobbyPlayer1").activeSelf);
        Assert.Equal(Diver.States.Stop, game.Get<Diver>("SkyDiver").currentState);
        Assert.True(game.Field<bool>(game.Get<AirplaneController>("Airplane"), "isStart"));
        Assert.True(game.Object("JumpButton").activeSelf);
        Assert.True(game.Object("RouteLine").activeSelf);
        Assert.Equal("AirPlaneIcon", game.Get<UnityEngine.UI.Image>("MiniMapIcon").sprite.name);
    }

    [Fact]
    public void PlaneFliesToTheTargetAndTheDiverJumpsByHimself()
    {
        GameScene game = new GameScene("wait 24");
        Vector3 before = game.Object("Airplane").transform.position;
        Assert.NotEqual(0f, game.Object("Wing").transform.localEulerAngles.z);

        game.Run("wait 8");
        Assert.False(game.Object("Airplane").activeSelf);
        // At 24 seconds the plane was still beyond z = -40; by 32 seconds it is within 1 unit of
        // its target and switched off. The diver has no parent, so he has left the plane.
        Assert.True(Vector3.Distance(game.Object("Airplane").transform.position, game.Object("PlaneTarget").transform.position) <= 1);
        Assert.True(before.z < -40);
        Assert.Null(game.Object("SkyDiver").transform.parent);
        Assert.True(game.Field<bool>(game.Get<AirplaneController>("Airplane"), "isJumped"));
        Assert.NotEqual(Diver.States.Stop, game.Get<Diver>("SkyDiver").currentState);
    }

    [Fact]
    public void DiveWithTheParachuteLandsAndTurnsTheSoldierOnAtTheLandingSpot()
    {
        GameScene game = new GameScene("wait 25", "click JumpButton", "wait 0.3");
        Assert.Equal(Diver.States.FreeFall, game.Get<Diver>("SkyDiver").currentState);
        Assert.True(game.Object("ParachuteButton").activeSelf);
        Assert.Equal("SkyDiverIcon", game.Get<UnityEngine.UI.Image>("MiniMapIcon").sprite.name);

        game.Run("click ParachuteButton", "wait 1");
        Assert.Equal(Diver.States.Parachute, game.Get<Diver>("SkyDiver").currentState);
        // The parachute has reached full unit scale within one second of the click.
        Assert.Equal(Vector3.one, game.Object("Parachute").transform.localScale);
        Assert.True(game.Object("Joystick").activeSelf);
        Assert.False(game.Object("Player").activeSelf);

        game.Run("wait 45");
        Vector3 landed = game.Object("SkyDiver").transform.position;
        Assert.Equal(Diver.States.Ground, game.Get<Diver>("SkyDiver").currentState);
        Assert.True(game.Object("Player").activeSelf);
        Assert.True(game.Object("Arena").activeSelf);
        // The soldier is placed exactly where the diver touched down.
        Assert.Equal(landed, game.Object("Player").transform.position);
        Assert.False(game.Object("SkyDiverCanvas").activeSelf);
        Assert.False(game.Object("CameraRig").activeSelf);
        Assert.Equal("SoldierIcon", game.Get<UnityEngine.UI.Image>("MiniMapIcon").sprite.name);
        Assert.False(game.Object("GameFailed").activeSelf);
    }

    [Fact]
    public void LandingWithoutAMiniMapStillTurnsTheSoldierOn()
    {
        // Clearing the mini map before the flight must not stop the landing; "landed" in the
        // output shows that the landing step ran.
        GameScene game = new GameScene("set GameController miniMap null", "wait 25", "click JumpButton", "wait 0.5", "click ParachuteButton", "wait 40");
        Assert.Contains("landed", game.Output);
        Assert.True(game.Object("Player").activeSelf);
    }

    [Fact]
    public void DiveWithoutTheParachuteFailsTheMissionAndARestartPlaysTheMusic()
    {
        GameScene game = new GameScene("wait 25", "click JumpButton", "wait 5");
        Assert.Equal(Diver.States.Ground, game.Get<Diver>("SkyDiver").currentState);
        Assert.Equal("You failed to open your parachute.", game.Text("FailedMessage"));
        Assert.False(game.Object("Player").activeSelf);

        GameObject hud = game.Object("HUD");
        game.Run("click FailedRestart", "wait 1");
        // Unity's overloaded == is true for a destroyed object, so this shows the restart
        // destroyed the old HUD.
        Assert.True(hud == null);
        Assert.False(game.Object("GameFailed").activeSelf);
        Assert.Equal(1f, Time.timeScale);
        // Assert.Single returns the only instance found, so exactly one sound controller survives
        // the restart and it is the singleton.
        Assert.Equal(RfpsSoundController.Instance, Assert.Single(Object.FindObjectsOfType<RfpsSoundController>()));
        AudioSource music = game.Field<AudioSource>(RfpsSoundController.Instance, "musicSource");
        Assert.Equal(("GamePlay", true, true), (music.clip.name, music.loop, game.Field<bool>(music, "playing")));
    }

    [Fact]
    public void JoystickTurnsTheDiverUnderTheCanopy()
    {
        GameScene game = new GameScene("wait 25", "click JumpButton", "wait 0.3", "click ParachuteButton", "wait 1");
        float heading = game.Object("SkyDiver").transform.eulerAngles.y;
        game.Run("axis Horizontal 1", "axis Vertical 0.5", "wait 3", "axis Horizontal 0", "axis Vertical 0");
        Animator animator = game.Get<Animator>("SkyDiver");
        Assert.Equal(1f, animator.GetFloat("X"));
        Assert.Equal(0.5f, animator.GetFloat("Y"));
        game.Run("wait 0.02");
        // 0.02 seconds after both axes return to zero, the stored horizontal value is 0.25 rather
        // than 0.
        Assert.Equal(0.25f, game.Field<float>(game.Get<Diver>("SkyDiver"), "horizontalValue"));
        // Adding 360 before the modulo keeps the turn positive across wraparound: a heading of 350
        // and a new yaw of 10 give 20 degrees.
        float turned = (game.Object("SkyDiver").transform.eulerAngles.y - heading + 360) % 360;
        Assert.InRange(turned, 5f, 90f);
    }
}
