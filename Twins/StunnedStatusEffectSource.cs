using UnityEngine;

/// <summary>
/// Unlike the other sources this one starts with a chance of 2, not 0.
/// </summary>
public class StunnedStatusEffectSource : MonoBehaviour
{
    // the enemy is innicted with the stunned status effect from Unit ToBeAttacked upon collison
    // ToBeAttacked is the Player, enemy, or other unit
    // source has a chance to apply the corresponding status effect to the toBeAttacked unit
    // source has a chance to apply more based on current upgrades
    [SerializeField] private float chance = 2f;
    [SerializeField] private float duration = 2f;
    [SerializeField] private float stunSpeedRate = 0.4999f;

    /// <summary>
    /// Only the stored duration and chance change; stunSpeedRate stays at its inspector value.
    /// </summary>
    public void SetDuration(float duration)
    {
        this.duration = duration;
    }

    public void SetChance(float newChance)
    {
        this.chance = newChance;
    }
}
