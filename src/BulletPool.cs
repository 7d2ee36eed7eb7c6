/*
 * Keeps a static list of Bullets, filled in Awake from the pool's children, inactive ones
 * included. GetBullet lends out an inactive one; when none is free it adds a new copy of the
 * stats' bullet prefab, parented under the pool. Returning a listed bullet only deactivates it,
 * and GetBullet itself sets no active state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class BulletPool : MonoBehaviour
{
    private static List<Bullet> _bullets;
    private static Transform _transform;

    private void Awake()
    {
        _bullets = GetComponentsInChildren<Bullet>(true).ToList();
        _transform = transform;
    }

    public static GameObject GetBullet()
    {
        var bullet = _bullets.Find(b => !b.gameObject.activeSelf);
        if (bullet == null)
        {
            bullet = Instantiate(PlayerStatManager.Ins.Stats.Bullet, _transform).GetComponent<Bullet>();
            _bullets.Add(bullet);
        }

        return bullet.gameObject;
    }

    public static void ReturnBullet(Bullet bullet)
    {
        if (!_bullets.Contains(bullet)) return;
        bullet.gameObject.SetActive(false);
    }
}
