/*
 * Curses any enemy with EnemyHealth that enters this trigger: it shows the curse mark for 999999
 * seconds, flags the enemy as cursed, and passes on the damage and life-leech percentages.
 * TimedExplosion and HealPlayerOnDeath, with a heal of 5, are added only when the enemy has
 * neither. Re-entering therefore refreshes the curse values without stacking components. The
 * setters affect only later entries, because the values are copied at entry time.
 */
using UnityEngine;

public class VampiricCurseSource : MonoBehaviour
{
    [SerializeField] private GameObject enemyExplosionPrefab;

    [SerializeField] private float cursedDamagePercentage = 5f;
    [SerializeField] private float cursedLifeLeechPercentage = 5f;

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.GetComponent<EnemyHealth>())
        {
            EnemyHealth enemyHealth = other.gameObject.GetComponent<EnemyHealth>();
            enemyHealth.ShowMarkForDuration("VampiricCurse", 999999f);
            enemyHealth.IsCursed = true;
            enemyHealth.SetCursedDamagePercentage(cursedDamagePercentage);
            enemyHealth.SetCursedLifeLeechPercentage(cursedLifeLeechPercentage);
            if (other.gameObject.GetComponent<TimedExplosion>() == null && other.gameObject.GetComponent<HealPlayerOnDeath>() == null)
            {
                other.gameObject.AddComponent<TimedExplosion>();
                other.gameObject.GetComponent<TimedExplosion>().SetExplosionPrefab(enemyExplosionPrefab);
                other.gameObject.AddComponent<HealPlayerOnDeath>();
                other.gameObject.GetComponent<HealPlayerOnDeath>().SetHealAmount(true, 5f);
            }
        }
    }

    public void SetCursedDamagePercentage(float newDamagePercentage)
    {
        cursedDamagePercentage = newDamagePercentage;
    }

    public void SetCursedLifeLeechPercentage(float newLifeLeechPercentage)
    {
        cursedLifeLeechPercentage = newLifeLeechPercentage;
    }
}
