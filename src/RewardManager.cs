/*
 * Offers random untaken rewards. Start takes the reward assets from ResourceManager, resets or
 * loads their taken flags, and builds the pool of untaken ones; ShowRewards deals them into the
 * card slots and opens the panel, and RewardChose rebuilds the pool and closes it. Flags are saved
 * on quit and on return to the main scene.
 */
using System.Collections.Generic;
using UnityEngine;

public class RewardManager : MonoBehaviour
{
    public RewardInstance[] Rewards = new RewardInstance[3];
    public static RewardManager Ins;

    private List<RewardData> _allRewards;
    private List<RewardData> _availableRewards = new List<RewardData>();

    private void Awake() 
    {
        if(Ins == null)
            Ins = this;
        GameManager.OnMainReturned += OnMainSceneReturned;
    }

    private void Start() 
    {
        _allRewards = ResourceManager.Ins.Rewards;

        if(DataPersistantManager.IsNewGame==1)
        {
            // Clean previous data
            foreach(RewardData data in _allRewards)
            {
                data.Reset();
            }
        }
        else
        {
            foreach(RewardData data in _allRewards)
            {
                data.Load();
            }
        }
        GetAvaiableRewards();
    }

    private void OnDestroy()
    {
        GameManager.OnMainReturned -= OnMainSceneReturned;
    }

    // Quitting saves the taken flags too, as returning to the enter scene does.
    private void OnApplicationQuit()
    {
        OnMainSceneReturned();
    }

    private void OnMainSceneReturned()
    {
        foreach(RewardData data in _allRewards)
        {
            data.Save();
        }
    }

    public void ShowRewards()
    {
        if(_availableRewards.Count<=0)
        {
            Debug.Log("AllRewards not set");
            return;
        }

        foreach(RewardInstance instance in Rewards)
        {
            // With fewer rewards left than slots, the extra cards are blanked, e.g. 2 left and 3
            // slots leaves the third empty and unclickable.
            if(_availableRewards.Count==0)
            {
                instance.SetRewardData(null);
                continue;
            }
            // Random.Range with ints excludes the upper bound, so each index is valid; removing
            // the pick keeps one menu from showing a reward twice.
            RewardData data = _availableRewards[Random.Range(0, _availableRewards.Count)];
            instance.SetRewardData(data);
            _availableRewards.Remove(data);
        }
        UIPanelManager.Ins.RewardMenu(true);
    }

    public void RewardChose(RewardData data)
    {
        // Rebuilding from the flags puts back offered but unchosen rewards while leaving out the
        // one just taken.
        GetAvaiableRewards();
        UIPanelManager.Ins.RewardMenu(false);
    }

    private void GetAvaiableRewards()
    {
        _availableRewards = _allRewards.FindAll(r => r.IsSelected==false);
    }
}
