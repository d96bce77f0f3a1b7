/*
 * Casts a blast at the player's position whose trigger collider grows over a quarter second.
 * Upgrades swap in a stronger blast prefab, scatter lingering fires around it and add a delayed
 * second blast. UseSkill resolves the three upgrade levels into the chosen prefabs and fire count,
 * spawns the blast and hands it to UpdateSkillCollider. That method starts the growth coroutine,
 * spawns the fires and starts the echo coroutine. The echo reuses the recorded blast position and
 * the same collider growth, while Update keeps a world-space mouse position current each frame.
 */
using UnityEngine;

public class OrangeExplosion : Skill
{
    /// <summary>
    /// Seconds each lingering fire lives before DestroyFlameAfterLifetime removes it.
    /// </summary>
    private float firesLifetime = 5f;
    /// <summary>
    /// Seconds between the main blast and its echo.
    /// </summary>
    private float echoDelay = 0.5f;

    [SerializeField]
    private GameObject[] skillPrefabs;
    [SerializeField]
    private GameObject[] firesToSpawn;
    [SerializeField]
    private GameObject[] echoPrefabs;

    [SerializeField]
    private int ignitionBurstLevel;
    [SerializeField]
    private int lingeringFlamesLevel;
    [SerializeField]
    private int echoBlastLevel;

    /// <summary>
    /// Where the latest blast spawned; SpawnEchoRoutine reads it after its delay.
    /// </summary>
    private Vector3 skillPosition;
    private int numberOfFires;

    private GameObject echoPrefab;
    private GameObject skillPrefab;

    private Vector3 mouseWorldPos;

    protected override void Update()
    {
        base.Update();
        UpdateCooldownText("Sword(Clone)");
        MousePosUpdate();
    }

    public override void UseSkill()
    {
        base.UseSkill();
        CheckForUpgradeLevels();

        // Instantiate the skill
        GameObject skillInstance = Instantiate(skillPrefab, Singleton<PlayerController>.Instance.transform.position, Quaternion.identity);
        
        skillPosition = skillInstance.transform.position;

        // Start the routine to animate the collider scaling
        UpdateSkillCollider(skillInstance);
    }

    private void MousePosUpdate()
    {
        Vector3 mousePos = Input.mousePosition;
        // ScreenToWorldPoint needs a depth from the camera; 20 is used, then z is flattened to 0
        // for the 2D plane.
        mousePos.z = 20f;
        mouseWorldPos = Camera.main.ScreenToWorldPoint(mousePos);

        mouseWorldPos.z = 0;
    }

    private void SpawnFlamesAroundSkillInstance(GameObject skillInstance)
    {
        for (int i = 0; i < numberOfFires; i++)
        {
            // Randomly choose an angle and a distance from the center within the circle
            float angle = Random.Range(0f, Mathf.PI * 2f);
            // Distance is uniform in 0–2, so fires fall within a radius of 2 and bunch toward the
            // center rather than spreading evenly over the disk.
            float distance = Random.Range(0f, 2f);

            // Calculate the x and y positions based on the angle and distance
            float x = Mathf.Cos(angle) * distance;
            float y = Mathf.Sin(angle) * distance;
            Vector3 spawnPosition = skillInstance.transform.position + new Vector3(x, y, 0);

            // Instantiate a random fire at the spawn position
            GameObject flameInstance = Instantiate(firesToSpawn[Random.Range(0, firesToSpawn.Length)], spawnPosition, Quaternion.identity);

            // Start the routine to destroy the flame after the specified lifetime
            StartCoroutine(DestroyFlameAfterLifetime(flameInstance));
        }
    }

    protected override void UpdateUpgradeLevels()
    {
        base.UpdateUpgradeLevels();
        ignitionBurstLevel = upgradeOneLevel;
        lingeringFlamesLevel = upgradeTwoLevel;    //0 - 3
        echoBlastLevel = upgradeThreeLevel;    //0 - 3
    }

    /// <summary>
    /// Out-of-range levels fall to the default cases, which match level 0: base prefab, no fires,
    /// no echo.
    /// </summary>
    private void CheckForUpgradeLevels()
    {
  
        switch (ignitionBurstLevel)
        {
            case 0:
                skillPrefab = skillPrefabs[0];
                break;
            case 1:
                skillPrefab = skillPrefabs[1];
                break;
            case 2:
                skillPrefab = skillPrefabs[2];
                break;
            case 3:
                skillPrefab = skillPrefabs[3];
                break;
            default:
                skillPrefab = skillPrefabs[0];
                break;
        }
        // Two more fires per level: 0, 2, 4, 6.
        switch (lingeringFlamesLevel)
        {
            case 0:
                numberOfFires = 0;
                break;
            case 1:
                numberOfFires = 2;
                break;
            case 2:
                numberOfFires = 4;
                break;
            case 3:
                numberOfFires = 6;
                break;
            default:
                numberOfFires = 0;
                break;
        }
        switch (echoBlastLevel)
        {
            case 0:
                echoPrefab = null;
                break;
            case 1:
                echoPrefab = echoPrefabs[0];
                break;
            case 2:
                echoPrefab = echoPrefabs[1];
                break;
            case 3:
                echoPrefab = echoPrefabs[2];
                break;
            default:
                echoPrefab = null;
                break;
        }
    }

    private void UpdateSkillCollider(GameObject instance)
    {
        StartCoroutine(UpdateColliderScaleRoutine(instance));
        SpawnFlamesAroundSkillInstance(instance);
        StartCoroutine(SpawnEchoRoutine());
    }

    private System.Collections.IEnumerator UpdateColliderScaleRoutine(GameObject instance)
    {
        float timePassed = 0f;
        CircleCollider2D skillCollider = instance.GetComponent<CircleCollider2D>();

        // Continue scaling until the collider radius reaches the target size
        while (skillCollider.radius < 0.22f)
        {
            timePassed += Time.deltaTime;
            float t = timePassed / 0.25f; // 0.25 seconds

            skillCollider.radius = Mathf.Lerp(0.065f, 0.22f, t);

            yield return null;
        }
    }

    private System.Collections.IEnumerator DestroyFlameAfterLifetime(GameObject flameInstance)
    {
        yield return new WaitForSeconds(firesLifetime);

        Destroy(flameInstance);
    }

    private System.Collections.IEnumerator SpawnEchoRoutine()
    {
        // Level 0 leaves echoPrefab null, so the coroutine ends at once with no echo.
        if (echoPrefab != null)
        {
            yield return new WaitForSeconds(echoDelay);
            GameObject instance = Instantiate(echoPrefab, skillPosition, Quaternion.identity);
            StartCoroutine(UpdateColliderScaleRoutine(instance));
        }
    }
}
