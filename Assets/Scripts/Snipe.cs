/*
 * Fires a single charged arrow from the bow. UseSkill resolves the upgrades, then
 * ShootArrowRoutine plays a charge effect on the Bow(Clone) object while the player is held in
 * place for chargeTime. It then triggers the bow's Fire animation and spawns an arrow whose
 * pass-through count, range, bleed and weak chances and damage come from the upgrade values. The
 * damage may be raised by a critical roll, and the player gets knocked back from a point along the
 * aim direction.
 */
using UnityEngine;
using System.Collections;

public class Snipe : Skill
{
    [SerializeField]
    private GameObject arrowPrefab;
    [SerializeField]
    private GameObject animPrefab;
    [SerializeField]
    private WeaponInfo weaponInfo;
    /// <summary>
    /// Percentage handed to the arrow's DamageSource as its damage; rangePercentage adds that share
    /// of the bow's weaponRange.
    /// </summary>
    [SerializeField]
    private float damageSourceSkillPercentage = 500f;
    [SerializeField]
    private float rangePercentage = 100f;
    [SerializeField]
    private float chargeTime = 2f;
    [SerializeField]
    private float knockBackThrust = 5f;
    [SerializeField] 
    private int precisionLevel,piercingArrowheadLevel,debilitatingShotLevel;

    private int passThroughEnemies = 2;
    private float bleedStatusChance = 10f;
    private float weakStatusChance = 10f;
    private float criticalHitChance;
    private float criticalDamageAddition;
    /// <summary>
    /// Animator parameter hashed once for the bow's Fire trigger.
    /// </summary>
    private readonly int FIRE_HASH = Animator.StringToHash("Fire");

    protected override void Update() {
        base.Update();
        UpdateCooldownText("Bow(Clone)");
    }
    public override void UseSkill()
    {
        base.UseSkill();
        CheckForUpgradeLevels();
        StartCoroutine(ShootArrowRoutine());
    }

    private IEnumerator ShootArrowRoutine()
    {
        // The bow is found by its clone name, so the spawned bow must be in the scene when the
        // skill fires.
        GameObject bow = GameObject.Find("Bow(Clone)");

        GameObject anim = Instantiate(animPrefab, bow.transform.position, ActiveWeapon.Instance.transform.rotation, bow.transform);
        // The charge effect is parented to the bow and turned a further -90 degrees on its local z
        // axis.
        anim.transform.localRotation = Quaternion.Euler(anim.transform.localRotation.eulerAngles.x, anim.transform.localRotation.eulerAngles.y, anim.transform.localRotation.eulerAngles.z - 90f);

        // The stop and the wait share chargeTime, so the player can move again as the arrow
        // leaves.
        PlayerController.Instance.StopPlayerForDuration(chargeTime);
        yield return new WaitForSeconds(chargeTime);

        Destroy(anim);
        PlayerController.Instance.InSkill = false;

        bow.GetComponent<Animator>().SetTrigger(FIRE_HASH);
        float damage = CalculateCriticalDamage();

        // Spawn the arrow
        GameObject arrow = Instantiate(
            arrowPrefab, 
            ActiveWeapon.Instance.transform.position, 
            ActiveWeapon.Instance.transform.rotation
        );

        // Set parameters from the Snipe class
        arrow.GetComponent<Projectile>().UpdatePassThroughEnemies(passThroughEnemies);
        // Range grows by rangePercentage of weaponRange: with range 10 and 100 percent it becomes
        // 10 + 10 / 100 × 100 = 20.
        arrow.GetComponent<Projectile>().UpdateProjectileRange(weaponInfo.weaponRange + (weaponInfo.weaponRange / 100) * rangePercentage);
        arrow.GetComponent<BleedingStatusEffectSource>().SetChance(bleedStatusChance);
        arrow.GetComponent<WeakStatusEffectSource>().SetChance(weakStatusChance);
        arrow.GetComponent<DamageSource>().SetDamage(damage);

        KnockBack playerKnockback = PlayerController.Instance.GetComponent<KnockBack>();
        if (playerKnockback != null)
        {
            Vector3 aimDirection = (Camera.main.ScreenToWorldPoint(Input.mousePosition) - PlayerController.Instance.transform.position).normalized;
            // The recoil source is one unit ahead of the player along the aim, between the player
            // and the mouse.
            Vector3 recoilSourcePosition = PlayerController.Instance.transform.position + aimDirection;

            GameObject tempKnockBackPosition = new GameObject("TempKnockBackPosition");
            tempKnockBackPosition.transform.position = recoilSourcePosition;
            playerKnockback.GetKnockedBack(tempKnockBackPosition.transform, knockBackThrust);
            // The helper object only hands GetKnockedBack a Transform and is removed right after
            // the call.
            Destroy(tempKnockBackPosition);
        }
        else
        {
            Debug.LogError("KnockBack component not found on PlayerController.");
        }
    }

    /// <summary>
    /// A roll in 0-100 at or below criticalHitChance adds criticalDamageAddition: at precision 1
    /// that is 500 + 250 = 750 with a 7.5 percent chance, and at level 3 it is 500 + 500 = 1000
    /// with 15 percent.
    /// </summary>
    private float CalculateCriticalDamage() {
        if (Random.Range(0f,100f) <= criticalHitChance) {
            return damageSourceSkillPercentage + criticalDamageAddition;
        } else {
            return damageSourceSkillPercentage;
        }
    }

    private void CheckForUpgradeLevels()
    {
        switch (precisionLevel) {
            case 0:
                criticalHitChance = 0f;
                break;
            case 1:
                criticalHitChance = 7.5f;
                criticalDamageAddition = damageSourceSkillPercentage / 2;
                break;
            case 2:
                criticalHitChance = 15f;
                criticalDamageAddition = damageSourceSkillPercentage / 2;
                break;
            case 3:
                criticalHitChance = 15f;
                criticalDamageAddition = damageSourceSkillPercentage;
                break;
            default:
                criticalHitChance = 0f;
                break;
        }

        // Piercing arrowhead gives pass-through 2 at level 0 up to 5 at level 3; levels outside
        // 0-3 are treated as 0.
        switch (piercingArrowheadLevel) {
            case 0:
                passThroughEnemies = 2;
                break;
            case 1: 
                passThroughEnemies = 3;
                break;
            case 2:
                passThroughEnemies = 4;
                break;
            case 3:
                passThroughEnemies = 5;
                break;
            default:
                passThroughEnemies = 2;
                break;
        }

        // Bleed and weak chances move together, 10 points per level from 10 to 40.
        switch (debilitatingShotLevel) {
            case 0:
                bleedStatusChance = 10f;
                weakStatusChance = 10f;
                break;
            case 1: 
                bleedStatusChance = 20f;
                weakStatusChance = 20f;
                break;
            case 2:
                bleedStatusChance = 30f;
                weakStatusChance = 30f;
                break;
            case 3:
                bleedStatusChance = 40f;
                weakStatusChance = 40f;
                break;
            default:
                bleedStatusChance = 10f;
                weakStatusChance = 10f;
                break;
        }
    }

    /// <summary>
    /// Only copies the levels; CheckForUpgradeLevels turns them into values at the next UseSkill.
    /// </summary>
    protected override void UpdateUpgradeLevels()
    {
        base.UpdateUpgradeLevels();
        precisionLevel = upgradeOneLevel;
        piercingArrowheadLevel = upgradeTwoLevel;
        debilitatingShotLevel = upgradeThreeLevel;
    }
}
