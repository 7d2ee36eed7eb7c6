/*
 * Reward asset that unlocks TheSpell when applied, naming it in the description built on enable.
 */
using UnityEngine;

[CreateAssetMenu(menuName="RewardData/SpellReward")]
public class SpellReward : RewardData
{
    public Spell TheSpell;

    private void OnEnable() 
    {
        Description = "解锁法术 " + TheSpell.Name;
    }

    public override void ApplyReward()
    {
        TheSpell.Unlock();
    }
}
