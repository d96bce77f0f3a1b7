/*
 * Casts a bow skill that fires several fanned volleys of arrows toward the mouse cursor, pausing
 * between volleys. UseSkill first runs CheckUpgradeLevels, which turns three upgrade levels into
 * the fan width, the volley count and the arrow prefab. It then starts the ShootSalvo coroutine,
 * which reads those fields for every volley. Each volley recomputes its arrow count and, through
 * CalculateSalvoAngles, a fan centred on the current aim, so later volleys follow the cursor.
 * UpdateUpgradeLevels copies the base class's levels into this class's fields for the next cast,
 * and the coroutine clears PlayerController's InSkill flag once the last wait ends.
 */
using System.Collections;
using UnityEngine;

public class Salvo : Skill
{
    /// <summary>
    /// Indexed directly by exhaustingVolleyLevel, so levels 0 to 3 need four entries.
    /// </summary>
    [SerializeField] private GameObject[] arrowPrefabs;
    [SerializeField] private AudioClip[] salvoFireSounds;
    [SerializeField] private WeaponInfo weaponInfo;
    /// <summary>
    /// Arrows per 45 degrees of spread; with 3, a 45° fan gets round(1 × 3) = 3 arrows and a 180°
    /// fan round(4 × 3) = 12.
    /// </summary>
    [SerializeField] private int numberOfArrowsPer45Deg = 3;
    [SerializeField] private float timeBetweenSalvos = 0.5f;
    [SerializeField] private float spawnOffset = 1f;
    /// <summary>
    /// Fraction of weaponInfo.weaponRange each arrow may travel, e.g. a range of 10 gives 6.6.
    /// </summary>
    [SerializeField] private float rangePercentage = 0.66f;
    [SerializeField] private int widenedSpreadLevel = 0;
    [SerializeField] private int infiniteQuiverLevel = 0;
    [SerializeField] private int exhaustingVolleyLevel = 0;
    
    /// <summary>
    /// This and the next two fields are overwritten by CheckUpgradeLevels on every use, so their
    /// initial values only matter before the first cast.
    /// </summary>
    private GameObject arrowPrefab;
    private int numberOfSalvos = 3;
    private float salvoAngle = 45f;
    private AudioSource audioSource;
    /// <summary>
    /// Shared between ShootSalvo and CalculateSalvoAngles; it must be set before the angle step is
    /// computed from it.
    /// </summary>
    private int finalNumberOfArrows;

    protected override void Update()
    {
        base.Update();
        // Passes the bow object's scene name to the base cooldown display.
        UpdateCooldownText("Bow(Clone)");
    }

    public override void UseSkill()
    {
        base.UseSkill();
        // Must run before the coroutine starts, because ShootSalvo reads salvoAngle,
        // numberOfSalvos and arrowPrefab straight away.
        CheckUpgradeLevels();
        StartCoroutine(ShootSalvo());
    }

    private IEnumerator ShootSalvo()
    {
        // Get reference to the Bow Game Object
        GameObject bow = GameObject.Find("Bow(Clone)");
        // The audio source is only reassigned when the bow is found; otherwise the reference from
        // an earlier cast stays.
        if (bow != null)
        {
            audioSource = bow.GetComponent<AudioSource>();
        }

        // Loop for the number of salvos
        for (int salvoIndex = 0; salvoIndex < numberOfSalvos; salvoIndex++)
        {
            // Play a random bow sound
            AudioClip randomSound = salvoFireSounds[Random.Range(0, salvoFireSounds.Length)];
            audioSource.PlayOneShot(randomSound);
            
            // Calculate the number of arrows per salvo based on the salvoAngle
            finalNumberOfArrows = Mathf.RoundToInt((salvoAngle / 45f) * numberOfArrowsPer45Deg);

            // Calculate the angles for this salvo
            CalculateSalvoAngles(out float startAngle, out float currentAngle, out float angleStep, out float endAngle);

            // The arrow will spawn a set distance in front of the player
            Vector3 playerPos = PlayerController.Instance.transform.position;
            
            // Get the mouse position
            Vector3 mousePos = Input.mousePosition;
            // ScreenToWorldPoint reads z as the distance in front of the camera; the camera's y
            // coordinate is used for it here.
            mousePos.z = Camera.main.transform.position.y;

            // Calculate the direction from the player to the mouse
            Vector3 mouseDirection = (Camera.main.ScreenToWorldPoint(mousePos) - playerPos).normalized;
            
            // Calculate the spawn position based on the mouse direction
            Vector3 finalSpawnPos = playerPos + (mouseDirection * spawnOffset);
            
            // Each arrow takes the current angle, then the angle advances one step, so the last
            // arrow lands on endAngle; for 45° and 3 arrows the offsets from the aim are -22.5, 0
            // and +22.5.
            for (int currentArrow = 0; currentArrow < finalNumberOfArrows; currentArrow++)
            {
                // Create the rotation for the arrows which is based off of their currentAngle
                Quaternion spawnRotation = Quaternion.Euler(0f, 0f, currentAngle);
                // A z-only Euler rotation makes transform.right point along currentAngle, which
                // the velocity below relies on.
                GameObject newArrow = Instantiate(arrowPrefab, finalSpawnPos, spawnRotation);
                newArrow.GetComponent<Projectile>().UpdateProjectileRange(weaponInfo.weaponRange * rangePercentage);
                // Speed uses the full weaponRange value, while the travel distance set above uses
                // the reduced one.
                newArrow.GetComponent<Rigidbody2D>().velocity = newArrow.transform.right * weaponInfo.weaponRange;
                currentAngle += angleStep;
            }

            // Wait before the next salvo
            yield return new WaitForSeconds(timeBetweenSalvos);
        }
        // Runs only after the final wait, so the player counts as in a skill for numberOfSalvos ×
        // timeBetweenSalvos seconds; the save system waits on this flag.
        PlayerController.Instance.InSkill = false;
    }

    /// <summary>
    /// Converts the cursor direction to degrees with Atan2 and centres the fan on it. Example: aim
    /// 90° with a 90° fan gives start 45°, end 135°, and with 6 arrows a step of 90 / 5 = 18°.
    /// </summary>
    private void CalculateSalvoAngles(out float startAngle, out float currentAngle, out float angleStep, out float endAngle)
    {
        // Aim towards the mouse
        Vector3 mouseWorldPosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        Vector3 shootDirection = (mouseWorldPosition - PlayerController.Instance.transform.position).normalized;
        float initialAngle = Mathf.Atan2(shootDirection.y, shootDirection.x) * Mathf.Rad2Deg;

        // Spread the salvo evenly around the aim direction
        startAngle = initialAngle - (salvoAngle / 2);
        endAngle = initialAngle + (salvoAngle / 2);

        // Dividing by the count minus one spaces arrows edge to edge, so both ends of the fan get
        // an arrow.
        angleStep = salvoAngle / (finalNumberOfArrows - 1);

        currentAngle = startAngle;
    }

    /// <summary>
    /// Each level 0 to 3 picks a fixed value and any other value falls back to the level-0 setting:
    /// angle 45/90/135/180, volleys 3/4/5/6, prefab index equal to the level.
    /// </summary>
    private void CheckUpgradeLevels()
    {
        switch (widenedSpreadLevel)
        {
            case 0:
                salvoAngle = 45;
                break;
            case 1:
                salvoAngle = 90;
                break;
            case 2:
                salvoAngle = 135;
                break;
            case 3:
                salvoAngle = 180;
                break;
            default:
                salvoAngle = 45;
                break;
        }

        switch (infiniteQuiverLevel)
        {
            case 0:
                numberOfSalvos = 3;
                break;
            case 1:
                numberOfSalvos = 4;
                break;
            case 2:
                numberOfSalvos = 5;
                break;
            case 3:
                numberOfSalvos = 6;
                break;
            default:
                numberOfSalvos = 3;
                break;
        }
        
        switch (exhaustingVolleyLevel)
        {
            case 0:
                arrowPrefab = arrowPrefabs[0];
                break;
            case 1:
                arrowPrefab = arrowPrefabs[1];
                break;
            case 2:
                arrowPrefab = arrowPrefabs[2];
                break;
            case 3:
                arrowPrefab = arrowPrefabs[3];
                break;
            default:
                arrowPrefab = arrowPrefabs[0];
                break;
        }
    }

    /// <summary>
    /// SaveSystem invokes this by reflection after restoring the base levels, so loaded upgrades
    /// reach these fields.
    /// </summary>
    protected override void UpdateUpgradeLevels()
    {
        base.UpdateUpgradeLevels();    // Update the first 3 skill levels
        widenedSpreadLevel = upgradeOneLevel;
        infiniteQuiverLevel = upgradeTwoLevel;
        exhaustingVolleyLevel = upgradeThreeLevel;
    }
}
