/*
 * Heals the player when the object carrying this component is destroyed, either by a fixed amount
 * or by a percentage of the starting health of the EnemyHealth on the same object.
 */
using UnityEngine;

public class HealPlayerOnDeath : MonoBehaviour
{

    [SerializeField] private float healAmount = 5f;
    [SerializeField] private bool healBasedOnEnemyHealth = false;
    [SerializeField] private float healPercentage = 0f;

    private void OnValidate()
    {
        if (healBasedOnEnemyHealth)
        {
            // Example: starting health 40 and healPercentage 25 give 40 / 100 * 25 = 10; dividing
            // by 100f keeps the result in floating point.
            healAmount = gameObject.GetComponent<EnemyHealth>().GetStartingHealth() / 100f * healPercentage;
        }
        else
        {
            healPercentage = 0f;
        }
    }

    private void OnDestroy()
    {
        Singleton<PlayerHealth>.Instance.HealPlayer(healAmount);
    }

    public void SetHealAmount(float healAmount)
    {
        this.healAmount = healAmount;
    }

    public void SetHealAmount(bool healBasedOnEnemyHealth, float healPercentage)
    {
        if (healBasedOnEnemyHealth)
        {
            healAmount = gameObject.GetComponent<EnemyHealth>().GetStartingHealth() / 100f * healPercentage;
        }
    }
}
