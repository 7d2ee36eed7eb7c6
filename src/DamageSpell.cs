/*
 * Deals Damage to each target; Pushed runs with the cast point only when PushDistance exceeds
 * zero.
 */
using UnityEngine;

[CreateAssetMenu(menuName="Spell/DamageSpell")]
public class DamageSpell : Spell
{
    public float Damage;
    public float PushDistance;
    public override void CastOn(Enemy enemy, Vector3 castPos)
    {
        enemy.TakeDamage(Damage, false);
        if(PushDistance>0f)
            enemy.Pushed(castPos, PushDistance);
    }    
}
