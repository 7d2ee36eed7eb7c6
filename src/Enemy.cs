/*
 * Runs one pooled enemy as a small state machine driven by coroutines. Enabling it starts Moving,
 * during which Update steers it toward the player's position, which Start reads once. Touching the
 * player starts Attacking. Pushed and Stun set the state back to Idling, which ends the Moving
 * wait, and then restart Moving themselves. Dying, or the player's death, restores the starting
 * health and returns the enemy to CubePool.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Enemy : MonoBehaviour, IDamageAble
{
    public enum EnemyState
    {
        Idling,
        Moving,
        Attacking,
        Channelling //吟唱
    }

    private Vector3 _playerPos;
    private Rigidbody _rb;
    private EnemyState _state = EnemyState.Idling;
    private bool _isMoving;
    private bool _isStuned;

    public GameObject FloatingText;
    public string Name;
    public float MoveSpeed;
    public float AttackSpeed;
    public float Damage;
    public float Health;
    public float ScoreValue;
    public float GoldValue;
    /// <summary>
    /// Health as the enemy first started; Start runs once per object, so this keeps the prefab
    /// value across every reuse.
    /// </summary>
    private float HealthBackup;

    private void Awake()
    {
        _rb = GetComponent<Rigidbody>();
    }

    private void OnEnable()
    {
        Player.OnPlayerDead += StayIdle;
        // Each activation, the first and every reuse from the pool, starts the chase afresh: a reused
        // enemy gets no second Start, and its coroutines ended when it went back to the pool.
        _isStuned = false;
        _state = EnemyState.Idling;
        StartCoroutine(Moving());
    }

    private void OnDisable()
    {
        Player.OnPlayerDead -= StayIdle;
    }

    private void Start()
    {
        _playerPos = Player.Ins.transform.position;
        SaveStat();
    }

    private void Update()
    {
        if (_isMoving)
        {
            _rb.velocity = (_playerPos - transform.position).normalized * MoveSpeed;
        }

        // Checked after the chase velocity so that a stunned enemy stays still within the same
        // frame.
        if (_isStuned)
        {
            _rb.velocity = Vector3.zero;
        }
    }

    private void OnCollisionEnter(Collision other)
    {
        // One attack at a time: touching the player again while attacking starts no second one.
        if (other.gameObject.CompareTag("Player") && _state != EnemyState.Attacking)
        {
            var player = other.gameObject.GetComponent<IDamageAble>();
            StartCoroutine(Attacking(player));
        }
    }

    private void SaveStat()
    {
        HealthBackup = Health;
    }
    
    private void ResetStat()
    {
        Health = HealthBackup;
    }

    /// <summary>
    /// The number is shown before health drops; at or below zero, OnDead pays out gold and score
    /// and pools the enemy.
    /// </summary>
    public void TakeDamage(float dmg, bool IsCrit = false)
    {
        ShowDmg(dmg, IsCrit);
        Health -= dmg;
        if (Health <= 0)
        {
            OnDead();
        }
    }

    public void StayIdle()
    {
        // Handles the player's death: no gold or score, only a reset and a return to the pool.
        ResetStat();
        _rb.velocity = Vector3.zero;
        CubePool.ReturnCube(this);
    }

    public void Pushed(Vector3 pushPos, float pushDistance)
    {
        StartCoroutine(Pushing(pushPos, pushDistance));
    }

    public void Stun(float duration)
    {
        StartCoroutine(Stuned(duration));
    }

    IEnumerator Moving()
    {
        // Only an idle enemy starts chasing, so a second Moving started while one already runs
        // exits at once.
        if (_state == EnemyState.Idling)
        {
            _state = EnemyState.Moving;
            _isMoving = true;
            yield return new WaitUntil(() => _state != EnemyState.Moving);
            _isMoving = false;
        }
    }

    IEnumerator Attacking(IDamageAble other)
    {
        // Keeps hitting while alive, while the player exists and while within 2 units of the
        // stored player position; for example, AttackSpeed 2 gives one hit every 0.5 seconds.
        while (Health > 0 && Player.Ins != null && Vector3.Distance(_playerPos, transform.position) <= 2f)
        {
            _state = EnemyState.Attacking;
            other.TakeDamage(Damage);
            yield return new WaitForSeconds(1 / AttackSpeed);
        }

        // Leaving range hands control back to the chase.
        _state = EnemyState.Idling;
        StartCoroutine(Moving());
    }

    IEnumerator Pushing(Vector3 pushPos, float pushDistance)
    {
        // Leaving Moving stops Update from overwriting velocity, so the impulse of 100 away from
        // pushPos can act.
        _state = EnemyState.Idling;
        Vector3 startPos = transform.position;
        Vector3 direction = (startPos - pushPos).normalized;
        _rb.AddForce(direction * 100, ForceMode.Impulse);
        // Waits until the impulse has carried the enemy pushDistance from its start, or the enemy has
        // come to rest short of it, before chasing again.
        yield return new WaitUntil(() => Vector3.Distance(startPos, transform.position) >= pushDistance || _rb.IsSleeping());
        StartCoroutine(Moving());
    }

    IEnumerator Stuned(float duration)
    {
        _state = EnemyState.Idling;
        // While set, Update zeroes velocity every frame for duration seconds, and then the chase
        // resumes.
        _isStuned = true;
        yield return new WaitForSeconds(duration);
        _isStuned = false;
        StartCoroutine(Moving());
    }

    void ShowDmg(float dmg, bool IsCrit)
    {
        var offset = 1f;
        var textPos = new Vector3(transform.position.x, transform.position.y + offset, transform.position.z);
        var t = Instantiate(FloatingText, textPos, Quaternion.identity).GetComponent<FloatingText>();
        // Damage is shown to two decimals, so 12.5 becomes 12.50, one unit above the enemy.
        t.Init(dmg.ToString("F2"), IsCrit);
    }

    public void OnDead()
    {
        GameManager.Instance.ChangeGold(GoldValue);
        GameManager.Instance.ChangeScore(ScoreValue);
        ResetStat();
        _rb.velocity = Vector3.zero;
        CubePool.ReturnCube(this);
    }
}
