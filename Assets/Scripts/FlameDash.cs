/*
 * Moves the player in a fast straight dash toward the mouse cursor. The dash leaves a trail, a
 * temporary trigger collider and a row of short-lived fires, and can grant armor afterward for
 * each enemy the collider touched. UseSkill first turns the three upgrade levels into concrete
 * values. FlameDashNow then sets the velocity and starts two coroutines that share the dash
 * direction, rigidbody and timing. SpawnObjectsAlongPath drops fires while the dash runs.
 * EndDashRoutine waits out dashTime, then stops the body, restores control and layer, and removes
 * the spawned trail and collider.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FlameDash : Skill
{
    [SerializeField]
    private float dashDistance = 5f;
    [SerializeField]
    private float dashTime = 0.2f;
    [SerializeField]
    private TrailRenderer flameDashTrailRendererPrefab;
    [SerializeField]
    private CapsuleCollider2D flameDashColliderPrefab;
    [SerializeField]
    private GameObject[] firePrefabs;
    [SerializeField]
    private float firesLifetime = 5f;
    [SerializeField]
    private float firesOffsetX = 0.5f;
    [SerializeField]
    private float firesOffsetY = 1f;
    [SerializeField]
    private ClothingInfo clothingInfo;


    private Rigidbody2D rb;
    private Vector2 dashDirection;
    /// <summary>
    /// Pair of fire prefabs picked from firePrefabs by endlessBurnLevel; each spawned fire is a
    /// random one of the two.
    /// </summary>
    private GameObject[] firesToSpawn;
    /// <summary>
    /// Player layer saved before the dash switches it, so EndDashRoutine can put it back.
    /// </summary>
    private int originalLayer;
    private int numberOfFires = 3;
    private float spawnInterval;
    private List<GameObject> enemies = new List<GameObject>();
    /// <summary>
    /// Absorb added per tracked enemy, not once per dash; see AddArmorRoutine.
    /// </summary>
    private float armorAbsorbAddition;
    private float armorAdditionDuration;

    private TrailRenderer instantiatedTrailRenderer;
    private CapsuleCollider2D instantiatedCollider;

    private TriggerColliderTracker colliderTracker;
    private const string NOCOLLISIONLAYER = "No Collision With Enemies";

    [SerializeField]
    private int moltenGuardLevel;
    [SerializeField]
    private int infernoTrailLevel;
    [SerializeField]
    private int endlessBurnLevel;
    protected override void Update()
    {
        base.Update();

        if (Singleton<PlayerHealth>.Instance == null)
        {
            return;
        }

        UpdateCooldownText("Sword(Clone)");
        // Refetched every frame; FlameDashNow and both coroutines use this rigidbody for position
        // and velocity.
        rb = Singleton<PlayerHealth>.Instance.gameObject.GetComponent<Rigidbody2D>();
    }

    public override void UseSkill()
    {
        base.UseSkill();

        if (Singleton<PlayerHealth>.Instance == null || Singleton<PlayerController>.Instance == null)
            return;

        CheckUpgradeLevels();

        FlameDashNow();

        // Cleared right away while the dash coroutines keep running; the controller stays disabled
        // until EndDashRoutine re-enables it.
        Singleton<PlayerController>.Instance.InSkill = false;
    }

    private void FlameDashNow()
    {
        if (Singleton<PlayerHealth>.Instance == null ||  Singleton<PlayerController>.Instance == null)
        {
            return;
        }

        instantiatedTrailRenderer = Instantiate(flameDashTrailRendererPrefab, Singleton<PlayerController>.Instance.transform);
        instantiatedTrailRenderer.emitting = true;

        instantiatedCollider = Instantiate(flameDashColliderPrefab, Singleton<PlayerController>.Instance.transform);
        instantiatedCollider.enabled = true;

        // The controller stays disabled for the whole dash and is turned back on only in
        // EndDashRoutine.
        Singleton<PlayerController>.Instance.enabled = false;

        originalLayer = Singleton<PlayerController>.Instance.gameObject.layer;
        // Layer is looked up by name; the value saved just above is restored when the dash ends.
        Singleton<PlayerController>.Instance.gameObject.layer = LayerMask.NameToLayer(NOCOLLISIONLAYER);

        Vector3 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        dashDirection = ((Vector2)mousePos - rb.position).normalized;
        // Speed is chosen so the dash covers dashDistance in dashTime: 5 / 0.2 = 25 units per
        // second along the normalized cursor direction.
        float dashSpeed = dashDistance / dashTime;
        rb.velocity = dashDirection * dashSpeed;

        // The tracker on the spawned collider records what the dash touched; AddArmor reads it, so
        // it must run before the collider is destroyed.
        colliderTracker = instantiatedCollider.GetComponent<TriggerColliderTracker>();
        StartCoroutine(SpawnObjectsAlongPath());
        StartCoroutine(EndDashRoutine());
    }

    private void AddArmor()
    {
        // Each tracked object carrying EnemyHealth counts once toward the armor bonus.
        enemies = colliderTracker.GetObjectsWithComponent<EnemyHealth>();
        StartCoroutine(AddArmorRoutine());
    }

    /// <summary>
    /// Levels outside 0–3 match no case, so the values from the previous use stay. Level 3 of the
    /// endlessBurnLevel switch reads firePrefabs[7], so that array needs eight entries for it.
    /// </summary>
    private void CheckUpgradeLevels()
    {
        switch (moltenGuardLevel)
        {
            case 0:
                armorAbsorbAddition = 0f;
                armorAdditionDuration = 0f;
                break;
            case 1:
                armorAbsorbAddition = 0.025f;
                armorAdditionDuration = 3f;
                break;
            case 2:
                armorAbsorbAddition = 0.075f;
                armorAdditionDuration = 3f;
                break;
            case 3:
                armorAbsorbAddition = 0.075f;
                armorAdditionDuration = 5f;
                break;
        }

        switch (infernoTrailLevel)
        {
            case 0:
                numberOfFires = 3;
                break;
            case 1:
                numberOfFires = 4;
                break;
            case 2:
                numberOfFires = 5;
                break;
            case 3:
                numberOfFires = 6;
                break;
        }

        switch (endlessBurnLevel)
        {
            case 0:
                firesToSpawn = new GameObject[] { firePrefabs[0], firePrefabs[1] };
                break;
            case 1:
                firesToSpawn = new GameObject[] { firePrefabs[2], firePrefabs[3] };
                break;
            case 2:
                firesToSpawn = new GameObject[] { firePrefabs[4], firePrefabs[5] };
                break;
            case 3:
                firesToSpawn = new GameObject[] { firePrefabs[6], firePrefabs[7] };
                break;
        }
    }

    protected override void UpdateUpgradeLevels()
    {
        base.UpdateUpgradeLevels();

        // Copies the base class's upgrade slots into the named levels that CheckUpgradeLevels
        // reads on the next cast.
        moltenGuardLevel = upgradeOneLevel;

        infernoTrailLevel = upgradeTwoLevel;

        endlessBurnLevel = upgradeThreeLevel;
    }

    private IEnumerator SpawnObjectsAlongPath()
    {
        // Fires are spread evenly over the dash: with dashTime 0.2 and 3 fires, one every ~0.067
        // s, the first at once and the last at ~0.133 s.
        spawnInterval = dashTime / numberOfFires;

        for (int i = 1; i <= numberOfFires; i++)
        {
            // Each fire lands one unit ahead of the body's current position along the dash, so the
            // fires follow the body as it moves.
            Vector2 nextPos = rb.position + dashDirection;
            // The last fire gets no random offset; the others are jittered by up to firesOffsetX
            // on X and firesOffsetY on Y, either way.
            Vector2 offset = (i == numberOfFires) ? Vector2.zero : new Vector2(Random.Range(-firesOffsetX, firesOffsetX), Random.Range(-firesOffsetY, firesOffsetY));
            Vector3 spawnPos = nextPos + offset;
            GameObject fireInstance = Instantiate(firesToSpawn[Random.Range(0, firesToSpawn.Length)], spawnPos, Quaternion.identity);
            // Unity destroys each fire firesLifetime seconds after it spawns.
            Destroy(fireInstance, firesLifetime);
            yield return new WaitForSeconds(spawnInterval);
        }
    }

    private IEnumerator EndDashRoutine()
    {
        yield return new WaitForSeconds(dashTime);

        // Armor is granted before the collider is destroyed below, because AddArmor reads that
        // collider's tracker.
        if (moltenGuardLevel > 0)
        { 
            AddArmor();
        }

        rb.velocity = Vector2.zero;

        Singleton<PlayerController>.Instance.enabled = true;

        Singleton<PlayerController>.Instance.gameObject.layer = originalLayer;

        instantiatedTrailRenderer.emitting = false;

        Destroy(instantiatedTrailRenderer.gameObject);
        Destroy(instantiatedCollider.gameObject);
    }

    private IEnumerator AddArmorRoutine()
    {
        // The bonus scales with hits: at moltenGuardLevel 2 (0.075) with three tracked enemies,
        // absorb rises by 0.225 for 3 s. Only the total this routine added is taken back, so other
        // changes to armorAbsorb in the meantime remain.
        clothingInfo.AddModifier();

        float armorAdded = 0;

        foreach (GameObject enemy in enemies)
        {
            clothingInfo.armorAbsorb += armorAbsorbAddition;
            armorAdded += armorAbsorbAddition;
        }

        enemies.Clear();

        yield return new WaitForSeconds(armorAdditionDuration);

        clothingInfo.armorAbsorb -= armorAdded;
        clothingInfo.RemoveModifier();
    }
}
