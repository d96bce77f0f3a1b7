/*
 * Deals repeated damage to every enemy that has an EnemyHealth and is inside this object's 2D
 * trigger. The trigger callbacks keep the set of enemies present. Update starts one damage
 * coroutine for each enemy not yet in the coroutine map. When an enemy leaves the trigger, its
 * coroutine is stopped and its map entry is removed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DamageOverTimeSource : MonoBehaviour
{
    /// <summary>
    /// Chooses between a percentage of the current weapon's damage and a flat amount per tick.
    /// </summary>
    [SerializeField] private bool isSkill = false;
    [SerializeField] private float skillDamagePercentage = 0f;
    [SerializeField] private float nonSkillDamageAmount = 10f;
    [SerializeField] private float damageInterval = 1f;     // Interval između odlaganja štete

    /// <summary>
    /// This one field is shared by all running coroutines, and each coroutine start recomputes it,
    /// so every enemy is hit with the most recently computed value.
    /// </summary>
    private float damageAmount;
    private Dictionary<Collider2D, Coroutine> activeCoroutines = new Dictionary<Collider2D, Coroutine>();
    private HashSet<Collider2D> enemiesInTrigger = new HashSet<Collider2D>();

    /// <summary>
    /// In the editor, this zeroes whichever damage field the current isSkill mode leaves unused.
    /// </summary>
    private void OnValidate()
    {
        if (!isSkill)
        {
            skillDamagePercentage = 0f;
        }
        else
        {
            nonSkillDamageAmount = 0f;
        }
    }
    private void Update()
    {
        foreach (Collider2D enemy in enemiesInTrigger)
        {
            // The map check keeps one coroutine per collider, and the null check skips colliders
            // destroyed while inside the trigger.
            if (enemy != null && enemy.GetComponent<EnemyHealth>() != null && !activeCoroutines.ContainsKey(enemy))
            {
                Coroutine damageCoroutine = StartCoroutine(ApplyDamageOverTime(enemy));
                activeCoroutines.Add(enemy, damageCoroutine);
            }
        }
    }
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.GetComponent<EnemyHealth>())
        {
            enemiesInTrigger.Add(other);
        }
    }
    private void OnTriggerExit2D(Collider2D other)
    {
        if (other.gameObject.GetComponent<EnemyHealth>())
        {
            enemiesInTrigger.Remove(other);

            if (activeCoroutines.ContainsKey(other))
            {
                StopCoroutine(activeCoroutines[other]);
                activeCoroutines.Remove(other);
            }
        }
    }

    /// <summary>
    /// Writes into whichever field isSkill selects, and only coroutines started afterwards pick up
    /// the new value.
    /// </summary>
    public void SetDamage(float damage, bool isSkillDamage)
    {
        if (isSkill)
        {
            skillDamagePercentage = damage;
        }
        else
        {
            nonSkillDamageAmount = damage;
        }
    }
    private IEnumerator ApplyDamageOverTime(Collider2D enemy)
    {
        if (isSkill)
        {
            // For example, with weapon damage 20 and a percentage of 50, damage is 20 / 100 * 50 =
            // 10 per tick.
            float weaponDamage = (Singleton<ActiveWeapon>.Instance.CurrentActiveWeapon as IWeapon).GetWeaponInfo().weaponDamage;
            damageAmount = (weaponDamage / 100f) * skillDamagePercentage;
        }
        else
        {
            damageAmount = nonSkillDamageAmount;
        }
        EnemyHealth enemyHealth = enemy.GetComponent<EnemyHealth>();

        // The loop ends once the EnemyHealth is destroyed, which Unity's null comparison reports,
        // or when OnTriggerExit2D stops the coroutine.
        while (enemyHealth != null)
        {
            // Primenjuje štetu na neprijatelja
            enemyHealth.TakeDamage(damageAmount, false);
            // Čeka određeno vreme pre sledeće štete
            yield return new WaitForSeconds(damageInterval);
        }
    }
}
