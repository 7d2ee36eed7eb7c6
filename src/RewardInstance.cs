/*
 * One clickable reward card: RewardManager assigns it data, and a click marks the reward taken,
 * applies it, and reports back so the menu closes.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class RewardInstance : MonoBehaviour, IPointerClickHandler
{
    public Text Description;
    public RewardData Data;

    public void SetRewardData(RewardData reward)
    {
        if(reward==null)
        {
            Data = null;
            Description.text = null;
            return;
        }
        Data = reward;
        Description.text = Data.Description;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if(Data==null)
            return;
        // Marking the reward taken before RewardChose matters, since RewardChose rebuilds the
        // available pool from these flags.
        Data.IsSelected = true;
        Data.ApplyReward();

        RewardManager.Ins.RewardChose(Data);
    }
}
