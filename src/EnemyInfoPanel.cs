/*
 * Cycles a text panel through the enemy prefabs loaded by ResourceManager, listing each one's
 * name, health, damage, move speed, attack speed, gold and score.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class EnemyInfoPanel : MonoBehaviour
{
    private Text _text;
    private List<Enemy> _enemies;
    private int _count;

    private void Awake()
    {
        _text = GetComponentInChildren<Text>(true);
        _count = 0;
    }

    private void Start()
    {
        _enemies = ResourceManager.Ins.Enemies;
    }

    string GetEnemyInfo(Enemy e)
    {
        string s = e.Name + ": " + "\n生命： " + e.Health + "\n伤害： " + e.Damage + "\n移速： " + e.MoveSpeed + "\n攻速： " + e.AttackSpeed + "\n金币： " + e.GoldValue + "\n分数： " + e.ScoreValue;
        return s;
    }

    public void ShowNext()
    {
        // The index is increased before it is used, so the first call shows index 1 and it wraps
        // to 0 after the last; with three enemies, calls show 1, 2, 0, 1.
        if (++_count <= _enemies.Count-1)
        {
            _text.text = GetEnemyInfo(_enemies[_count]);
        }
        else
        {
            _count = 0;
            _text.text = GetEnemyInfo(_enemies[_count]);
        }
    }
}
