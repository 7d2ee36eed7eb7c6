/*
 * Reward asset that builds its description from Amount when enabled and, once applied, adds Amount
 * gold through GameManager.
 */
using UnityEngine;

[CreateAssetMenu(menuName="RewardData/GoldReward")]
public class GoldReward : RewardData
{
    public int Amount;

    private void OnEnable() 
    {
        Description = "增加" + Amount.ToString("F2") + "金币";
    }

    public override void ApplyReward()
    {
        GameManager.Instance.ChangeGold(Amount);
    }

}
