/*
 * Loads every Enemy prefab, RewardData asset and Spell asset from their Resources folders in
 * Awake, and looks up enemy prefabs by their Name field.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ResourceManager : MonoBehaviour
{
    public static ResourceManager Ins;
    [HideInInspector]
    public List<Enemy> Enemies;
    [HideInInspector]
    public List<RewardData> Rewards;
    [HideInInspector]
    public List<Spell> Spells;

    private void Awake()
    {
        // Only the first instance becomes Ins, but every instance still loads its own lists.
        if (Ins == null)
        {
            Ins = this;
        }

        Enemies = Resources.LoadAll<Enemy>("Prefab/Enemies/").ToList();
        Rewards = Resources.LoadAll<RewardData>("ScriptableObjects/Reward").ToList();
        Spells = Resources.LoadAll<Spell>("ScriptableObjects/Spell").ToList();
    }

    public Enemy GetEnemyByStringName(string name)
    {
        // Returns the first prefab with that name, or null when none matches.
        var enemy = Enemies.Find(e => e.Name == name);
        if (enemy != null)
        {
            return enemy;
        }
        return null;
    }
}
