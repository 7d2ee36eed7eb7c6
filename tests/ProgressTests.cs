/*
 * Drives whole games through Play with scripted key presses, clicks and waits, then checks the
 * resulting panel texts and singleton state. Each test builds its own game with Play.NewGame.
 * Several tests press key C first, which CheatKeysAddGoldAndWriteAScreenshot shows leaves 100000
 * gold. This covers skill purchases, the cost multiplier floor, the reward cards, wave milestones
 * and the enemy info browser.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class ProgressTests
{
    [Fact]
    public void ASkillCardSpendsGoldRaisesItsStatAndGrowsItsCost()
    {
        var play = Play.NewGame();
        // Key C gives 100000 gold, and the two firing rate purchases cost 10 then 20, which leaves
        // 99970. Each purchase adds 0.5 to the 0.5 starting rate, so the rate reads 1.50, and the
        // next purchase now costs 40.
        play.Do("key C", "click SkillsButton", "click StatsButton", "click ApplyFiringRate", "click ApplyFiringRate");
        Assert.Equal(("金币： 99970.00", "金币： 40.00", "发射速度： 1.50"),
            (play.Text("GoldText"), play.Text("FiringRateCost"), play.Text("RateText")));
    }

    [Fact]
    public void ShortOfGoldASkillCardChangesNothing()
    {
        var play = Play.NewGame();
        play.Do("click SkillsButton", "click ApplyFiringRate");
        // A new game has 0 gold, so the purchase is refused: the cost stays 10 and the rate stays
        // 0.5.
        Assert.Equal(("金币： 0.00", "金币： 10.00", 0.5f), (play.Text("GoldText"), play.Text("FiringRateCost"), Player.Ins.Stats.FiringRate));
    }

    [Fact]
    public void TheCostMultiplierCardStopsAtItsFloor()
    {
        var play = Play.NewGame();
        play.Do("key C", "click SkillsButton", "click StatsButton");
        // Six clicks are more than enough to reach the 150% floor that PlayerStat keeps.
        // DamageMultiplierCost still shows its starting 10 because no damage card was bought.
        for (int i = 0; i < 6; i++) play.Do("click ApplyCostMultiplier");
        Assert.Equal(("花费增长系数： 150.00%", "金币： 10.00"), (play.Text("CostMultText"), play.Text("DamageMultiplierCost")));
    }

    [Fact]
    public void RewardsAreOfferedUntilAllAreTakenAndNeverTwice()
    {
        var play = Play.NewGame();
        while (play.Card("金币") == null) play.Do("key S");
        play.Do("click " + play.Card("金币"));
        // Taking a reward closes the panel, so Reward1Text reads null until key S opens it again.
        Assert.Equal(("金币： 500.00", null), (play.Text("GoldText"), play.Text("Reward1Text")));
        var taken = new List<string> { "增加500.00金币" };
        // Each pass asserts that the offer shrinks by one per taken reward (4 - taken.Count) and
        // never repeats one already taken. The loop ends once no rewards are left to offer.
        for (play.Do("key S"); play.Text("Reward1Text") != null; play.Do("key S"))
        {
            var offered = new[] { "Reward1Text", "Reward2Text", "Reward3Text" }.Select(play.Text).ToArray();
            Assert.Equal(4 - taken.Count, offered.Count(d => d != null));
            Assert.Empty(offered.Intersect(taken));
            // With only two cards left, clicking the empty third slot must not close the panel.
            if (offered[2] == null)
            {
                play.Do("click Reward3");
                Assert.NotNull(play.Text("Reward1Text"));
            }
            play.Do("click Reward1");
            taken.Add(offered[0]);
        }
        // Four rewards exist in all, and MaxHealth ends at 30, 10 above the 20 a new game starts
        // with.
        Assert.Equal((4, 30f), (taken.Count, Player.Ins.Stats.MaxHealth));
        Assert.Equal(2, SpellManager.Ins.UnlockedSpells.Count);
    }

    [Fact]
    public void EveryFifthFinishedWaveOffersRewards()
    {
        var play = Play.NewGame();
        WaveManager.Ins.FinishedWave = 4;
        // Finishing wave 5 (4 + 1) is a multiple of five, so all three reward slots fill.
        play.Do("click StartWave", "wait 1.1");
        Assert.Equal(5, WaveManager.Ins.FinishedWave);
        Assert.NotNull(play.Text("Reward3Text"));
    }

    [Fact]
    public void TheNextButtonStepsThroughTheEnemyTypesAndWrapsRound()
    {
        var play = Play.NewGame();
        play.Do("click CubesButton");
        // Five enemy types exist, so the sixth Next click wraps back to the first.
        var shown = Enumerable.Range(0, 6).Select(_ => play.Do("click Next") + play.Text("EnemyInfoText")).ToList();
        Assert.Equal(new[] { "大方块", "中方块", "小方块", "快方块", "肉方块", "大方块" }, shown.Select(s => s.Split(':')[0]));
        // The third entry equals the panel line alone, so the Next click returned no text.
        Assert.Equal("小方块:  | 生命： 8 | 伤害： 1 | 移速： 2 | 攻速： 1 | 金币： 1 | 分数： 1", shown[2]);
    }

    [Fact]
    public void CheatKeysAddGoldAndWriteAScreenshot()
    {
        var play = Play.NewGame();
        var file = Path.Combine(Application.dataPath, "screenshot.png");
        // Deleting the file first means the Exists check can only pass if key P wrote it.
        File.Delete(file);
        play.Do("key C", "key P");
        Assert.Equal("金币： 100000.00", play.Text("GoldText"));
        Assert.True(File.Exists(file));
    }
}
