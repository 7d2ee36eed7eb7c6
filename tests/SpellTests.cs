/*
 * Plays spells from the slots through taps on the screen and checks mana, enemy health, knockback,
 * stun and the sounds that play. The helpers find spawned effect clones by name, convert world
 * positions to tap commands, and start games with one spell already unlocked. Enemies come from
 * CombatTests.Enemies after a wave starts.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SpellTests
{
    /// <summary>
    /// Instantiated copies carry Unity's "(Clone)" suffix on their name.
    /// </summary>
    static GameObject Effect(string name) => Engine.Objects.FirstOrDefault(o => o.name == name + "(Clone)");

    static string TapAt(Vector3 position)
    {
        var p = Camera.main.WorldToScreenPoint(position);
        // Screen coordinates are rounded to whole pixels for the tap command.
        return $"tap {p.x:F0} {p.y:F0}";
    }

    static Play NewGameWith<T>() where T : Spell
    {
        var play = Play.NewGame();
        // Drops the firing rate far below the 0.5 a new game starts with, so the enemy checks
        // below follow the spell rather than the player's shots.
        Player.Ins.Stats.FiringRate = 0.01f;
        ResourceManager.Ins.Spells.OfType<T>().Single().Unlock();
        return play;
    }

    [Fact]
    public void APickedSpellIsSelectedInItsSlotAndCastOnTheGroundHitsAndPushesEnemiesInRange()
    {
        var play = Play.NewGame();
        Player.Ins.Stats.FiringRate = 0.01f;
        while (play.Card("火球术") == null) play.Do("key S");
        play.Do("click " + play.Card("火球术"), "click DisplayButton", "click Slot1");
        // Picking the card puts the spell in the first slot, and opening the display panel and
        // clicking Slot1 shows its stats.
        Assert.Equal("火球术 | 法力消耗：3 | 法术范围：3 | 法术伤害：10", play.Text("DisplayText"));
        Assert.Equal((Color.red, 5f), (SpellManager.Ins.Slots[0].GetComponent<Image>().color, Player.Ins.Stats.Mana));

        WaveManager.Ins.CurrentWave = 4;
        play.Do("click StartWave", "wait 0.5");
        var enemy = CombatTests.Enemies().Single();
        var start = enemy.transform.position;
        // The tap lands 1.5 units nearer the origin than the enemy, along the same line, which is
        // inside the 3-unit range.
        play.Do(TapAt(start * (1 - 1.5f / start.magnitude)));
        // A mana cost of 3 leaves 2 of 5.
        Assert.Equal("2.0/5.0  0.0/秒", play.Text("ManaText"));
        // The fireball's 10 damage leaves the enemy at 10 health.
        Assert.Equal((10f, "10.00"), (enemy.GetComponent<Enemy>().Health, play.Text("FloatingText(Clone)")));
        Assert.NotNull(Effect("FireEffect"));
        play.Do("wait 0.4");
        // After 0.4 seconds the enemy has moved more than 1 unit farther from the origin.
        Assert.True(enemy.transform.position.magnitude > start.magnitude + 1);
        play.Do("wait 1.2");
        Assert.Null(Effect("FireEffect"));
    }

    [Fact]
    public void AStunnedEnemyStandsStillForTheDuration()
    {
        var play = NewGameWith<ControlSpell>();
        play.Do("click Slot1", "click StartWave", "wait 0.5");
        var enemy = CombatTests.Enemies().Single();
        play.Do(TapAt(enemy.transform.position));
        var stunned = enemy.transform.position;
        play.Do("wait 2.5");
        // The enemy has not moved after 2.5 seconds and only one cast was paid for (5 - 2 = 3).
        // One second later it moves again.
        Assert.Equal((stunned, 3f), (enemy.transform.position, Player.Ins.Stats.Mana));
        play.Do("wait 1");
        Assert.NotEqual(stunned, enemy.transform.position);
    }

    [Fact]
    public void WithoutASelectedSpellOrTheManaOnlyTheGroundSoundPlays()
    {
        var play = NewGameWith<DamageSpell>();
        play.Do("click Slot1", "tap 100 100");
        // The cast spends 3 mana and plays Fireball.
        Assert.Equal((2f, "Fireball"), (Player.Ins.Stats.Mana, AudioSource.lastPlayed.name));
        play.Do("tap 100 100");
        // The cast cleared the selection, so a second tap only plays Ground and spends nothing.
        Assert.Equal((2f, "Ground"), (Player.Ins.Stats.Mana, AudioSource.lastPlayed.name));
        Player.Ins.Stats.Mana = 5;
        play.Do("click Slot1", "tap 100 100");
        Assert.Null(SpellManager.Ins.CurrentSpell);
        // The end state is no spell selected, a white slot and unspent mana, with only the Ground
        // sound played.
        Assert.Equal((Color.white, 5f, "Ground"), (SpellManager.Ins.Slots[0].GetComponent<Image>().color, Player.Ins.Stats.Mana, AudioSource.lastPlayed.name));
    }
}
