/*
 * Spell asset whose cast stuns each affected enemy, passing Duration to Stun.
 */
using UnityEngine;

[CreateAssetMenu(menuName="Spell/ControlSpell")]
public class ControlSpell : Spell
{
    public float Duration;
    public override void CastOn(Enemy enemy, Vector3 castPos)
    {
        enemy.Stun(Duration);
    }
}
