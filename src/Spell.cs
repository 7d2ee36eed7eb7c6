/*
 * Base for spell assets: subclasses define CastOn, and the base holds cost, range and visuals plus
 * an unlock flag that Unlock sets and registers with SpellManager, and that Save and Load keep in
 * PlayerPrefs under the spell's Name.
 */
using UnityEngine;
using UnityEngine.UI;

public abstract class Spell : ScriptableObject
{
    public string Name;
    public GameObject SpellEffect;
    public AudioClip SpellSound;
    
    public float Range;
    public float ManaCost;

    public bool IsUnlocked;
    public Sprite Icon;

    public abstract void CastOn(Enemy enemy, Vector3 castPos);

    public void Unlock()
    {
        IsUnlocked = true;
        SpellManager.Ins.AddToUnlockedList(this);
    }
    public void Reset()
    {
        IsUnlocked = false;
    }

    public void Save()
    {
        if(IsUnlocked)
        {
            PlayerPrefs.SetInt("IsUnlocked" + Name, 1);
        }
        else
        {
            PlayerPrefs.SetInt("IsUnlocked" + Name, 0);
        }
    }

    public void Load()
    {
        // A missing key reads as 0, so unsaved spells load locked; other stored values leave
        // IsUnlocked unchanged.
        int status = PlayerPrefs.GetInt("IsUnlocked" + Name);
        if (status == 1)
        {
            IsUnlocked = true;
        }
        else if(status == 0)
        {
            IsUnlocked = false;
        }
    }
}
