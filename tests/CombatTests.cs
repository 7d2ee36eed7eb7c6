/*
 * Drives whole games through Play, which feeds click, key and wait commands to the host, then
 * checks the outcome in two places: the text the host shows, and the engine's objects and the
 * game's static singletons. Each test begins with Play.NewGame, so it starts from a fresh game on
 * its own prefs file. Tests run one at a time because of Play's assembly setting, since the engine
 * and game state they read is static. The Enemies helper is shared by most tests.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using Xunit;

public class CombatTests
{
    /// <summary>
    /// Pooled enemies are inactive, so this counts only enemies in play at that moment.
    /// </summary>
    public static GameObject[] Enemies() => Engine.Objects.Where(o => o.activeInHierarchy && o.CompareTag("Enemy")).ToArray();

    [Fact]
    public void StartWaveSpawnsAtTheEdgeOneASecondAndNoSecondWaveWhileSpawning()
    {
        var play = Play.NewGame();
        // Starting from 2, one StartWave makes it wave 3. The second click comes while wave 3 is
        // still spawning, so the counter stays at 3.
        WaveManager.Ins.CurrentWave = 2;
        play.Do("click StartWave", "click StartWave");
        Assert.StartsWith("第 3 波 | 敌人类型： 小方块 | 生成速度： 1 | 剩余总数： 2 | 敌人类型： 快方块", play.Text("WaveText"));
        Assert.Equal(3, WaveManager.Ins.CurrentWave);
        var p = Enemies().Single().transform.position;
        // The first spawn lies at least 15 units out along x or z, on the arena's edge rather than
        // near the centre.
        Assert.True(Mathf.Abs(p.x) >= 15 || Mathf.Abs(p.z) >= 15);
        play.Do("wait 1.1");
        Assert.Equal(2, Enemies().Length);
        // Key V moves the wave counter by 20 here, from 3 to 23.
        play.Do("key V");
        Assert.Equal(23, WaveManager.Ins.CurrentWave);
    }

    [Fact]
    public void ThePlayerShootsTheNearestEnemyDownForGoldAndScore()
    {
        var play = Play.NewGame();
        play.Do("click StartWave", "wait 2.1");
        var enemy = Enemies().Single();
        var bullet = Engine.Objects.Single(o => o.name == "Bullet(Clone)" && o.activeSelf);
        var aim = (enemy.transform.position - bullet.transform.position).normalized;
        Assert.True(Vector3.Distance(aim, bullet.GetComponent<Rigidbody>().velocity.normalized) < 0.1f);
        play.Do("wait 1.2");
        // Full health is 8, as the reset at the end shows. One bullet has hit for the 4.00 shown
        // in the floating text: 8 − 4 = 4.
        Assert.Equal(4f, enemy.GetComponent<Enemy>().Health);
        Assert.Equal("4.00", play.Text("FloatingText(Clone)"));
        play.Do("wait 4");
        Assert.Equal(("分数： 1.00", "金币： 1.00"), (play.Text("ScoreText"), play.Text("GoldText")));
        Assert.Empty(Enemies());
        // Pooling restores full health, and the pool hands back this same object for its cube
        // type.
        Assert.Equal(8f, enemy.GetComponent<Enemy>().Health);
        Assert.Same(enemy, CubePool.GetCube("小方块"));
    }

    [Fact]
    public void ShootingThatStopsAndStartsWithinItsIntervalKeepsOneRate()
    {
        var play = Play.NewGame();
        play.Do("click StartWave", "wait 0.5");
        var enemy = Enemies().Single();
        // Raising health to 100 keeps the enemy alive through the whole wait, so only the shot
        // count matters.
        enemy.GetComponent<Enemy>().Health = 100;
        enemy.SetActive(false);
        play.Do("wait 0.1");
        enemy.SetActive(true);
        play.Do("wait 3.5");
        // 100 − 96 = 4 is a single 4-point shot. Toggling the target off and on within the
        // interval must not fire an extra shot.
        Assert.Equal(96f, enemy.GetComponent<Enemy>().Health);
    }

    [Fact]
    public void ACritMultipliesTheDamageAndShowsLarger()
    {
        var play = Play.NewGame();
        (Player.Ins.Stats.CritChance, Player.Ins.Stats.DamageMultiplier) = (1, 1.5f);
        play.Do("click StartWave", "wait 3.3");
        var text = Engine.Objects.Single(o => o.name == "FloatingText(Clone)").GetComponent<TextMeshPro>();
        Assert.Equal(("7.20", 40f, Color.yellow.b), (text.text, text.fontSize, text.color.b));
    }

    [Fact]
    public void ABulletThatLeavesTheArenaGoesBackToItsPool()
    {
        var play = Play.NewGame();
        var bullet = BulletPool.GetBullet();
        bullet.transform.position = new Vector3(24.9f, 0.5f, 0);
        bullet.SetActive(true);
        bullet.GetComponent<Rigidbody>().velocity = new Vector3(20, 0, 0);
        // In 0.1 s at 20 units/s the bullet goes from 24.9 to about 26.9 along x. It is then
        // expected back in the pool, stopped and handed out again.
        play.Do("wait 0.1");
        Assert.False(bullet.activeSelf);
        Assert.Equal(Vector3.zero, bullet.GetComponent<Rigidbody>().velocity);
        Assert.Same(bullet, BulletPool.GetBullet());
    }

    [Fact]
    public void PhysicalDefBlocksItsShareOfDamageAndNeverHeals()
    {
        Play.NewGame();
        Player.Ins.Stats.PhysicalDef = 0.25f;
        Player.Ins.TakeDamage(10);
        // A PhysicalDef of 0.25 blocks a quarter of the 10 damage: 20 − 7.5 = 12.5.
        Assert.Equal(12.5f, Player.Ins.Stats.Health);
        Player.Ins.Stats.PhysicalDef = 2;
        // With PhysicalDef above 1 the hit does nothing, instead of raising health.
        Player.Ins.TakeDamage(10);
        Assert.Equal(12.5f, Player.Ins.Stats.Health);
    }

    [Fact]
    public void EnemiesWearThePlayerDownThenTheLosePanelOpensAndALaterGameSpawnsAgain()
    {
        var play = Play.NewGame();
        play.Do("key V", "click StartWave");
        // Waits at most 120 × 0.5 s = 60 s for the lose panel to appear.
        for (int i = 0; i < 120 && play.Text("LoseText") == null; i++) play.Do("wait 0.5");
        Assert.NotNull(play.Text("LoseText"));
        Assert.True(Player.Ins.Stats.Health <= 0);
        Assert.StartsWith(Player.Ins.Stats.Health.ToString("F1") + "/20.0", play.Text("HealthText"));
        Assert.Equal((0, false), (WaveManager.Ins.CurrentWave, Spawner.IsSpawning));
        play.Do("wait 2");
        Assert.Empty(Enemies());
        play.Do("click LoseBack", "click NewGame", "click Confirm", "wait 0.1", "click StartWave");
        Assert.Single(Enemies());
    }

    [Fact]
    public void AnEnemyTouchingThePlayerAgainWhileAttackingKeepsOneAttack()
    {
        var play = Play.NewGame();
        play.Do("click StartWave");
        var enemy = Enemies().Single();
        for (int i = 0; i < 2; i++)
        {
            enemy.transform.position = new Vector3(0, 0.5f, 1.5f);
            play.Do("wait 0.4");
        }
        // From 20 down to 19 means only one attack landed, though the enemy was placed against the
        // player twice.
        Assert.Equal(19f, Player.Ins.Stats.Health);
    }

    [Fact]
    public void AnEnemyPooledMidAttackByThePlayersDeathComesBackWholeAndChases()
    {
        var play = Play.NewGame();
        play.Do("click StartWave");
        var enemy = Enemies().Single();
        enemy.transform.position = new Vector3(0, 0.5f, 1.5f);
        play.Do("wait 0.4");
        enemy.GetComponent<Enemy>().TakeDamage(3);
        Player.Ins.TakeDamage(100);
        play.Do("click StartWave");
        Assert.Same(enemy, Enemies().Single());
        var start = enemy.transform.position;
        play.Do("wait 0.5");
        // The 3 damage taken before the player died is gone, and the enemy is back at full health
        // 8. The next assert checks that it moved more than 0.5 units toward the origin.
        Assert.Equal(8f, enemy.GetComponent<Enemy>().Health);
        Assert.True(enemy.transform.position.magnitude < start.magnitude - 0.5f);
    }

    [Fact]
    public void LeavingTheSceneMidWaveLetsALaterWaveStart()
    {
        var play = Play.NewGame();
        WaveManager.Ins.CurrentWave = 2;
        play.Do("click StartWave", "click Back", "click Resume", "wait 0.1", "click StartWave");
        Assert.Single(Enemies());
    }

    [Fact]
    public void HealthAndManaRegenerateEverySecondAndTheBarsFollow()
    {
        var play = Play.NewGame();
        play.Do("key C", "click SkillsButton", "click ApplyRegeneration", "click ApplyManaRegen");
        Player.Ins.TakeDamage(5);
        Player.Ins.SpendMana(3);
        // 20 − 5 = 15 health, shown with the 0.5/s regeneration rate that the skill added.
        Assert.Equal("15.0/20.0  0.5/秒", play.Text("HealthText"));
        play.Do("wait 1.05");
        // After one tick, health is 15 + 0.5 = 15.5 and mana is 5 − 3 + 0.2 = 2.2.
        Assert.Equal(("15.5/20.0  0.5/秒", "2.2/5.0  0.2/秒"), (play.Text("HealthText"), play.Text("ManaText")));
        // The fill bar's x scale is the health fraction: 15.5 / 20 = 0.775.
        Assert.Equal(15.5f / 20, Engine.Objects.Single(o => o.name == "HealthFill").transform.localScale.x);
    }

    [Fact]
    public void SpeedUpTogglesThreeTimesSpeed()
    {
        var play = Play.NewGame();
        WaveManager.Ins.CurrentWave = 2;
        play.Do("click Speed", "click StartWave", "wait 0.7");
        // At three times speed, 0.7 s of waiting covers 2.1 s of game time. That is enough for
        // spawns at 0, 1 and 2 s, where 1.1 s at normal speed gave two.
        Assert.Equal(3, Enemies().Length);
        play.Do("click Speed");
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void SaveFailsWhileThePlayerShootsElsePausesTheGame()
    {
        var play = Play.NewGame();
        play.Do("click StartWave", "wait 0.1", "click Save");
        Assert.NotNull(play.Text("SaveFailText"));
        // The 8 s wait lets the single enemy die so that no shooting is in progress, and this time
        // the save succeeds.
        play.Do("click CloseSaveFail", "wait 8", "click Save");
        Assert.Null(play.Text("SaveFailText"));
        Assert.NotNull(play.Text("SaveSuccessText"));
        float time = Time.time;
        play.Do("wait 1");
        // After a successful save timeScale is 0, so a further wait leaves Time.time where it was.
        Assert.Equal((0f, time), (Time.timeScale, Time.time));
    }
}
