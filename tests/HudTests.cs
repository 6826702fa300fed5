/*
 * Checks the HUD: the touch buttons against the kit's input fields, the cover and view buttons,
 * pause, restart and menu, kill counts, timers, alerts, mission failure, pop-ups, the health bar
 * and the minimap. Facts that need the soldier start from a landed scene; the others run a fresh
 * scene for only 0.1 s, before any landing. Several facts depend on static state that outlives a
 * scene: Time.timeScale, the ads manager's instance, the rate-us counter and the pop-up events,
 * the last unhooked in a finally block. Words after a called method's first arguments arrive as
 * one text, as the failure message "Out of time" shows.
 */
using SelnoRel;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class HudTests
{
    [Fact]
    public void TouchControlsSetTheKitsInput()
    {
        // Held buttons are called with true, pressed ones are clicked, and the cover sides set a
        // destination rather than a flag.
        GameScene game = GameScene.Landed().Run("call HUD OnFireButtonClick true", "click ReloadButton", "click ZoomButton",
            "call HUD OnNextWeaponButtonClick true", "call HUD OnPrevWeaponButtonClick true", "call HUD OnGrenadeButtonClick true",
            "call HUD OnProneButtonClick true", "call HUD OnJumpButtonClick true", "click SprintButton", "click GameTypeButton", "click LeftCover");
        InputControl input = game.Get<InputControl>("Player");
        Assert.True(input.fireHold && input.reloadPress && input.zoomHold && input.nextWeaponHold && input.prevWeaponHold);
        Assert.True(input.grenadeHold && input.prone && input.jump && input.sprint && input.gameTypeChanged);
        Assert.Equal(InputControl.Destination.Left, input.destinationMove);
        game.Run("click RightCover");
        Assert.Equal(InputControl.Destination.Right, input.destinationMove);
        // Next cover replaces the right side, and calling fire with false clears the hold.
        game.Run("click NextCoverButton", "call HUD OnFireButtonClick false");
        Assert.Equal(InputControl.Destination.Next, input.destinationMove);
        Assert.False(input.fireHold);
    }

    [Fact]
    public void CoverButtonZoomsWhileCrouchedOnlyInThirdPerson()
    {
        // In first person, the first cover press crouches without zooming.
        GameScene game = GameScene.Landed().Run("call HUD OnCoverButtonClick true");
        InputControl input = game.Get<InputControl>("Player");
        Assert.True(input.IsCrouch());
        Assert.False(input.zoomHold);

        // The view button switches to third person. There a cover press gives crouch and zoom
        // together, and the next press clears both.
        game.Run("call HUD OnCoverButtonClick true", "click ViewButton");
        Assert.Equal(GameType.TPS, RfpsGameController.Instance.gameType);
        game.Run("call HUD OnCoverButtonClick true");
        Assert.True(input.IsCrouch() && input.zoomHold);
        game.Run("call HUD OnCoverButtonClick true");
        Assert.False(input.IsCrouch() || input.zoomHold);
        game.Run("click ViewButton");
        Assert.Equal(GameType.FPS, RfpsGameController.Instance.gameType);
    }

    [Fact]
    public void PauseStopsTimeAndResumeRestartsIt()
    {
        GameScene game = new GameScene("wait 0.1", "click PauseButton");
        float paused = Time.time;
        game.Run("wait 1");
        Assert.True(game.Object("PausePopup").activeSelf);
        // While paused, Time.time stands still across a 1 s wait, and the ads hook logs the pause.
        Assert.Equal(paused, Time.time);
        Assert.Contains("Ads: game paused", game.Output);

        game.Run("click ResumeButton", "wait 1");
        Assert.False(game.Object("PausePopup").activeSelf);
        // After resuming, a 1 s wait moves the clock by 1 s, to within 0.01.
        Assert.InRange(Time.time - paused, 0.99f, 1.01f);
    }

    [Fact]
    public void RestartReloadsTheGameAndMenuLoadsTheMainMenu()
    {
        // Restart must set timeScale back to 1 and close the pause popup.
        GameScene game = new GameScene("wait 0.1", "click PauseButton", "click RestartButton", "wait 0.1");
        Assert.Equal(1f, Time.timeScale);
        Assert.False(game.Object("PausePopup").activeSelf);

        game.Run("click PauseButton", "click MenuButton", "wait 0.1");
        Assert.Equal("MainMenu", Application.loadedLevelName);
        // Loading the main menu leaves no HUD object.
        Assert.Null(game.Object("HUD"));
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void KillCountShowsEachKillAndHidesAtTheLast()
    {
        GameScene game = new GameScene("wait 0.1", "call GameController EnemyKilled");
        Assert.Equal("01", game.Text("KillCountOther"));
        Assert.True(game.Object("KillPanel").activeSelf);
        // The other text left unassigned, as the Inspector may leave it.
        game.Run("set HUD killCountTextother null", "call GameController EnemyKilled");
        // With the other text unset, Run's error check fails the fact if the second kill logs an
        // error. The main text must still read 02 Killed, and the panel hides.
        Assert.Equal("02 Killed", game.Text("KillCount"));
        Assert.False(game.Object("KillPanel").activeSelf);
    }

    [Fact]
    public void TimersShowMinutesAndSeconds()
    {
        // 3700 s is 61 min 40 s but shows as 01 : 40, so minutes past the hour are dropped; the
        // true argument turns the timer on.
        GameScene game = new GameScene("wait 0.1", "call HUD ShowTimerText 3700 true");
        Assert.Equal("01 : 40", game.Text("TimerText"));
        Assert.True(game.Object("Timer").activeSelf);
        // Words after the seconds become a suffix of the timer text.
        game.Run("call HUD ShowTimerText 5 to blast");
        Assert.Equal("00 : 05 to blast", game.Text("TimerText"));
    }

    [Fact]
    public void ThirstAndHungerAlertsHideTheListedControls()
    {
        GameScene game = new GameScene("wait 0.1", "call HUD ThirstAlert true");
        // ThirstAlert with true hides both buttons, and HungerAlert with false shows them again.
        Assert.False(game.Object("SprintButton").activeSelf || game.Object("FireButton").activeSelf);
        game.Run("call HUD HungerAlert false");
        Assert.True(game.Object("SprintButton").activeSelf && game.Object("FireButton").activeSelf);
    }

    [Fact]
    public void MissionFailedShowsMessageAndKillsAndFreezesTime()
    {
        GameScene game = new GameScene("wait 0.1", "call GameController EnemyKilled", "call GameController MissionFailed Out of time", "wait 0.1");
        Assert.True(game.Object("GameFailed").activeSelf);
        Assert.Equal("Out of time", game.Text("FailedMessage"));
        // The failure screen shows the kill count unpadded, as 1, unlike the 01 of the kill
        // counters.
        Assert.Equal("1", game.Text("FailedKillCount"));
        // Failure freezes time and logs the ads hook.
        Assert.Equal(0f, Time.timeScale);
        Assert.Contains("Ads: game failed", game.Output);

        // In a scene without the ads manager, the menu button still loads the main menu.
        AdsManager.Instance = null;
        // rateusCount is static, so the fact compares against its value before the click rather
        // than a fixed number.
        int rateUs = GameFailed.rateusCount;
        game.Run("click FailedMenu", "wait 0.1");
        Assert.Equal("MainMenu", Application.loadedLevelName);
        Assert.Equal(rateUs + 1, GameFailed.rateusCount);
        // The menu button sets timeScale back to 1 before the main menu runs.
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void PopUpButtonsRaiseYesAndNoAndClose()
    {
        int yes = 0, no = 0;
        // Counters on the static pop-up events, which the finally block unhooks.
        PopUpSystem.PopUpEvent onYes = () => yes++, onNo = () => no++;
        PopUpSystem.YesButton += onYes;
        PopUpSystem.NoButton += onNo;
        try
        {
            GameScene game = new GameScene("wait 0.1", "call PopUp ShowPopUp Heading Ok Cancel Read this", "wait 0.1");
            Assert.Equal("Read this", game.Text("PopUpInstruction"));
            Assert.Equal("Cancel", game.Text("PopUpNoLabel"));
            // A pop-up shown without an image keeps its image object off.
            Assert.False(game.Object("PopUpImage").activeSelf);
            game.Run("click PopUpNo");
            Assert.Equal((0, 1), (yes, no));
            Assert.False(game.Object("PopUpPanel").activeSelf);
            // Yes is clicked straight after the pop-up is shown, with no wait.
            game.Run("call PopUp ShowPopUp Heading Ok Cancel Read this", "click PopUpYes");
            Assert.Equal((1, 1), (yes, no));
        }
        finally
        {
            PopUpSystem.YesButton -= onYes;
            PopUpSystem.NoButton -= onNo;
        }
    }

    [Fact]
    public void HealthBarFillsTheShareLeftOrTheShareSpent()
    {
        GameScene game = new GameScene("wait 0.1", "call HealthBar SetImageValue 30 100", "call HealthBar SetTextValue 7.6 100");
        // With the filler running from max to min, 30 of 100 fills 0.3. The text value 7.6 reads
        // 08: two digits, rounded to 8.
        Assert.Equal(0.3f, game.Get<Image>("HealthFill").fillAmount, 4);
        Assert.Equal("08 Health", game.Text("HealthText"));
        game.Run("set HealthBar isMaxToMinFiller false", "call HealthBar SetImageValue 30 100");
        // With isMaxToMinFiller false, the same 30 of 100 fills 1 − 0.3 = 0.7, the share spent.
        Assert.Equal(0.7f, game.Get<Image>("HealthFill").fillAmount, 4);
    }

    [Fact]
    public void MiniMapFollowsThePlayerFromAbove()
    {
        GameScene game = GameScene.Landed();
        // After one 0.1 s wait the minimap stands at the player's x and z, at height 100.
        game.Object("Player").transform.position = new Vector3(5, 0, 7);
        game.Run("wait 0.1");
        Assert.Equal(new Vector3(5, 100, 7), game.Object("MiniMap").transform.position);
    }
}
