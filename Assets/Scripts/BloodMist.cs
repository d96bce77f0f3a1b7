/*
 * Turns the player into a mist for a set time. UseSkill resolves the upgrade levels into effect
 * values, then BloodMistRoutine raises move speed and moves the player to a layer with no enemy
 * collisions. It also hides the player, the shadow and both daggers, and spawns the mist prefab as
 * a child of the player. A parallel CalculationRoutine tries bleeding on tracked enemies once per
 * second. After skillDuration the mist is stopped and destroyed, the sharp surprise upgrade may
 * fire a ring of daggers, and every change is undone.
 */
using System.Collections;
using UnityEngine;

public class BloodMist : Skill
{
    [SerializeField]
    private float playerMovementSpeedAddition = 1f;
    [SerializeField]
    private GameObject skillPrefab;
    [SerializeField]
    private GameObject daggerPrefab;
    [SerializeField]
    private int blindingDensityLevel, bloodlettingTouchLevel, sharpSurpriseLevel;
    [SerializeField]
    private int numberOfDaggers;
    [SerializeField]
    private float skillDuration;
    
    /// <summary>
    /// Mist instance shared by BloodMistRoutine and CalculationRoutine; the latter reads its
    /// tracker and bleeding source on each tick.
    /// </summary>
    private GameObject bloodMist;
    private int originalLayer;
    private const string NOCOLLISIONLAYER = "No Collision With Enemies";
    /// <summary>
    /// Filled by CheckForUpgradeLevels before the routine starts, then pushed into the mist and
    /// dagger instances.
    /// </summary>
    private float weakDuration;
    private float bleedChance;
    private float daggersBleedDuration;
    private int daggersPassThrough;

    protected override void Update() {
        base.Update();
        UpdateCooldownText("Daggers(Clone)");
    }

    public override void UseSkill()
    {
        base.UseSkill();
        // Levels are resolved on each use, so level changes made since the last cast take effect
        // at once.
        CheckForUpgradeLevels();
        // Skills stay disabled until the last lines of BloodMistRoutine, the only place here that
        // sets the flag back.
        PlayerController.Instance.SkillsEnabled = false;
        StartCoroutine(BloodMistRoutine());
    }

    private IEnumerator BloodMistRoutine()
    {
        // increase player movement speed
        (ActiveWeapon.Instance.CurrentActiveWeapon as IWeapon).GetWeaponInfo().AddModifier();
        (ActiveWeapon.Instance.CurrentActiveWeapon as IWeapon).GetWeaponInfo().playerMoveSpeed += playerMovementSpeedAddition;

        // disable collision and dashing
        originalLayer = PlayerController.Instance.gameObject.layer;
        // originalLayer is read just before the switch, so the restore near the end returns the
        // player to whatever layer it had.
        PlayerController.Instance.gameObject.layer = LayerMask.NameToLayer(NOCOLLISIONLAYER);
        PlayerController.Instance.DisableDashing();

        // disable daggers and player sprite render
        ActiveWeapon.Instance.CurrentActiveWeapon.gameObject.GetComponent<Daggers>().DoneAttackingAnimEvent();
        // The attack is ended through DoneAttackingAnimEvent first, then both dagger children are
        // found by name under the active weapon and switched off.
        GameObject currentActiveDagger = ActiveWeapon.Instance.CurrentActiveWeapon.gameObject;
        GameObject daggerOne = currentActiveDagger.transform.Find("DaggerOne").gameObject;
        GameObject daggerTwo = currentActiveDagger.transform.Find("DaggerTwo").gameObject;
        daggerOne.SetActive(false);
        daggerTwo.SetActive(false);

        SpriteRenderer playerSR = PlayerController.Instance.GetComponent<SpriteRenderer>();
        playerSR.enabled = false;
        // The shadow is found by scene object name, so an object named PlayerShadow must exist
        // when the skill fires.
        SpriteRenderer playerShadowSR = GameObject.Find("PlayerShadow").gameObject.GetComponent<SpriteRenderer>();
        playerShadowSR.enabled = false;

        // instantiate the blood mist and set variables
        bloodMist = Instantiate(skillPrefab, PlayerController.Instance.transform);
        // Weak duration runs from 0 at blinding density level 0 to 7 at level 3; bleed chance runs
        // from 0 to 25 with bloodletting touch level.
        bloodMist.GetComponent<WeakStatusEffectSource>().SetDuration(weakDuration);
        bloodMist.GetComponent<BleedingStatusEffectSource>().SetChance(bleedChance);

        // try to apply bleeding to enemies in the mist every second
        StartCoroutine(CalculationRoutine());

        // stop blood mist and destroy blood mist after the specified time
        yield return new WaitForSeconds(skillDuration);
        // The collider is turned off first so no new contacts occur while the STOP animation plays
        // for the extra second before Destroy; the whole routine lasts skillDuration + 1 seconds.
        bloodMist.GetComponent<CircleCollider2D>().enabled = false;
        bloodMist.GetComponent<Animator>().SetTrigger("STOP");
        yield return new WaitForSeconds(1f);
        Destroy(bloodMist);

        // if the sharp surprise upgrade is unlocked, shoot daggers
        if (sharpSurpriseLevel > 0) {
            // Daggers spawn at the player's position after the mist is gone, before the player is
            // made visible again.
            ShootDaggers();
        }

        // reset all variables
        PlayerController.Instance.gameObject.layer = originalLayer;
        PlayerController.Instance.EnableDashing();
        playerSR.enabled = true;
        playerShadowSR.enabled = true;
        daggerOne.SetActive(true);
        daggerTwo.SetActive(true);
        (ActiveWeapon.Instance.CurrentActiveWeapon as IWeapon).GetWeaponInfo().playerMoveSpeed -= playerMovementSpeedAddition;
        (ActiveWeapon.Instance.CurrentActiveWeapon as IWeapon).GetWeaponInfo().RemoveModifier();
        // InSkill is cleared only after the full routine, including the one-second fade.
        PlayerController.Instance.SkillsEnabled = true;
        PlayerController.Instance.InSkill = false;
    }

    /// <summary>
    /// Fires numberOfDaggers daggers evenly around a circle starting at angle 0 (world +x). With 8
    /// daggers angleStep is 45, so they leave at 0, 45, 90 … 315 degrees; with 3 they leave at 0,
    /// 120 and 240.
    /// </summary>
    private void ShootDaggers() {
        if (numberOfDaggers < 1) {
            return;
        }

        float angleStep = 360f / numberOfDaggers;
        float currentAngle = 0f;
        Vector3 spawnPosition = PlayerController.Instance.transform.position;

        for (int i = 0; i < numberOfDaggers; i++) {
            float daggerXPosition = Mathf.Cos(currentAngle * Mathf.Deg2Rad);
            float daggerYPosition = Mathf.Sin(currentAngle * Mathf.Deg2Rad); 

            Vector3 daggerDirection = new Vector3(daggerXPosition, daggerYPosition, 0).normalized;
            GameObject newDagger = Instantiate(daggerPrefab, spawnPosition, Quaternion.identity);
            newDagger.GetComponent<BleedingStatusEffectSource>().SetDuration(daggersBleedDuration);
            newDagger.GetComponent<Projectile>().UpdatePassThroughEnemies(daggersPassThrough);
            // Velocity is the unit direction vector; rotationZ from Atan2 turns each sprite to
            // face its flight, for example 90 for the dagger going straight up.
            newDagger.GetComponent<Rigidbody2D>().velocity = daggerDirection;
            float rotationZ = Mathf.Atan2(daggerYPosition, daggerXPosition) * Mathf.Rad2Deg;
            newDagger.transform.rotation = Quaternion.Euler(0f, 0f, rotationZ);

            currentAngle += angleStep;
        }
    }

    /// <summary>
    /// Ticks once per second while i &lt; skillDuration - 1. With skillDuration 5 it runs for i =
    /// 0..3, so bleeding is tried at 1, 2, 3 and 4 seconds, before the collider is turned off at 5.
    /// </summary>
    private IEnumerator CalculationRoutine() {
        for (int i = 0; i < skillDuration - 1; i++) {
            yield return new WaitForSeconds(1f);
            // Only tracked objects carrying EnemyAI are tried, each through its EnemyHealth
            // component.
            foreach (GameObject enemy in bloodMist.GetComponent<TriggerColliderTracker>().GetObjectsWithComponent<EnemyAI>()) {
                bloodMist.GetComponent<BleedingStatusEffectSource>().TryApplyBleedingEffect(enemy.GetComponent<EnemyHealth>());
            }
        }
    }

    private void CheckForUpgradeLevels() {
        // Maps each upgrade level 0-3 to its effect; in the blinding density and sharp surprise
        // switches, levels outside 0-3 get the level-0 values.
        switch(blindingDensityLevel) {
            case 0:
                weakDuration = 0f;
                break;
            case 1:
                weakDuration = 3f;
                break;
            case 2: 
                weakDuration = 5f;
                break;
            case 3:
                weakDuration = 7f;
                break;
            default:
                weakDuration = 0f;
                break;
        }

        switch(bloodlettingTouchLevel) {
            case 0:
                bleedChance = 0f;
                break;
            case 1:
                bleedChance = 10f;
                break;
            case 2: 
                bleedChance = 17.5f;
                break;
            case 3:
                bleedChance = 25f;
                break;
        }

        // Level 1 only unlocks the dagger ring, since BloodMistRoutine checks level > 0. Level 2
        // adds pass-through 2, and level 3 adds a 5-second bleed.
        switch(sharpSurpriseLevel) {
            case 0:
                daggersBleedDuration = 0f;
                daggersPassThrough = 0;
                break;
            case 1:
                daggersBleedDuration = 0f;
                daggersPassThrough = 0;
                break;
            case 2: 
                daggersBleedDuration = 0f;
                daggersPassThrough = 2;
                break;
            case 3:
                daggersBleedDuration = 5f;
                daggersPassThrough = 2;
                break;
            default: 
                daggersBleedDuration = 0f;
                daggersPassThrough = 0;
                break;
        }
    }

    /// <summary>
    /// Copies the three inherited upgrade slots into this skill's named levels; they become effect
    /// values only on the next UseSkill.
    /// </summary>
    protected override void UpdateUpgradeLevels()
    {
        base.UpdateUpgradeLevels();
        blindingDensityLevel = upgradeOneLevel;
        bloodlettingTouchLevel = upgradeTwoLevel;
        sharpSurpriseLevel = upgradeThreeLevel;
    }
}
