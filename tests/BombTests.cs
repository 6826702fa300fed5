/*
 * Checks bomb planting and defusing by driving the landed scene through the host's text commands,
 * then reading objects, texts, output and private fields. Each fact starts a fresh GameScene and
 * switches some objects off before the landing: a fact that plants the player's bomb turns the
 * enemy's bomb off, and the reverse. Waits advance the engine's clock, so each timing assertion
 * depends on the sum of the waits before it. The defuse counter hooks a static event and unhooks
 * it in a finally block, since the event outlives the scene.
 */
using BombPlanting;
using UnityEngine;
using Xunit;

public class BombTests
{
    static bool HasBomb => SelnoRel.GameController.Instance.gameData.HasBomb;

    /// <summary>
    /// The plant point offers the generic button with the bomb icon, and a click turns it into the
    /// plant button. After 1 s of holding, the fill is a third and the label reads 33 %. By 5.5 s
    /// the bomb stands at the plant point with its timer at 14 s.
    /// </summary>
    [Fact]
    public void FullHoldPlantsABombAtThePointThatCountsDownAndBlasts()
    {
        GameScene game = GameScene.Landed("EnemyBomb", "Enemy1", "Enemy2").Run("call PlantPoint ShowButton true");
        Assert.Equal("bombPlantingIcon", game.Get<UnityEngine.UI.Image>("GenericButton").sprite.name);
        Assert.False(game.Object("PlantButton").activeSelf);
        // A click presses the generic button; the call with true starts the hold on the plant
        // button, and the wait that follows counts as held time.
        game.Run("click GenericButton", "call BombPlanting OnPlantingButtonClick true", "wait 1");
        Assert.True(game.Object("PlantButton").activeSelf);
        Assert.False(game.Object("GenericButton").activeSelf);
        Assert.Equal(1 / 3f, game.Get<UnityEngine.UI.Image>("PlantFill").fillAmount, 2);
        Assert.Equal("33 %", game.Text("PlantProgress"));

        // At 3.5 s of holding, the fade shows but the bomb is not out yet.
        game.Run("wait 2.5");
        Assert.True(game.Object("PlantFade").activeSelf);
        Assert.False(game.Object("PlayerBomb").activeSelf);
        game.Run("wait 2");
        GameObject bomb = game.Object("PlayerBomb");
        Assert.True(bomb.activeSelf);
        Assert.Equal(game.Object("PlantPoint").transform.position, bomb.transform.position);
        Assert.Equal("1234567890", game.Text("PlayerBombDigits"));
        Assert.True(game.Object("PlayerBombLight").activeSelf);
        Assert.False(game.Object("PlantButton").activeSelf);
        // Planting uses up the bomb the player carried.
        Assert.False(HasBomb);
        Assert.Equal("00 : 14", game.Text("TimerText"));

        // The timer read 14 s when the bomb was planted. After 13 s the fast beep is playing, and
        // the checks that follow add up to 13 + 0.5 + 1 = 14.5 s, which is past zero.
        game.Run("wait 13");
        AudioSource beep = game.Get<AudioSource>("PlayerBomb");
        Assert.Equal("FastBeep", beep.clip.name);
        // startedAt must be unchanged half a second later, so the fast beep is not restarted each
        // frame.
        double fastBeepStart = game.Field<double>(beep, "startedAt");
        game.Run("wait 0.5");
        Assert.Equal(fastBeepStart, game.Field<double>(beep, "startedAt"));
        game.Run("wait 1");
        Assert.False(bomb.activeSelf);
        Assert.Contains("blast", game.Output);
        Assert.NotNull(game.Object("BlastEffect(Clone)"));
        Assert.False(game.Object("Timer").activeSelf);
        // The blast effect's clone is gone 1.5 s after the blast.
        game.Run("wait 1.5");
        Assert.Null(game.Object("BlastEffect(Clone)"));
    }

    [Fact]
    public void EarlyReleaseLeavesNoBomb()
    {
        // The hold is released after 2 s, before any bomb is out. The fill drops back to 0, no
        // bomb appears even 5 s later, and the player still has the bomb.
        GameScene game = GameScene.Landed("EnemyBomb", "Enemy1", "Enemy2").Run("call PlantPoint ShowButton true", "click GenericButton",
            "call BombPlanting OnPlantingButtonClick true", "wait 2", "call BombPlanting OnPlantingButtonClick false");
        Assert.Equal(0f, game.Get<UnityEngine.UI.Image>("PlantFill").fillAmount);
        game.Run("wait 5");
        Assert.False(game.Object("PlayerBomb").activeSelf);
        Assert.True(HasBomb);
    }

    [Fact]
    public void HeldDefuseStopsTheEnemyBombAndAnEarlyReleaseDoesNot()
    {
        int defused = 0;
        // Counts raises of the static defused event; the fact expects exactly one, although the
        // hold is started three times.
        RFPSUIController.ButtonClick onDefused = () => defused++;
        RFPSUIController.OnBombDefused += onDefused;
        try
        {
            GameScene game = GameScene.Landed("PlayerBomb", "Enemy1", "Enemy2").Run("call EnemyBomb ShowButton true");
            PlantedBombBehaviour bomb = game.Get<PlantedBombBehaviour>("EnemyBomb");
            Assert.True(game.Object("DefuseButton").activeSelf);
            // A 3 s hold followed by a release leaves the bomb live and the popup hidden.
            game.Run("call HUD OnDefuseButtonClick true", "wait 3", "call HUD OnDefuseButtonClick false", "wait 0.1");
            Assert.False(bomb.isDefuse);
            Assert.False(game.Object("DefusePopup").activeSelf);

            // Released and pressed again within one frame: the progress starts over, on one chain.
            game.Run("call HUD OnDefuseButtonClick true", "wait 1", "call HUD OnDefuseButtonClick false", "call HUD OnDefuseButtonClick true", "wait 5");
            // Five seconds into the restarted hold the text reads 50 %, which puts the full hold
            // at 10 s; the 5.1 s wait below crosses that.
            Assert.Equal("Defusing Bomb 50 %", game.Text("DefuseText"));
            game.Run("wait 5.1");
            Assert.True(bomb.isDefuse);
            Assert.False(bomb.isPlanted);
            Assert.True(game.Get<AudioSource>("EnemyBomb").mute);
            Assert.False(game.Object("EnemyBombLight").activeSelf);
            Assert.False(game.Object("DefuseButton").activeSelf);
            Assert.Equal("Bomb Has Been Defused !", game.Text("DefuseText"));
            Assert.Equal(1, defused);
            // Twenty more seconds show that the defused bomb never blasts, while its object stays
            // active.
            game.Run("wait 20");
            Assert.True(bomb.gameObject.activeSelf);
            Assert.False(game.Object("Timer").activeSelf);
            Assert.DoesNotContain("blast", game.Output);
        }
        finally
        {
            RFPSUIController.OnBombDefused -= onDefused;
        }
    }

    [Fact]
    public void EnemyBombBlastsWhenTheDefuseComesTooLate()
    {
        // The hold starts 25 s after the landing, too late for the enemy bomb's countdown. Six
        // seconds later the bomb has blasted, and with the player moved to arena point (7, 4) the
        // output also shows damage applied.
        GameScene game = GameScene.Landed("PlayerBomb", "Enemy1", "Enemy2").Run("wait 25", "call EnemyBomb ShowButton true", "call HUD OnDefuseButtonClick true");
        game.Object("Player").transform.position = game.InArena(7, 4);
        game.Run("wait 6");
        Assert.False(game.Object("EnemyBomb").activeSelf);
        Assert.Contains("blast", game.Output);
        Assert.Contains("Apply Damage", game.Output);
    }

    [Fact]
    public void WithoutTheBombOrTheKitThePopUpShows()
    {
        // With the kit flag cleared in the saved data, the defuse offer brings a popup instead of
        // the defuse button. Clearing the bomb flag does the same for planting.
        GameScene game = GameScene.Landed("PlayerBomb", "Enemy1", "Enemy2").Run("set GameController gameData._data.hasDefuseKit false", "call EnemyBomb ShowButton true", "wait 0.1");
        Assert.Equal("Don't have Defuse Kit", game.Text("PopUpHeading"));
        Assert.False(game.Object("DefuseButton").activeSelf);
        game.Run("click PopUpNo", "set GameController gameData._data.hasBomb false", "call PlantPoint ShowButton true", "wait 0.1");
        Assert.Equal("Don't have Bomb", game.Text("PopUpHeading"));
        Assert.False(game.Object("GenericButton").activeSelf);
        // Answering No on the missing-bomb popup must print the watch-video line.
        game.Run("click PopUpNo");
        Assert.Contains("Watch video", game.Output);
    }

    [Fact]
    public void UnplantedBombIgnoresDefuseBomb()
    {
        // The player's bomb was never planted, so calling DefuseBomb on it must leave it not
        // defused.
        GameScene game = GameScene.Landed("EnemyBomb", "Enemy1", "Enemy2").Run("call PlayerBomb DefuseBomb");
        PlantedBombBehaviour bomb = game.Get<PlantedBombBehaviour>("PlayerBomb");
        Assert.False(bomb.isDefuse);
    }
}
