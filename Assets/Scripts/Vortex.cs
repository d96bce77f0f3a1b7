/*
 * A staff skill that places a vortex at the mouse. Once per second it may weaken or damage the
 * enemies inside, and the vortex is destroyed after the duration. Each use maps upgrade levels to
 * weak chance, extra slow time and damage chance. Then it starts two coroutines, one for the ticks
 * and one for the destroy. Both coroutines act on the vortex field as it stands when they run, not
 * on a copy.
 */
using System.Collections;
using UnityEngine;

public class Vortex : Skill
{
    [SerializeField] private GameObject vortexPrefab;
    [SerializeField] private int exhaustingPullLevel;
    [SerializeField] private int strongGravityLevel;
    [SerializeField] private int crushingPressureLevel;
    /// <summary>
    /// Damage of each successful tick roll, in the units EnemyHealth.TakeDamage takes.
    /// </summary>
    private float damage = 50f;
    [SerializeField] public float duration;
    private GameObject vortex;
    private float weakChance;
    private float slowDuration;
    private float damageChance;

    protected override void Update()
    {
        base.Update();
        UpdateCooldownText("Staff(Clone)");
    }

    public override void UseSkill()
    {
        base.UseSkill();
        CheckForUpgradeLevels();
        CreateVortex();
    }

    private void CreateVortex()
    {
        Vector3 mousePos = Input.mousePosition;
        mousePos.z = Camera.main.transform.position.y;
        Vector3 worldMousePos = Camera.main.ScreenToWorldPoint(mousePos);
        worldMousePos.z = 0;

        vortex = Instantiate(vortexPrefab, worldMousePos, Quaternion.identity);
        vortex.GetComponent<WeakStatusEffectSource>().SetChance(weakChance);
        // The slow lasts the vortex duration plus the upgrade bonus. Example: duration 5 at level
        // 1 gives 8 seconds. At level 0 the prefab's own slow setting is left alone.
        if (strongGravityLevel > 0 && slowDuration > 0f)
        {
            vortex.GetComponent<SlowStatusEffectSource>().SetDuration(duration + slowDuration);
        }

        StartCoroutine(CalculationRoutine());
        StartCoroutine(DestroyRoutine());
    }

    private void CalculateWeakChance()
    {
        // Gets enemies from the tracker of objects inside the trigger. The weak effect then rolls
        // its own chance per enemy.
        foreach (GameObject enemy in vortex.GetComponent<TriggerColliderTracker>().GetObjectsWithComponent<EnemyAI>())
        {
            vortex.GetComponent<WeakStatusEffectSource>().TryApplyStatus(enemy.GetComponent<EnemyAI>());
        }
    }

    private void CalculateDamageChance()
    {
        if (vortex == null)
        {
            return;
        }

        foreach (GameObject enemy in vortex.GetComponent<TriggerColliderTracker>().GetObjectsWithComponent<EnemyAI>())
        {
            // damageChance is a percent. At level 2, roughly one roll in ten deals damage.
            if (Random.Range(0, 100f) <= damageChance)
            {
                enemy.GetComponent<EnemyHealth>().TakeDamage(damage, false);
            }
        }
    }

    /// <summary>
    /// Ticks happen while i is below duration − 1. Duration 5 gives 4 ticks, at 1 to 4 seconds.
    /// Duration 5.5 gives 5 ticks, the last at 5 seconds, before the destroy at 5.5.
    /// </summary>
    private IEnumerator CalculationRoutine()
    {
        for (int i = 0; i < (duration - 1f); i++)
        {
            yield return new WaitForSeconds(1f);
            CalculateWeakChance();
            CalculateDamageChance();
        }
    }

    private IEnumerator DestroyRoutine()
    {
        yield return new WaitForSeconds(duration);
        Destroy(vortex);
    }

    /// <summary>
    /// Levels 0 to 3 give a weak chance of 0, 7.5, 15 or 22.5 percent, extra slow of 0, 3, 4 or 5
    /// seconds, and damage chance of 0, 5, 10 or 15 percent. Other levels use the level-0 values.
    /// </summary>
    private void CheckForUpgradeLevels()
    {
        switch (exhaustingPullLevel)
        {
            case 0:
                weakChance = 0f;
                break;
            case 1:
                weakChance = 7.5f;
                break;
            case 2:
                weakChance = 15f;
                break;
            case 3:
                weakChance = 22.5f;
                break;
            default:
                weakChance = 0f;
                break;
        }

        switch (strongGravityLevel)
        {
            case 0:
                slowDuration = 0f;
                break;
            case 1:
                slowDuration = 3f;
                break;
            case 2:
                slowDuration = 4f;
                break;
            case 3:
                slowDuration = 5f;
                break;
            default:
                slowDuration = 0f;
                break;
        }

        switch (crushingPressureLevel)
        {
            case 0:
                damageChance = 0f;
                break;
            case 1:
                damageChance = 5f;
                break;
            case 2:
                damageChance = 10f;
                break;
            case 3:
                damageChance = 15f;
                break;
            default:
                damageChance = 0f;
                break;
        }
    }

    protected override void UpdateUpgradeLevels()
    {
        base.UpdateUpgradeLevels();
        exhaustingPullLevel = upgradeOneLevel;
        strongGravityLevel = upgradeTwoLevel;
        crushingPressureLevel = upgradeThreeLevel;
    }
}
