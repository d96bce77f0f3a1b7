/*
 * Gives the player a charge-based dash toward the mouse. Once a scene and the player exist, Update
 * refreshes the Rigidbody2D reference, adds a charge whenever the inherited cooldown timer runs
 * out below the cap, and writes the count into a DashCountText label. UseSkill spawns a trail and
 * a bleeding collider under the player, disables PlayerController, switches to a layer without
 * enemy collisions and sets a fixed velocity. EndDashRoutine undoes all of this after dashTime.
 * Upgrade levels set the charge cap, the distance and the bleed values.
 */
using System.Collections;
using TMPro;
using UnityEngine;

public class ChainDash : Skill
{
    [SerializeField]
    private float dashDistance = 5f;
    [SerializeField]
    private float dashTime = 0.2f;
    [SerializeField]
    private TrailRenderer chainDashTrailRendererPrefab;
    [SerializeField]
    private CapsuleCollider2D chainDashColliderPrefab;
    [SerializeField]
    private int momentumReserveLevel, longstrideLevel, bloodBathLevel; // upgrades

    /// <summary>
    /// Charge cap from momentum reserve, 2 at level 0 up to 5 at level 3; Start computes it so
    /// charges can build from the first frame.
    /// </summary>
    private int maxChargeCount;
    /// <summary>
    /// Assigned in Update from the PlayerHealth object, so at least one Update with the player
    /// present must run before DashNow uses it.
    /// </summary>
    private Rigidbody2D rb;
    private TrailRenderer instantiatedTrailRenderer;
    private CapsuleCollider2D instantiatedCollider;
    private TMP_Text dashCountText;
    private Vector2 dashDirection;
    private int originalLayer;
    private const string NOCOLLISIONLAYER = "No Collision With Enemies";
    private float bleedDuration;
    private float bleedDamage;
    /// <summary>
    /// Set when the last charge reached the cap; while set, UpdateDashCount no longer restarts the
    /// cooldown timer.
    /// </summary>
    bool maxCharges;

    private void Start() {
        CheckForUpgradeLevels();
    }

    protected override void Update() {
        base.Update();

        // Nothing below runs without a scene name or a live player, including charge regeneration.
        if (string.IsNullOrEmpty(sceneName))
        {
            return;
        }
        
        if (Singleton<PlayerHealth>.Instance == null)
        {
            return;
        }

        UpdateCooldownText("Daggers(Clone)");

        rb = Singleton<PlayerHealth>.Instance.gameObject.GetComponent<Rigidbody2D>();
        // Charge gain runs before the weapon check, so it continues whatever weapon is held.
        UpdateDashCount();

        if (Singleton<ActiveWeapon>.Instance == null) {
            return;
        }
        
        // When a living player holds a weapon other than the daggers, the label is blanked after
        // UpdateDashCount filled it in this same frame.
        if (!Singleton<PlayerHealth>.Instance.IsDead && Singleton<ActiveWeapon>.Instance.CurrentActiveWeapon != null && Singleton<ActiveWeapon>.Instance.CurrentActiveWeapon.name != "Daggers(Clone)") {
            if (dashCountText == null) {
                GameObject dashCountObject = GameObject.Find("DashCountText");

                if(dashCountObject != null) {
                    dashCountText = dashCountObject.GetComponent<TMP_Text>();
                }
            }

            if(dashCountText != null) {
                dashCountText.text = "";
            }
        }
    }

    public override void UseSkill()
    {
        base.UseSkill();
        CheckForUpgradeLevels();
        // At full charges the timer was left to run out, so spending a charge restarts the
        // cooldown here; below the cap UpdateDashCount already restarted it.
        if (maxCharges)
        {
            cooldownTimer = cooldown;
            maxCharges = false;
        }
        DashNow();
    }

    private void DashNow()
    {
        instantiatedTrailRenderer = Instantiate(chainDashTrailRendererPrefab, PlayerController.Instance.transform);
        instantiatedTrailRenderer.emitting = true;
        instantiatedCollider = Instantiate(chainDashColliderPrefab, PlayerController.Instance.transform);
        instantiatedCollider.GetComponent<BleedingStatusEffectSource>().SetDuration(bleedDuration);
        instantiatedCollider.GetComponent<BleedingStatusEffectSource>().SetDamage(bleedDamage);
        instantiatedCollider.enabled = true;
        // A disabled MonoBehaviour gets no Update calls, so the controller stays idle for the dash
        // until EndDashRoutine turns it back on.
        PlayerController.Instance.enabled = false;

        // disable collision
        originalLayer = PlayerController.Instance.gameObject.layer;
        PlayerController.Instance.gameObject.layer = LayerMask.NameToLayer(NOCOLLISIONLAYER);

        // dash towards the mouse position
        Vector3 mousePosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        // Direction from the player's body to the mouse in world space, normalized so that only
        // dashSpeed sets the length.
        dashDirection = ((Vector2)mousePosition - rb.position).normalized;

        // Chosen so the dash covers dashDistance in dashTime: 5 / 0.2 = 25 units per second at
        // longstride 0, and 7 / 0.2 = 35 at level 3.
        float dashSpeed = dashDistance / dashTime;
        rb.velocity = dashDirection * dashSpeed;
        StartCoroutine(EndDashRoutine());
    }

    /// <summary>
    /// One charge per expired timer, never in the Town scene. With cap 3 and 1 charge, the count
    /// goes to 2 and the timer restarts; at 3 it stops restarting and maxCharges is set.
    /// </summary>
    private void UpdateDashCount()
    {
        // increase dash count
        if (cooldownTimer < 0 && chargeCount < maxChargeCount && sceneName != "Town")
        {
            chargeCount++;
            if (chargeCount != maxChargeCount)
            {
                cooldownTimer = cooldown;
                maxCharges = false;
            } else {
                maxCharges = true;
            }
        }

        UpdateDashCountText();
    }

    /// <summary>
    /// The label is looked up by name once and cached; if the object or its TMP_Text is missing,
    /// the count is not shown this frame.
    /// </summary>
    private void UpdateDashCountText()
    {
        // set the dash count text to the current amount of dashes
        if (dashCountText == null) {
            GameObject dashCountObject = GameObject.Find("DashCountText");

            if (dashCountObject == null) {
                return;
            }

            dashCountText = dashCountObject.GetComponent<TMP_Text>();

            if (dashCountText == null) {
                return;
            }
        }
        
        dashCountText.text = chargeCount.ToString();
    }

    private IEnumerator EndDashRoutine()
    {
        // Teardown order: stop the body, give control back, restore the layer saved in DashNow,
        // then remove the trail and collider instances.
        yield return new WaitForSeconds(dashTime);
        rb.velocity = Vector2.zero;
        PlayerController.Instance.enabled = true;
        PlayerController.Instance.gameObject.layer = originalLayer;
        instantiatedTrailRenderer.emitting = false;
        Destroy(instantiatedTrailRenderer.gameObject);
        Destroy(instantiatedCollider.gameObject);
    }

    private void CheckForUpgradeLevels() {
        switch (momentumReserveLevel) {
            case 0:
                maxChargeCount = 2;
                break;
            case 1:
                maxChargeCount = 3;
                break;
            case 2: 
                maxChargeCount = 4;
                break;
            case 3:
                maxChargeCount = 5;
                break;
            default:
                maxChargeCount = 2;
                break;
        }

        switch (longstrideLevel) {
            case 0:
                dashDistance = 5f;
                break;
            case 1:
                dashDistance = 5.5f;
                break;
            case 2: 
                dashDistance = 6f;
                break;
            case 3:
                dashDistance = 7f;
                break;
            default:
                dashDistance = 5f;
                break;
        }

        // Blood bath sets the bleed on the dash collider: none at level 0, duration 3 and damage 5
        // at level 1, 4.5 and 5 at level 2, 4.5 and 6 at level 3.
        switch (bloodBathLevel) {
            case 0:
                bleedDuration = 0f;
                bleedDamage = 0f;
                break;
            case 1:
                bleedDuration = 3f;
                bleedDamage = 5;
                break;
            case 2: 
                bleedDuration = 4.5f;
                bleedDamage = 5;
                break;
            case 3:
                bleedDuration = 4.5f;
                bleedDamage = 6;
                break;
            default:
                bleedDuration = 0f;
                bleedDamage = 0f;
                break;

        }
    }

    /// <summary>
    /// This override recomputes effects at once, so maxChargeCount follows a new momentum reserve
    /// level before the next use.
    /// </summary>
    protected override void UpdateUpgradeLevels()
    {
        base.UpdateUpgradeLevels();
        momentumReserveLevel = upgradeOneLevel;
        longstrideLevel = upgradeTwoLevel;
        bloodBathLevel = upgradeThreeLevel;
        CheckForUpgradeLevels();
    }
}
