/*
 * Pools enemies in the same way as BulletPool but matches on Enemy.Name. GetCube reuses an
 * inactive child with that name, or instantiates the matching prefab from ResourceManager under
 * the pool and adds it to the list. ReturnCube deactivates only listed enemies, and activation is
 * left to the caller.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class CubePool : MonoBehaviour
{
    private static List<Enemy> _enemies;
    private static Transform _transform;

    private void Awake()
    {
        _enemies = GetComponentsInChildren<Enemy>(true).ToList();
        _transform = transform;
    }

    public static GameObject GetCube(string name)
    {
        var enemy = _enemies.Find(e => !e.gameObject.activeSelf && e.Name == name);
        if (enemy == null)
        {
            enemy = Instantiate(ResourceManager.Ins.GetEnemyByStringName(name), _transform);
            _enemies.Add(enemy);
        }

        return enemy.gameObject;
    }

    public static void ReturnCube(Enemy enemy)
    {
        if (!_enemies.Contains(enemy)) return;
        enemy.gameObject.SetActive(false);
    }
}
