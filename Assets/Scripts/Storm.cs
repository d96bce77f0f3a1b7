/*
 * A staff skill that drops a storm area at the mouse and strikes random points inside it for the
 * duration. Each use first turns the three upgrade levels into strike count, stun length and
 * static damage. Then it spawns the bounds object and runs a strike loop coroutine. Each strike
 * gets a short collider window from its own coroutine. The upgrade fields are synced from the
 * Skill base through UpdateUpgradeLevels.
 */
using System.Collections;
using UnityEngine;

public class Storm : Skill
{
    [SerializeField] private GameObject boundsPrefab;
    [SerializeField] private GameObject lightningPrefab;
    [SerializeField] private float duration = 6f;
    [SerializeField] private float strikeFrequency = 1f;
    [SerializeField] private int intensifiedTempestLevel;
    [SerializeField] private int thunderstruckLevel;
    [SerializeField] private int overchangeLevel;
    [SerializeField] private float colliderActivationDelay = 0.05f;
    [SerializeField] private float colliderActiveDuration = 0.09f;
    private int numberOfLightnings;
    private float stunDuration;
    private float staticElectricityDamage;

    protected override void Update()
    {
        base.Update();
        // The staff object's name is used so the label only updates while the staff is held.
        UpdateCooldownText("Staff(Clone)");
    }

    public override void UseSkill()
    {
        base.UseSkill();
        // Levels are turned into values at cast time. A storm already running keeps its strike
        // count until the next cast.
        CheckForUpgradeLevels();
        SpawnStorm();
    }

    private void SpawnStorm()
    {
        Vector3 mousePos = Input.mousePosition;
        // Sets the camera's y as the depth for the screen-to-world conversion. The result is then
        // flattened onto z = 0.
        mousePos.z = Camera.main.transform.position.y;
        Vector3 worldMousePos = Camera.main.ScreenToWorldPoint(mousePos);
        worldMousePos.z = 0;

        GameObject bounds = Instantiate(boundsPrefab, worldMousePos, Quaternion.identity);
        Renderer renderer = bounds.GetComponent<Renderer>();

        // Without a Renderer no strikes happen, but the bounds object is still destroyed after the
        // duration.
        if (renderer != null)
        {
            Bounds stormBounds = renderer.bounds;
            StartCoroutine(SpawnLightningWithinBounds(stormBounds));
        }

        Destroy(bounds, duration);
        // Clears the in-skill flag that CanUseSkill set for duration skills right away, without
        // waiting for the storm to end.
        Singleton<PlayerController>.Instance.InSkill = false;
    }

    private IEnumerator SpawnLightningWithinBounds(Bounds bounds)
    {
        float elapsedTime = 0f;

        // elapsedTime grows only by strikeFrequency. With duration 6 and frequency 1, waves start
        // at 0 to 5 seconds, so 6 waves. At level 0 that is 2 strikes each, 12 in total.
        while (elapsedTime < duration)
        {
            for (int i = 0; i < numberOfLightnings; i++)
            {
                Vector3 randomPosition = new Vector3(
                    Random.Range(bounds.min.x, bounds.max.x),
                    Random.Range(bounds.min.y, bounds.max.y),
                    bounds.center.z
                );

                GameObject newLightning = Instantiate(lightningPrefab, randomPosition, Quaternion.identity);
                // Static damage is set only when the third upgrade has a level. Stun duration is
                // always set, and is 0 at level 0.
                if (overchangeLevel > 0)
                {
                    newLightning.GetComponent<StaticElectricityStatusEffectSource>().SetDamage(staticElectricityDamage);
                }
                newLightning.GetComponent<StunnedStatusEffectSource>().SetDuration(stunDuration);

                // About half of the strikes are mirrored. The x scale is set to -1 outright, not
                // flipped from its current sign.
                if (Random.value > 0.5f)
                {
                    Vector3 scale = newLightning.transform.localScale;
                    scale.x = -1;
                    newLightning.transform.localScale = scale;
                }

                StartCoroutine(HandleLightningCollider(newLightning));
            }

            yield return new WaitForSeconds(strikeFrequency);
            elapsedTime += strikeFrequency;
        }
    }

    /// <summary>
    /// The collider is on from 0.05 to 0.14 seconds after the spawn with the default values. A
    /// strike with no Collider2D is left alone.
    /// </summary>
    private IEnumerator HandleLightningCollider(GameObject lightning)
    {
        Collider2D collider = lightning.GetComponent<Collider2D>();
        if (collider != null)
        {
            yield return new WaitForSeconds(colliderActivationDelay);
            collider.enabled = true;
            yield return new WaitForSeconds(colliderActiveDuration);
            collider.enabled = false;
        }
    }

    /// <summary>
    /// Levels 0 to 3 map to 2 to 5 strikes per wave, a stun of 0, 2, 3 or 4 seconds, and static
    /// damage of 0, 20, 30 or 40. Levels outside that range use the level-0 values.
    /// </summary>
    private void CheckForUpgradeLevels()
    {
        switch (intensifiedTempestLevel)
        {
            case 0:
                numberOfLightnings = 2;
                break;
            case 1:
                numberOfLightnings = 3;
                break;
            case 2:
                numberOfLightnings = 4;
                break;
            case 3:
                numberOfLightnings = 5;
                break;
            default:
                numberOfLightnings = 2;
                break;
        }

        switch (thunderstruckLevel)
        {
            case 0:
                stunDuration = 0f;
                break;
            case 1:
                stunDuration = 2f;
                break;
            case 2:
                stunDuration = 3f;
                break;
            case 3:
                stunDuration = 4f;
                break;
            default:
                stunDuration = 0f;
                break;
        }

        switch (overchangeLevel)
        {
            case 0:
                staticElectricityDamage = 0f;
                break;
            case 1:
                staticElectricityDamage = 20f;
                break;
            case 2:
                staticElectricityDamage = 30f;
                break;
            case 3:
                staticElectricityDamage = 40f;
                break;
            default:
                staticElectricityDamage = 0f;
                break;
        }
    }

    protected override void UpdateUpgradeLevels()
    {
        base.UpdateUpgradeLevels();
        intensifiedTempestLevel = upgradeOneLevel;
        thunderstruckLevel = upgradeTwoLevel;
        overchangeLevel = upgradeThreeLevel;
    }
}
