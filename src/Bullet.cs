/*
 * Moves a pooled projectile that hands its stored damage to the first Enemy-tagged object it hits,
 * plays an impact sound and effect at that spot, and goes back to BulletPool. It is also returned
 * once it is more than 25 units from the origin on x or z. DamageInit must run before the hit,
 * because the damage used is whatever it last stored.
 */
using TMPro;
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
public class Bullet : MonoBehaviour
{
    public AudioClip _impactClip;
    public GameObject _impactEffect;
    public float BaseDamage;
    private float _finalDamage;
    private bool _isCrit;

    private void Update()
    {
        if (Mathf.Abs(transform.position.x) > 25f || Mathf.Abs(transform.position.z) > 25f)
        {
            Recycle();
        }
    }

    private void OnCollisionEnter(Collision other)
    {
        if (other.gameObject.CompareTag("Enemy"))
        {
            AudioSource.PlayClipAtPoint(_impactClip, transform.position);
            Instantiate(_impactEffect, transform.position, Quaternion.identity);
            other.gameObject.GetComponent<IDamageAble>().TakeDamage(_finalDamage, _isCrit);
            Recycle();
        }
    }

    public void DamageInit(float multiplier, bool isCrit)
    {
        // For example, BaseDamage 10 with multiplier 1.5 stores 15; isCrit is only passed on to
        // TakeDamage.
        _finalDamage = BaseDamage * multiplier;
        _isCrit = isCrit;
    }

    void Recycle()
    {
        // Velocity is cleared so the bullet starts from rest when the pool hands it out again.
        GetComponent<Rigidbody>().velocity = Vector3.zero;
        BulletPool.ReturnBullet(this);
    }
}
