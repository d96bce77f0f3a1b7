/*
 * Stuns whatever enters the trigger, if a chance roll succeeds. With againstEnemy set, it targets
 * objects with EnemyAI and also shows a "Stunned" mark on them; otherwise it targets the
 * PlayerController. When a Lightning component sits on the same object, each enemy is handled only
 * once, because the enemy is registered after its roll.
 */
using UnityEngine;

public class StunnedStatusEffectSource : MonoBehaviour
{
    [SerializeField] private bool againstEnemy = false;
    [SerializeField] private bool isSkill = false;
    [SerializeField] private float stunDuration;
    [SerializeField] private float chance = 100;

    /// <summary>
    /// In the editor, marking this as a skill forces enemy targeting and a zero duration, so the
    /// real duration has to come from SetDuration.
    /// </summary>
    private void OnValidate()
    {
        if (isSkill == true)
        {
            stunDuration = 0;
            againstEnemy = true;
        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (againstEnemy && other.gameObject.GetComponent<EnemyAI>())
        {
            // if this comes from the lightning skill, skip enemies it has already hit
            Lightning lightningSkill = GetComponent<Lightning>();
            // Registration happens even when the roll fails, so each enemy gets one roll per
            // Lightning.
            if (lightningSkill != null && lightningSkill.HasHitEnemy(other.gameObject))
            {
                return;
            }

            EnemyAI enemyAI = other.gameObject.GetComponent<EnemyAI>();
            TryApplyStatus(enemyAI);

            if (lightningSkill != null)
            {
                lightningSkill.RegisterHitEnemy(other.gameObject);
            }
        }
        else if (!againstEnemy && other.gameObject.GetComponent<PlayerController>())
        {
            PlayerController player = other.gameObject.GetComponent<PlayerController>();
            TryApplyStatus(player);
        }
    }

    public void SetDuration(float duration)
    {
        stunDuration = duration;
    }

    private void TryApplyStatus(EnemyAI enemyAI)
    {
        float randomChance = Random.Range(0f, 100f);

        // Update Check Description.cs if any changes were made here
        if (randomChance <= chance)
        {
            // The enemy needs an EnemyHealth component as well as EnemyAI, because the mark is
            // shown through EnemyHealth.
            enemyAI.GetComponent<EnemyAI>().StunEnemy(stunDuration);
            enemyAI.GetComponent<EnemyHealth>().ShowMarkForDuration("Stunned", stunDuration);
        }
    }

    private void TryApplyStatus(PlayerController player)
    {
        float randomChance = Random.Range(0f, 100f);

        // Update Check Description.cs if any changes were made here
        if (randomChance <= chance)
        {
            player.GetComponent<PlayerController>().StunPlayer(stunDuration);
        }
    }

    public void SetChance(float newChance) {chance = newChance;}
}
