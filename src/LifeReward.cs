/*
 * Reward asset that writes its description from Amount on enable and, when applied, raises the
 * MaxHealth stat by Amount through PlayerStatManager.
 */
using UnityEngine;

[CreateAssetMenu(menuName="RewardData/LifeReward")]
public class LifeReward : RewardData
{
    public float Amount;

    private void OnEnable() 
    {
        Description = "增加" + Amount.ToString("F2") + "最大生命";
    }
    
    public override void ApplyReward()
    {
        PlayerStatManager.Ins.ChangeStat(StatChangeType.MaxHealth, Amount);
    }
}
