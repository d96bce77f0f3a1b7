/*
 * Holds bleeding chance, duration and damage, which the setters can replace. It rolls whether to
 * apply bleeding to an enemy.
 */
using UnityEngine;

public class BleedingStatusEffectSource : MonoBehaviour
{
    [SerializeField] private float chance = 0f;
    [SerializeField] private float duration = 2;
    [SerializeField] private float damage = 1;

    public void TryApplyBleedingEffect(EnemyHealth enemyHealth)
    {
        // The float Range includes both ends, so the roll falls between 1 and 100 and chance acts
        // as a percent. A chance of 25 applies bleeding on rolls up to 25, and a chance of 0 never
        // applies it.
        float randomChance = Random.Range(1f, 100f);
        if (randomChance <= chance)
        {
            enemyHealth.ApplyBleedingStatus(duration, damage);
        }
    }

    public void SetChance(float newChance)
    {
        this.chance = newChance;
    }

    public void SetDuration(float newDuration)
    {
        this.duration = newDuration;
    }

    public void SetDamage(float newDamage)
    {
        this.damage = newDamage;
    }
}
