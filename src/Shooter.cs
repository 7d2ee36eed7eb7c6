/*
 * Fires pooled bullets forward on a timer while shooting is on, rolling a crit on each shot to set
 * its damage multiplier.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Shooter : MonoBehaviour
{
    public PlayerStat Stats;
    /// <summary>
    /// Being static, this flag is shared by every Shooter, so one shooting blocks StartShooting on
    /// all others.
    /// </summary>
    public static bool _isShooting;

    public void StartShooting()
    {
        if(!_isShooting)
            StartCoroutine(Shooting());
    }
    public void StopShooting()
    {
        _isShooting = false;
        // Ends the loop now, so a start within its wait cannot leave a second loop running.
        StopAllCoroutines();
    }
    private IEnumerator Shooting()
    {
        _isShooting = true;
        while(_isShooting)
        {
            // One shot follows each wait of 1/FiringRate seconds, e.g. a rate of 4 fires every
            // 0.25 s, with the first shot only after one full wait.
            yield return new WaitForSeconds(1f/Stats.FiringRate);
            Shoot();
        }
    }

    private void Shoot()
    {
        GameObject bullet = BulletPool.GetBullet();
        Bullet bulletProperty = bullet.GetComponent<Bullet>();

        bullet.transform.position = this.transform.position;
        bullet.transform.rotation = Quaternion.identity;
        bullet.SetActive(true);
        
        bullet.GetComponent<Rigidbody>().AddForce(transform.forward*1000f);

        // crit check
        if(UnityEngine.Random.Range(0f, 1f)<=Stats.CritChance)
            bulletProperty.DamageInit(Stats.DamageMultiplier*Stats.CritMultiplier, true);
        else
            bulletProperty.DamageInit(Stats.DamageMultiplier, false);
    }
}
