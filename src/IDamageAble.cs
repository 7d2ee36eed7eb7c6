/// <summary>
/// Anything a bullet or an enemy can hurt: the Player and each Enemy.
/// </summary>
public interface IDamageAble
{
    void TakeDamage(float dmg, bool IsCrit = false);
}
