/*
 * Holds the player's stats in a ScriptableObject asset whose setters raise static events:
 * StatsChanged for combat stats, and HealthOrManaChanged for health, mana, their maximums and
 * regen. Health and Mana are capped at their maximum when set but have no lower bound, and
 * CostMultiplier never goes below 1.5. Init gives new-game values, SaveData and LoadData copy
 * every stat to and from PlayerPrefs, and FullUp refills health and mana.
 */
using System;
using UnityEngine;

[CreateAssetMenu]
public class PlayerStat : ScriptableObject
{
    #region Properties

    private float _damageMultiplier;
    private float _firingRate;
    private float _critMultiplier;
    private float _critChance;
    private float _health;
    private float _maxHealth;
    private float _mana;
    private float _maxMana;
    private float _healthRegen;
    private float _manaRegen;
    private float _physicalDef;
    private float _costMultiplier;

    public GameObject Bullet;

    public float DamageMultiplier
    {
        get => _damageMultiplier;
        set
        {
            _damageMultiplier = value;
            StatsChanged?.Invoke();
        }
    }

    public float FiringRate
    {
        get => _firingRate;
        set
        {
            _firingRate = value;
            StatsChanged?.Invoke();
        }
    }

    public float CritMultiplier
    {
        get => _critMultiplier;
        set
        {
            _critMultiplier = value;
            StatsChanged?.Invoke();
        }
    }

    public float CritChance
    {
        get => _critChance;
        set
        {
            _critChance = value;
            StatsChanged?.Invoke();
        }
    }

    public float Health
    {
        get => _health;
        set
        {
            _health = value;
            // For example, with MaxHealth 20, setting 30 stores 20, while setting -5 keeps -5.
            if (_health >= MaxHealth)
            {
                _health = MaxHealth;
            }

            HealthOrManaChanged?.Invoke();
        }
    }

    public float MaxHealth
    {
        get => _maxHealth;
        set
        {
            _maxHealth = value;
            HealthOrManaChanged?.Invoke();
        }
    }

    public float Mana
    {
        get => _mana;
        set
        {
            _mana = value;
            if (_mana >= MaxMana)
            {
                _mana = MaxMana;
            }

            HealthOrManaChanged?.Invoke();
        }
    }

    public float MaxMana
    {
        get => _maxMana;
        set
        {
            _maxMana = value;
            HealthOrManaChanged?.Invoke();
        }
    }

    public float HealthRegen
    {
        get => _healthRegen;
        set
        {
            _healthRegen = value;
            HealthOrManaChanged?.Invoke();
        }
    }

    public float ManaRegen
    {
        get => _manaRegen;
        set
        {
            _manaRegen = value;
            HealthOrManaChanged?.Invoke();
        }
    }

    public float PhysicalDef
    {
        get => _physicalDef;
        set
        {
            _physicalDef = value;
            StatsChanged?.Invoke();
        }
    }

    public float CostMultiplier
    {
        get => _costMultiplier;
        set
        {
            _costMultiplier = value;
            // Values below 1.5, including the 0 read for a missing key, become 1.5.
            _costMultiplier = Mathf.Clamp(_costMultiplier, 1.5f, float.MaxValue);
            StatsChanged?.Invoke();
        }
    }
    #endregion

    /// <summary>
    /// These events are static, so listeners hear changes made through any PlayerStat asset.
    /// </summary>
    public static event Action StatsChanged;
    public static event Action HealthOrManaChanged;

    public void Init()
    {
        FiringRate = 0.5f;
        // Maximums are set before current values so that the caps in Health and Mana use the new
        // limits.
        MaxHealth = 20f;
        Health = MaxHealth;
        MaxMana = 5f;
        Mana = MaxMana;
        CritChance = 0;
        CritMultiplier = 1.2f;
        DamageMultiplier = 1;
        PhysicalDef = 0;
        HealthRegen = 0;
        ManaRegen = 0;
        CostMultiplier = 2;
    }

    public void SaveData()
    {
        PlayerPrefs.SetFloat("Damage", DamageMultiplier);
        PlayerPrefs.SetFloat("Rate", FiringRate);
        PlayerPrefs.SetFloat("CritM", CritMultiplier);
        PlayerPrefs.SetFloat("CritC", CritChance);
        PlayerPrefs.SetFloat("Health", Health);
        PlayerPrefs.SetFloat("MaxHealth", MaxHealth);
        PlayerPrefs.SetFloat("Mana", Mana);
        PlayerPrefs.SetFloat("MaxMana", MaxMana);
        PlayerPrefs.SetFloat("HealthRegen", HealthRegen);
        PlayerPrefs.SetFloat("ManaR", ManaRegen);
        PlayerPrefs.SetFloat("PhyDef", PhysicalDef);
        PlayerPrefs.SetFloat("CostM", CostMultiplier);
    }

    public void LoadData()
    {
        // PlayerPrefs returns 0 for keys that were never saved.
        DamageMultiplier = PlayerPrefs.GetFloat("Damage");
        FiringRate = PlayerPrefs.GetFloat("Rate");
        CritMultiplier = PlayerPrefs.GetFloat("CritM");
        CritChance = PlayerPrefs.GetFloat("CritC");
        // Health, mana, their maximums and regen are written straight to the backing fields, which
        // skips the cap so saved health is not clipped against a maximum not yet loaded;
        // HealthOrManaChanged is not raised here.
        _health = PlayerPrefs.GetFloat("Health");
        _maxHealth = PlayerPrefs.GetFloat("MaxHealth");
        _mana = PlayerPrefs.GetFloat("Mana");
        _maxMana = PlayerPrefs.GetFloat("MaxMana");
        _healthRegen = PlayerPrefs.GetFloat("HealthRegen");
        _manaRegen = PlayerPrefs.GetFloat("ManaR");
        PhysicalDef = PlayerPrefs.GetFloat("PhyDef");
        CostMultiplier = PlayerPrefs.GetFloat("CostM");
    }

    public void FullUp()
    {
        // Assigning each maximum fires HealthOrManaChanged once for health and once for mana.
        Health = MaxHealth;
        Mana = MaxMana;
    }
}
