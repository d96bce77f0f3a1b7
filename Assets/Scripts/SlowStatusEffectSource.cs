/*
 * When an object with EnemyHealth enters this trigger and the duration is positive, rolls the
 * chance and, on success, slows that enemy for the set duration.
 */
using UnityEngine;

public class SlowStatusEffectSource : MonoBehaviour
{
    [SerializeField] private float duration = 5f;
    /// <summary>
    /// A percentage. The roll is a float from 0 to 100 and passes when it is at most this value, so
    /// 100 always applies and 25 applies about one time in four.
    /// </summary>
    [SerializeField] private float chance = 100;

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.GetComponent<EnemyHealth>() && duration > 0)
        {
            EnemyHealth enemyHealth = other.gameObject.GetComponent<EnemyHealth>();
            TryApplyEffect(enemyHealth);
        }
    }

    private void TryApplyEffect(EnemyHealth enemyHealth)
    {
        float randomChance = Random.Range(0f, 100f);

        // Update Check Description.cs if any changes were made here
        if (randomChance <= chance)
        {
            enemyHealth.SlowStatusEffect(duration);
        }
    }

    public void SetChance(float newChance) {chance = newChance;}

    public void SetDuration(float newDuration) {duration = newDuration;}
}
