/*
 * A staff skill that teleports the player to the mouse and leaves stunning lightning at both ends.
 * Each use first maps the three upgrade levels to cooldown refund, strike counts and static
 * damage. Strikes at the starting position are spawned before the player moves, and strikes at the
 * target after that. Every strike gets the same stun, cooldown-decrease and static-damage values,
 * plus its own collider window.
 */
using System.Collections;
using UnityEngine;

public class StormStep : Skill
{
    [SerializeField] private GameObject lightningPrefab;
    [SerializeField] private float stunDuration = 3f;
    [SerializeField] private float colliderActivationDelay = 0.05f;
    [SerializeField] private float colliderActiveDuration = 0.5f;
    [SerializeField] private int rechargeLevel;
    [SerializeField] private int masterOfLightningLevel;
    [SerializeField] private int overchargeLevel;
    /// <summary>
    /// Starts at 1 so a target strike exists even before the first upgrade check.
    /// numberOfOldPosLightnings starts at 0.
    /// </summary>
    private int numberOfNewPosLightnings = 1;
    private float cooldownDecrease;
    private float staticDamage;
    private int numberOfOldPosLightnings;

    protected override void Update()
    {
        base.Update();
        UpdateCooldownText("Staff(Clone)");
    }

    public override void UseSkill()
    {
        base.UseSkill();
        CheckForUpgradeLevels();
        Teleport();
    }

    private void Teleport()
    {
        // The same conversion as the other mouse-aimed skills: depth from the camera's y, then z
        // flattened to 0.
        Vector3 mousePos = Input.mousePosition;
        mousePos.z = Camera.main.transform.position.y;
        Vector3 worldMousePos = Camera.main.ScreenToWorldPoint(mousePos);
        worldMousePos.z = 0;

        // The player's position is read on every pass, before the move at the end, so these
        // strikes land where the player stood.
        for (int i = 0; i < numberOfOldPosLightnings; i++)
        {
        Vector3 oldPlayerPosition = Singleton<PlayerController>.Instance.transform.position;
            // The first strike sits exactly on the spot. Later ones are offset by up to 1.5 units
            // on x and y.
            if (i > 0)
            {
                float offsetX = Random.Range(-1.5f, 1.5f);
                float offsetY = Random.Range(-1.5f, 1.5f);
                oldPlayerPosition += new Vector3(offsetX, offsetY, 0f);
            }
            GameObject newOldLightning = Instantiate(lightningPrefab, oldPlayerPosition, Quaternion.identity);
            newOldLightning.GetComponent<StunnedStatusEffectSource>().SetDuration(stunDuration);
            // Every prefab used here needs the stun, cooldown-decrease and static-electricity
            // components.
            newOldLightning.GetComponent<DecreaseCooldownPerEnemy>().SetCooldownDecreaseAmount(cooldownDecrease);
            newOldLightning.GetComponent<StaticElectricityStatusEffectSource>().SetDamage(staticDamage);
            StartCoroutine(HandleLightningCollider(newOldLightning));
        }

        for (int i = 0; i < numberOfNewPosLightnings; i++)
        {
            Vector3 newPlayerPosition = worldMousePos;
            if (i > 0)
            {
                float offsetX = Random.Range(-1.5f, 1.5f);
                float offsetY = Random.Range(-1.5f, 1.5f);
                newPlayerPosition += new Vector3(offsetX, offsetY, 0f);
            }
            GameObject newLightning = Instantiate(lightningPrefab, newPlayerPosition, Quaternion.identity);
            newLightning.GetComponent<StunnedStatusEffectSource>().SetDuration(stunDuration);
            newLightning.GetComponent<DecreaseCooldownPerEnemy>().SetCooldownDecreaseAmount(cooldownDecrease);
            newLightning.GetComponent<StaticElectricityStatusEffectSource>().SetDamage(staticDamage);
            StartCoroutine(HandleLightningCollider(newLightning));
        }

        // The move comes last, so both loops see the pre-teleport position.
        Singleton<PlayerController>.Instance.transform.position = worldMousePos;
    }

    /// <summary>
    /// With the defaults the collider is on from 0.05 to 0.55 seconds after the spawn, longer than
    /// Storm's strikes.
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
    /// Levels 0 to 3 give a cooldown decrease of 0, 0.1, 0.2 or 0.3 and static damage of 0, 10, 20
    /// or 30. Strike counts (target/start) are 1/0, 1/1, 2/1 and 2/2. Any other level falls back to
    /// the level-0 values.
    /// </summary>
    private void CheckForUpgradeLevels()
    {
        switch (rechargeLevel)
        {
            case 0:
                cooldownDecrease = 0f;
                break;
            case 1:
                cooldownDecrease = 0.1f;
                break;
            case 2:
                cooldownDecrease = 0.2f;
                break;
            case 3:
                cooldownDecrease = 0.3f;
                break;
            default:
                cooldownDecrease = 0f;
                break;
        }

        switch (masterOfLightningLevel)
        {
            case 0:
                numberOfNewPosLightnings = 1;
                numberOfOldPosLightnings = 0;
                break;
            case 1:
                numberOfNewPosLightnings = 1;
                numberOfOldPosLightnings = 1;
                break;
            case 2:
                numberOfNewPosLightnings = 2;
                numberOfOldPosLightnings = 1;
                break;
            case 3:
                numberOfNewPosLightnings = 2;
                numberOfOldPosLightnings = 2;
                break;
            default:
                numberOfNewPosLightnings = 1;
                numberOfOldPosLightnings = 0;
                break;
        }

        switch (overchargeLevel)
        {
            case 0:
                staticDamage = 0f;
                break;
            case 1:
                staticDamage = 10f;
                break;
            case 2:
                staticDamage = 20f;
                break;
            case 3:
                staticDamage = 30f;
                break;
            default:
                staticDamage = 0f;
                break;
        }
    }

    protected override void UpdateUpgradeLevels()
    {
        base.UpdateUpgradeLevels();
        rechargeLevel = upgradeOneLevel;
        masterOfLightningLevel = upgradeTwoLevel;
        overchargeLevel = upgradeThreeLevel;
    }
}
