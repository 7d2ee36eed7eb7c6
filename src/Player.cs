/*
 * Drives the player each frame. Once a second it adds health and mana regen. It turns toward the
 * nearest collider on the Enemy layer and keeps the Shooter firing while any exist, and stops it
 * otherwise. Hits are reduced by physical defence before they are shown and taken from the stats.
 * Reaching zero health opens the lose menu, resets the waves and raises OnPlayerDead, which pooled
 * enemies use to leave the field.
 */
using System;
using UnityEngine;

public class Player : MonoBehaviour, IDamageAble
{
    public static Player Ins;
    public PlayerStat Stats;
    public Shooter PlayerShooter;
    public GameObject PlayerRotation;
    public GameObject FloatingTextGO;

    private float _time;

    public static event Action OnPlayerDead;

    private void Awake()
    {
        if (Ins == null)
        {
            Ins = this;
        }
    }

    private void Update()
    {
        _time += Time.deltaTime;
        if (_time >= 1f)
        {
            OnEverySecond();
            // Resetting to zero rather than subtracting one second drops any extra time past one
            // second.
            _time = 0f;
        }

        if (DetectNearbyEnemyAndTurn())
        {
            PlayerShooter.StartShooting();
        }
        else
        {
            PlayerShooter.StopShooting();
        }
    }

    void OnEverySecond()
    {
        Stats.Health += Stats.HealthRegen;
        Stats.Mana += Stats.ManaRegen;
    }

    public void TakeDamage(float dmg, bool IsCrit = false)
    {
        // For example, 10 damage with PhysicalDef 0.3 takes 7; a defence of 1 or more takes
        // nothing rather than healing.
        var hurt = Mathf.Clamp(dmg * (1 - Stats.PhysicalDef), 0, float.MaxValue);
        ShowDmg(hurt, IsCrit);
        Stats.Health -= hurt;
        if (Stats.Health <= 0)
        {
            OnDead();
        }
    }

    void ShowDmg(float dmg, bool IsCrit)
    {
        var offset = 1f;
        var textPos = new Vector3(transform.position.x, transform.position.y + offset, transform.position.z);
        var t = Instantiate(FloatingTextGO, textPos, Quaternion.identity).GetComponent<FloatingText>();
        t.Init(dmg.ToString("F2"), IsCrit);
    }

    public void OnDead()
    {
        UIPanelManager.Ins.OpenLoseMenu();
        WaveManager.Ins.Reset();
        OnPlayerDead?.Invoke();
    }

    public bool SpendMana(float cost)
    {
        // Mana is spent only when there is enough; the bool tells the caller whether to go on.
        if (Stats.Mana >= cost)
        {
            Stats.Mana -= cost;
            return true;
        }

        return false;
    }

    bool DetectNearbyEnemyAndTurn()
    {
        // A radius of float.MaxValue means every enemy collider in the scene counts.
        Collider[] enemies = Physics.OverlapSphere(transform.position, float.MaxValue, 1 << LayerMask.NameToLayer("Enemy"));
        if (enemies.Length > 0)
        {
            Transform closestTarget = FindClosestEnemy(enemies);
            // Yaw comes from the target's world x and z, measured from the origin: a target at
            // (0,0,5) gives 0 degrees, facing +z, and one at (5,0,0) gives 90, facing +x.
            float angle = 90 - Mathf.Atan2(closestTarget.position.z, closestTarget.position.x) * 180 / Mathf.PI;
            PlayerRotation.transform.rotation = Quaternion.Euler(0, angle, 0);
            return true;
        }

        return false;
    }

    Transform FindClosestEnemy(Collider[] enemies)
    {
        Transform closestTarget = enemies[0].transform;
        for (int i = 0; i < enemies.Length; i++)
        {
            float dif = Vector3.Distance(closestTarget.position, transform.position);
            if (Vector3.Distance(enemies[i].transform.position, transform.position) < dif)
            {
                closestTarget = enemies[i].transform;
            }
        }

        return closestTarget;
    }
}
