/*
 * Holds the player's PlayerStat, initialising it for a new game or loading and refilling it
 * otherwise. It saves the stats on quit and whenever GameManager raises OnMainReturned. ChangeStat
 * applies a change by adjusting the field that its StatChangeType selects.
 */
using UnityEngine;

public class PlayerStatManager : MonoBehaviour
{
    /// <summary>
    /// Kept as the first instance that wakes.
    /// </summary>
    public static PlayerStatManager Ins;
    
    public PlayerStat Stats;

    private void Awake()
    {
        if (Ins == null)
        {
            Ins = this;
        }

        // Same new-game flag as GameManager; a loaded game calls FullUp after LoadData.
        if (DataPersistantManager.IsNewGame == 1)
        {
            Stats.Init();
        }
        else
        {
            Stats.LoadData();
            Stats.FullUp();
        }
        
        // Removed again in OnDisable so a disabled or destroyed manager drops off the static
        // event.
        GameManager.OnMainReturned += OnMainSceneReturned;
    }
    
    private void OnDisable() => GameManager.OnMainReturned -= OnMainSceneReturned;

    public void ChangeStat(StatChangeType type, float value)
    {
        switch (type)
        {
            case StatChangeType.FiringRate:
                Stats.FiringRate += value;
                break;
            case StatChangeType.Damage:
                break;
            case StatChangeType.DamageMultiplier:
                Stats.DamageMultiplier += value;
                break;
            case StatChangeType.CritChance:
                Stats.CritChance += value;
                break;
            case StatChangeType.CritMultiplier:
                Stats.CritMultiplier += value;
                break;
            case StatChangeType.Health:
                break;
            case StatChangeType.MaxHealth:
                Stats.MaxHealth += value;
                break;
            case StatChangeType.PhysicalDef:
                Stats.PhysicalDef += value;
                break;
            case StatChangeType.MagicalDef:
                break;
            case StatChangeType.Regeneration:
                Stats.HealthRegen += value;
                break;
            case StatChangeType.ManaRegen:
                Stats.ManaRegen += value;
                break;
            case StatChangeType.CostMultiplier:
                // Subtracted rather than added, so a positive value lowers the multiplier; 1.0
                // with value 0.1 becomes 0.9.
                Stats.CostMultiplier -= value;
                break;
            default:
                break;
        }
    }
    
    private void OnApplicationQuit() => Stats.SaveData();
    
    private void OnMainSceneReturned() => Stats.SaveData();
}
