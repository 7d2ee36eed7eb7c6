/*
 * Base for reward assets: subclasses supply Description and ApplyReward, while the base tracks
 * whether the reward was taken and keeps that flag in PlayerPrefs under the asset name.
 */
using UnityEngine;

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
            // The key uses the asset name, which stays the same across sessions.
            PlayerPrefs.SetInt("IsUnlocked"+name, 1);
        }
        else
        {
            PlayerPrefs.SetInt("IsUnlocked"+name, 0);
        }
    }

    public void Load()
    {
        // GetInt returns 0 for a missing key, so a never-saved reward loads as not taken; any
        // value other than 0 or 1 leaves the flag as it is.
        int status = PlayerPrefs.GetInt("IsUnlocked"+name);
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
