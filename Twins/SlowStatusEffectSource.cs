using UnityEngine;

/// <summary>
/// Chance and duration can be set at runtime; slowRate stays at its inspector value of 0.25.
/// </summary>
public class SlowStatusEffectSource : MonoBehaviour
{
    // the enemy is innicted with the slow status effect from Unit ToBeAttacked upon collison
    // ToBeAttacked is the Player, enemy, or other unit
    // source has a chance to apply the corresponding status effect to the toBeAttacked unit
    // source has a chance to apply more based on current upgrades
    [SerializeField] private float chance = 0f;
    [SerializeField] private float duration = 2;
    [SerializeField] private float slowRate = 0.25f;

    public void SetChance(float newChance)
    {
        this.chance = newChance;
    }

    /// <summary>
    /// Only replaces the stored duration; it does not touch any slow already running.
    /// </summary>
    public void SetDuration(float newDuration)
    {
        this.duration = newDuration;
    }
}
