/// <summary>
/// The stat that a skill or reward changes through PlayerStatManager.ChangeStat.
/// </summary>
public enum StatChangeType
{
    FiringRate,
    Damage,
    DamageMultiplier,
    CritChance,
    CritMultiplier,
    Health,
    MaxHealth,
    PhysicalDef,
    MagicalDef,
    Regeneration,
    ManaRegen,
    CostMultiplier
}
