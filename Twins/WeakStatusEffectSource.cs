using UnityEngine;

public class WeakStatusEffectSource : MonoBehaviour
{
    // the enemy is innicted with the weak status effect from Unit ToBeAttacked upon collison
    // ToBeAttacked is the Player, enemy, or other unit
    // source has a chance to apply the corresponding status effect to the toBeAttacked unit
    // source has a chance to apply more based on current upgrades
    [SerializeField] private float chance = 0f;
    [SerializeField] private float duration = 60;

    // apply the weak effect to the toBeAttacked entity based on chance
    public void TryApplyStatus(EnemyAI enemyAI)
    {
        // Chance is a percentage checked against a roll from 1 to 100; a chance of 0 never applies
        // the status.
        float randomNumber = Random.Range(1f, 100f);
        if (randomNumber <= chance)
        {
            // Sets the duration before recalculating damage, so the new damage uses the new
            // duration; the orange mark shows for the same time.
            EnemyHealth enemyHealth = enemyAI.enemyHealth;
            enemyAI.SetWeakStatusEffectSourceDuration(duration);
            enemyHealth.CalculateNewWeakDamage();
            enemyAI.ShowMark("orange", duration);
        }
    }

    public void SetChance(float newChance)
    {
        this.chance = newChance;
    }

    /// <summary>
    /// Default duration is 60 seconds.
    /// </summary>
    public void SetDuration(float newDuration)
    {
        this.duration = newDuration;
    }
}
