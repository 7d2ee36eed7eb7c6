using UnityEngine;

/// <summary>
/// Reward asset; IsSelected marks it as taken so it is offered only once.
/// </summary>
public abstract class RewardData : ScriptableObject
{
    [HideInInspector]
    public string Description;
    public bool IsSelected;

    public abstract void ApplyReward();

    public void Reset()
    {
        IsSelected = false;
    }

    public void Save()
    {
        if(IsSelected)
        {
            // The key uses GetHashCode, so the saved state holds only while each asset keeps the
            // same hash across sessions.
            PlayerPrefs.SetInt("IsUnlocked"+this.GetHashCode(), 1);
        }
        else
        {
            PlayerPrefs.SetInt("IsUnlocked"+this.GetHashCode(), 0);
        }
    }

    public void Load()
    {
        int status = PlayerPrefs.GetInt("IsUnlocked"+this.GetHashCode());
        if (status == 1)
        {
            IsSelected = true;
        }
        else if(status == 0)
        {
            IsSelected = false;
        }
    }
}
