/*
 * Each enemy entering the trigger gets a roll that may start bleeding damage and show a Bleeding
 * mark for the same duration, unless it is already marked.
 */
using UnityEngine;

public class BleedingStatusEffectSource : MonoBehaviour
{
    [SerializeField] private float bleedDuration = 3f;
    [SerializeField] private float damageAmount = 5f;
    [SerializeField] private float damagePrequency = 0.5f;
    [SerializeField] private float chance = 100f;

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.GetComponent<EnemyHealth>())
        {
            EnemyHealth enemyHealth = other.gameObject.GetComponent<EnemyHealth>();
            TryApplyBleedingEffect(enemyHealth);
        }
    }

    public void TryApplyBleedingEffect(EnemyHealth enemyHealth)
    {
        // Unity names instantiated copies with "(Clone)", so this finds a spawned mark; while it
        // exists bleeding is neither restarted nor extended.
        if (enemyHealth != null && enemyHealth.gameObject.transform.Find("MarkBleeding(Clone)"))
        {
            return;
        }

        // chance is a percent: 100 always passes, and 25 passes for rolls from 0 to 25.
        if (Random.Range(0f, 100f) <= chance)
        {
            enemyHealth.ShowMarkForDuration("Bleeding", bleedDuration);
            enemyHealth.BleedingStatusEffect(bleedDuration, damageAmount, damagePrequency);
        }
    }

    public void SetChance(float newChance)
    {
        chance = newChance;
    }

    public void SetDuration(float newDuration)
    {
        bleedDuration = newDuration;
    }

    public void SetDamage(float newDamage)
    {
        damageAmount = newDamage;
    }
}
