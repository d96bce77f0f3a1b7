/*
 * Uses the same roll as the bleeding source but for burning: an enemy entering the trigger gets
 * the Burning mark and damage over time unless it is already marked.
 */
using UnityEngine;

public class BurningStatusEffectSource : MonoBehaviour
{
    [SerializeField] private float burnDuration = 3f;
    [SerializeField] private float damageAmount = 5f;
    [SerializeField] private float damagePrequency = 0.5f;
    [SerializeField] private float chance = 100f;

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.GetComponent<EnemyHealth>())
        {
            EnemyHealth enemyHealth = other.gameObject.GetComponent<EnemyHealth>();
            TryApplyBurningEffect(enemyHealth);
        }
    }

    private void TryApplyBurningEffect(EnemyHealth enemyHealth)
    {
        // Skips enemies with a spawned "MarkBurning(Clone)" child, so an active burn is neither
        // stacked nor extended.
        if (enemyHealth != null && enemyHealth.gameObject.transform.Find("MarkBurning(Clone)"))
        {
            return;
        }

        if (Random.Range(0f, 100f) <= chance)
        {
            enemyHealth.ShowMarkForDuration("Burning", burnDuration);
            enemyHealth.BurningStatusEffect(burnDuration, damageAmount, damagePrequency);
        }
    }

    /// <summary>
    /// Only chance can be changed from code here; duration and damage keep their Inspector values.
    /// </summary>
    public void SetChance(float newChance)
    {
        chance = newChance;
    }
}
