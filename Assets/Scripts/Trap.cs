/*
 * Places a trap at the mouse position that stuns, may slow, and is set up with a per-enemy
 * cooldown decrease; it is removed after duration. While a trap exists, Update copies the enemies
 * in its trigger tracker into a shared list each frame. It freezes any enemy that carries a
 * TrapAnim(Clone) child by making its Rigidbody2D static. DestroyRoutine sets every listed enemy
 * back to dynamic before destroying the trap.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Trap : Skill
{
    [SerializeField]
    public float duration = 4;
    [SerializeField]
    private GameObject[] trapPrefabs;
    [SerializeField]
    private GameObject trapAnimPrefab;
    [SerializeField]
    private int muddyGroundLevel;
    [SerializeField]
    private int zoneOfControlLevel;
    [SerializeField]
    private int goodHuntLevel; 

    private GameObject trapPrefab;
    private GameObject trapObject;
    private float slowDuration;
    /// <summary>
    /// Kept after the trap is destroyed; CheckForEnemies keeps applying the body-type rule to the
    /// last list it read.
    /// </summary>
    private List<GameObject> enemies = new List<GameObject>();
    private float cooldownDecrease;

    protected override void Update() {
        base.Update();
        UpdateCooldownText("Bow(Clone)");
        CheckForEnemies();
    }
    public override void UseSkill()
    {
        base.UseSkill();
        CheckForUpgradeLevels();
        PlaceTrap();
    }

    private void PlaceTrap()
    {
        Vector3 mousePosition = Input.mousePosition;
        mousePosition.z = Camera.main.transform.position.y;
        Vector3 spawnPosition = Camera.main.ScreenToWorldPoint(mousePosition);
        // z is forced to 0 so the trap lies on the 2D plane whatever depth ScreenToWorldPoint
        // returned.
        spawnPosition.z = 0;

        trapObject = Instantiate(trapPrefab, spawnPosition, Quaternion.identity);
        if (muddyGroundLevel > 0) {
            // The slow outlasts the stun by the muddy ground bonus: 4 + 2 = 6 seconds at level 1
            // with the default duration.
            trapObject.GetComponent<SlowStatusEffectSource>().SetDuration(duration + slowDuration);
        }
        trapObject.GetComponent<StunnedStatusEffectSource>().SetDuration(duration);
        trapObject.GetComponent<InstantiateOnTriggerEnter>().SetDestroyDelay(duration);
        trapObject.GetComponent<DecreaseCooldownPerEnemy>().SetCooldownDecreaseAmount(cooldownDecrease);

        StartCoroutine(DestroyRoutine());
    }

    private void CheckForEnemies()
    {
        if (trapObject != null)
        {
            TriggerColliderTracker tracker = trapObject.GetComponent<TriggerColliderTracker>();
            enemies = tracker.GetObjectsWithComponent<EnemyAI>();
        }
        
        // Unity's overloaded == treats destroyed objects as null, so enemies killed while listed
        // are dropped here.
        enemies.RemoveAll(enemy => enemy == null);
        
        if (enemies != null && enemies.Count > 0)
        {
            foreach (GameObject enemy in enemies)
            {
                // Enemies carrying the trap animation child are held with a static body; all
                // others in the list are made dynamic again.
                if(enemy.transform.Find("TrapAnim(Clone)"))
                {
                    enemy.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Static;
                }
                else
                {
                    enemy.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Dynamic;
                }
            }
        }
    }

    private IEnumerator DestroyRoutine()
    {
        // Movement is restored before the trap is destroyed, using the list from the last frame.
        yield return new WaitForSeconds(duration);
        RestoreEnemyMovement();
        Destroy(trapObject);
    }

    private void RestoreEnemyMovement()
    {
        foreach (GameObject enemy in enemies)
        {
            if (enemy != null)
            {
                enemy.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Dynamic;
            }
        }
    }

    private void CheckForUpgradeLevels() {
        switch (muddyGroundLevel) {
            case 0:
                slowDuration = 0f;
                break;
            case 1:
                slowDuration = 2f;
                break;
            case 2: 
                slowDuration = 3f;
                break;
            case 3:
                slowDuration = 4f;
                break;
            default:
                slowDuration = 0f;
                break;
        }

        switch (zoneOfControlLevel) {
            case 0:
                trapPrefab = trapPrefabs[0];
                break;
            case 1:
                trapPrefab = trapPrefabs[1];
                break;
            case 2: 
                trapPrefab = trapPrefabs[2];
                break;
            case 3:
                trapPrefab = trapPrefabs[3];
                break;
            default:
                trapPrefab = trapPrefabs[0];
                break;
        }

        // Good hunt passes 0.1 per level to the trap's DecreaseCooldownPerEnemy.
        switch (goodHuntLevel) {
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
    }

    /// <summary>
    /// Copies the inherited slots; the values change at the next UseSkill.
    /// </summary>
    protected override void UpdateUpgradeLevels()
    {
        base.UpdateUpgradeLevels();
        muddyGroundLevel = upgradeOneLevel;
        zoneOfControlLevel = upgradeTwoLevel;
        goodHuntLevel = upgradeThreeLevel;
    }

}
