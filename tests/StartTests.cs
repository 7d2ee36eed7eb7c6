/*
 * Runs the start menu and the save-and-resume flow. A Play is built without NewGame, so it begins
 * at the menu, and a second Play is built from the first run's Prefs to stand in for a later run.
 * The tests check that the confirm panel toggles, that a fresh game has default values, what
 * survives Back, Resume and Quit, and that each menu button opens and closes its panel.
 */
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void NewGameTogglesTheConfirmPanelThenStartsAFreshGame()
    {
        var play = new Play();
        // Clearing lastPlayed means the assertion below can only see the sound played by this
        // click.
        AudioSource.lastPlayed = null;
        play.Do("click NewGame");
        Assert.Equal("Click", AudioSource.lastPlayed.name);
        // The confirm panel's buttons only appear in the Show output after NewGame is clicked.
        Assert.Contains(" Confirm Cancel ", play.Show());
        play.Do("click Cancel");
        Assert.DoesNotContain("Confirm", play.Show());
        play.Do("click NewGame", "click Confirm", "wait 0.1");
        Assert.Equal(("分数： 0.00", "金币： 0.00", "20.0/20.0  0.0/秒"), (play.Text("ScoreText"), play.Text("GoldText"), play.Text("HealthText")));
        Assert.Equal((0, 0.5f, 2f), (WaveManager.Ins.CurrentWave, Player.Ins.Stats.FiringRate, Player.Ins.Stats.CostMultiplier));
        // A fresh game has no spell in any slot, so clicking Slot1 reports that it has no active
        // button.
        Assert.Equal("no active button Slot1\n", play.Do("click Slot1"));
    }

    [Fact]
    public void BackSavesAndResumeRestoresInTheSameRun()
    {
        var play = Play.NewGame();
        play.Do("key C", "click Speed", "click Back");
        // Back sets the time scale back to 1 after Speed has changed it.
        Assert.Equal(1f, Time.timeScale);
        play.Do("click Resume", "wait 0.1");
        Assert.Equal("金币： 100000.00", play.Text("GoldText"));
    }

    [Fact]
    public void QuitSavesAndALaterRunResumesAllOfIt()
    {
        var play = Play.NewGame();
        play.Do("key C", "key V", "click SkillsButton", "click ApplyFiringRate", "click SkillsButton");
        while (play.Card("火球术") == null) play.Do("key S");
        play.Do("click " + play.Card("火球术"));
        Player.Ins.Stats.Health = 3;
        play.Host.Quit();

        // Only the saved prefs carry over into the new Play.
        var later = new Play(play.Prefs);
        later.Do("click Resume", "wait 0.1", "click SkillsButton");
        // One firing rate purchase at 10 leaves 99990, the rate goes from 0.5 to 1, and the next
        // cost doubles to 20.
        Assert.Equal("金币： 99990.00", later.Text("GoldText"));
        // Health was set to 3 before quitting, yet it reads 20 after resuming.
        Assert.Equal((20, 1f, 20f), (WaveManager.Ins.CurrentWave, Player.Ins.Stats.FiringRate, Player.Ins.Stats.Health));
        Assert.Equal("金币： 20.00", later.Text("FiringRateCost"));
        Assert.Equal("火球术", SpellManager.Ins.Slots[0].TheSpell.Name);
        later.Do("key S");
        // The spell already taken is not offered again in the resumed run.
        Assert.Null(later.Card("火球术"));
    }

    [Theory]
    [InlineData("SkillsButton", "FiringRateCost")]
    [InlineData("StatsButton", "RateText")]
    [InlineData("DisplayButton", "DisplayText")]
    [InlineData("CubesButton", "EnemyInfoText")]
    public void EachMenuButtonTogglesItsPanel(string button, string text)
    {
        var play = Play.NewGame();
        play.Do("click " + button);
        Assert.NotNull(play.Text(text));
        play.Do("click " + button);
        // A second click of the same button closes the panel it opened.
        Assert.Null(play.Text(text));
    }
}
