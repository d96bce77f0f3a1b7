/*
 * Gives enemies entering the trigger a weak status for duration seconds, with chance as a
 * percentage. The roll runs from 0 to 100 inclusive and passes when it is at most chance, so 100
 * always applies and 25 applies about a quarter of the time.
 */
using UnityEngine;

public class WeakStatusEffectSource : MonoBehaviour
{
    [SerializeField] private float duration = 5f;
    [SerializeField] private float chance = 100f;

    private void OnTriggerEnter2D(Collider2D other)
    {
        EnemyAI enemyAI = other.gameObject.GetComponent<EnemyAI>();
        if (enemyAI != null)
        {
            TryApplyStatus(enemyAI);
        }
    }

    public void TryApplyStatus(EnemyAI enemyAI)
    {
        if (Random.Range(0f, 100f) <= chance)
        {
            enemyAI.ApplyWeakStatus(duration);
        }
    }

    public void SetChance(float newChance)
    {
        chance = newChance;
    }

    public void SetDuration(float newDuration)
    {
        duration = newDuration;
    }
}
