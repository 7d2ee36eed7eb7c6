/*
 * Upgrade asset that a UI button buys: each purchase spends Cost gold, raises one player stat by
 * ChangeValue, and counts the upgrade. Init binds Effect, writes a description for ChangeType, and
 * prices the skill; the price is recomputed whenever PlayerStat changes or a purchase succeeds,
 * and every recompute raises the static SkillInfoChanged so skill panels refresh.
 */
using UnityEngine;
using UnityEngine.Events;

[CreateAssetMenu]
public class SkillData : ScriptableObject
{
    public AudioClip ActionClip;

    public PlayerStat Stat;
    public StatChangeType ChangeType;
    public float ChangeValue;
    public float DefaultCost;
    [HideInInspector]
    public float Cost;
    [HideInInspector]
    public string Description;
    public UnityAction Effect;

    /// <summary>
    /// Private and unserialized, this count lives only in memory and is persisted by SaveData and
    /// LoadData under the asset name plus "skill"; a missing key loads as 0.
    /// </summary>
    private int UpgradedTimes;

    // Using static make it auto binded to all instances of skill
    public static event System.Action SkillInfoChanged;

    /// <summary>
    /// Callers set UpgradedTimes first, by reset or load, since the closing CostChange prices the
    /// skill from it.
    /// </summary>
    public void Init()
    {
        PlayerStat.StatsChanged += CostChange;
        Effect = SkillEffect;

        switch(ChangeType)
        {
            case StatChangeType.FiringRate:
                Description = "增加发射速度： " + ChangeValue; 
                break;
            case StatChangeType.DamageMultiplier:
                Description = "增加子弹伤害系数： " + ChangeValue*100f + "%"; 
                break;
                case StatChangeType.CritChance:
                Description = "增加暴击几率： " + ChangeValue*100f + "%"; 
                break;
                case StatChangeType.CritMultiplier:
                Description = "增加暴击伤害： " + ChangeValue*100f + "%"; 
                break;
                case StatChangeType.MaxHealth:
                Description = "增加最大生命： " + ChangeValue; 
                break;
                case StatChangeType.PhysicalDef:
                Description = "增加防御: " + ChangeValue*100f + "%"; 
                break;
                case StatChangeType.MagicalDef:
                Description = "增加魔法防御： " + ChangeValue; 
                break;
                case StatChangeType.Regeneration:
                Description = "增加生命回复： " + ChangeValue; 
                break;
                case StatChangeType.CostMultiplier:
                Description = "减少花费系数(最低至150%)： " + ChangeValue*100f + "%"; 
                break;
                case StatChangeType.ManaRegen:
                Description = "增加法力回复： " + ChangeValue; 
                break;
        };

        CostChange();
    }
    public void PersistantDataInit()
    {
        UpgradedTimes = 0;
    }

    public void SaveData()
    {
        PlayerPrefs.SetInt(name + "skill", UpgradedTimes);
    }
    public void LoadData()
    {
        UpgradedTimes = PlayerPrefs.GetInt(name + "skill");
    }
    
    private void OnDisable()
    {
        PlayerStat.StatsChanged -= CostChange;
    }

    public void SkillEffect()
    {
        // Nothing changes unless the gold is spent; the cost is recomputed before the stat change
        // so the next purchase is priced one level higher.
        if(GameManager.Instance.SpendGold(Cost))
        {
            AudioSource.PlayClipAtPoint(ActionClip, Vector3.zero, 2);
            UpgradedTimes ++;
            CostChange();
            PlayerStatManager.Ins.ChangeStat(ChangeType, ChangeValue);
        }
    }

    private void CostChange()
    {
        // Cost grows geometrically: DefaultCost 10, CostMultiplier 1.5 and 2 upgrades give 10 ×
        // 1.5² = 22.5.
        Cost = DefaultCost*Mathf.Pow(Stat.CostMultiplier, UpgradedTimes);
        SkillInfoChanged?.Invoke();
    }
}
