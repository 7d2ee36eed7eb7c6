/*
 * Unit-tests the rule objects directly, without the menus: PlayerStat caps, floors and
 * persistence, WaveInfo counts and text, and SkillData cost growth. xUnit builds a new instance
 * for each test, so the constructor hands Engine.Reset a fresh random temp path every time, and
 * values saved with PlayerPrefs in one test do not reach the next.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class RuleTests
{
    public RuleTests() => Engine.Reset(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName()));

    [Fact]
    public void PlayerStatCapsHealthAndManaAndFloorsTheCostMultiplier()
    {
        var stat = ScriptableObject.CreateInstance<PlayerStat>();
        stat.Init();
        stat.Health += 5;
        stat.Mana += 5;
        stat.CostMultiplier = 1;
        // Health is capped at 20 and Mana at 5, and a CostMultiplier set below 1.5 reads back as
        // 1.5.
        Assert.Equal((20f, 5f, 1.5f), (stat.Health, stat.Mana, stat.CostMultiplier));
        stat.Health -= 30;
        // There is no lower bound: 20 - 30 gives -10.
        Assert.Equal(-10f, stat.Health);
    }

    [Fact]
    public void PlayerStatLoadsWhatWasSavedAndMissingKeysReadAsZero()
    {
        var stat = ScriptableObject.CreateInstance<PlayerStat>();
        PlayerPrefs.SetFloat("Rate", 2.5f);
        PlayerPrefs.SetFloat("Health", 7);
        stat.LoadData();
        // MaxHealth was never saved, so it loads as 0, while CostMultiplier still reads the 1.5
        // floor.
        Assert.Equal((2.5f, 7f, 0f, 1.5f), (stat.FiringRate, stat.Health, stat.MaxHealth, stat.CostMultiplier));
        stat.MaxHealth = 30;
        stat.FullUp();
        Assert.Equal(30f, stat.Health);
    }

    [Fact]
    public void WaveInfoCountsEachTypeByWaveNumber()
    {
        // Wave index 0 is shown as wave 1.
        Assert.Equal("第 1 波\n敌人类型： 小方块\n生成速度： 1\n剩余总数： 1\n", new WaveInfo(0).ToString());
        var wave = new WaveInfo(8);
        Assert.Equal(new[] { "肉方块", "大方块", "中方块", "小方块", "快方块" }, wave.Enemies.ConvertAll(e => e.Name));
        // Wave index 8 has five enemy types. Marking 4 of its 9 small cubes as spawned leaves 5
        // remaining in the text.
        Assert.Equal(new[] { 1, 1, 2, 9, 4 }, wave.Enemies.ConvertAll(e => e.Total));
        wave.Enemies[3].Spawned = 4;
        Assert.Contains("敌人类型： 小方块\n生成速度： 1\n剩余总数： 5\n", wave.ToString());
    }

    [Fact]
    public void WaveInfoIsFinishedOnlyWhenEveryTypeIs()
    {
        // Wave index 2 has exactly two enemy types, so both flags are needed before the wave
        // counts as finished.
        var wave = new WaveInfo(2);
        wave.Enemies[0].SpawnFinished = true;
        Assert.False(wave.IsSpawnFinished());
        wave.Enemies[1].SpawnFinished = true;
        Assert.True(wave.IsSpawnFinished());
        wave.Reset();
        Assert.False(wave.IsSpawnFinished());
        Assert.Equal(0f, wave.Enemies[0].Spawned);
    }

    [Fact]
    public void SkillCostGrowsByTheMultiplierPerUpgrade()
    {
        var stat = ScriptableObject.CreateInstance<PlayerStat>();
        stat.Init();
        var skill = ScriptableObject.CreateInstance<SkillData>();
        (skill.name, skill.Stat, skill.DefaultCost) = ("Rate", stat, 10);
        PlayerPrefs.SetInt("Rateskill", 3);
        skill.LoadData();
        skill.Init();
        // Three upgrades at the default multiplier of 2 give 10 × 2³ = 80. With the multiplier at
        // 1.5 they give 10 × 1.5³ = 33.75, so Cost is recomputed from the current multiplier on
        // each read.
        Assert.Equal(80f, skill.Cost);
        stat.CostMultiplier = 1.5f;
        Assert.Equal(33.75f, skill.Cost);
    }
}
