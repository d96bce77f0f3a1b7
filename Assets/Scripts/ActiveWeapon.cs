using System.Collections;
using UnityEngine;

/// <summary>
/// Sits on the player's child object "ActiveWeapon": the equipped weapon is parented under it and
/// its transform is the pivot the weapons aim and fire from. It attacks with that weapon while the
/// Attack button is down, at most once per the weapon's weaponCooldown.
/// </summary>
public class ActiveWeapon : Singleton<ActiveWeapon>
{
    public MonoBehaviour CurrentActiveWeapon
    {
        get
        {
            // A stored GameObject stands for its first MonoBehaviour, the same component the
            // inventories pass to NewWeapon.
            if (currentActiveWeapon is GameObject weaponObject)
            {
                return weaponObject ? weaponObject.GetComponent<MonoBehaviour>() : null;
            }

            return currentActiveWeapon as MonoBehaviour;
        }
    }

    /// <summary>
    /// Typed as Object so it can hold the weapon component the game passes in or the weapon's
    /// GameObject that the test helpers store here by reflection.
    /// </summary>
    private Object currentActiveWeapon;

    private PlayerControls playerControls;

    private bool attackButtonDown, isAttacking;
    private bool canAttack = true;

    protected override void Awake()
    {
        base.Awake();
        // Created here because OnEnable enables the controls before Start subscribes the handlers.
        playerControls = new PlayerControls();
    }

    private void Start()
    {
        // Attacking starts on the press itself, so a click shorter than a frame still attacks;
        // Update keeps attacking while the button stays down.
        playerControls.Combat.Attack.started += _ => StartAttacking();
        playerControls.Combat.Attack.canceled += _ => AttackCancel();
    }

    /// <summary>
    /// PlayerController switches this component off in Town every frame, which turns the attack
    /// input off with it.
    /// </summary>
    private void OnEnable()
    {
        playerControls.Enable();
    }

    /// <summary>
    /// A release while disabled is never seen, so the button counts as up from here on.
    /// </summary>
    private void OnDisable()
    {
        playerControls.Disable();
        attackButtonDown = false;
    }

    private void Update()
    {
        Attack();
    }

    public void NewWeapon(MonoBehaviour newWeapon)
    {
        currentActiveWeapon = newWeapon;
    }

    public void WeaponNull()
    {
        currentActiveWeapon = null;
    }

    /// <summary>
    /// Ends the held attack: no further swings until the button is pressed again. A cooldown already
    /// running still has to pass.
    /// </summary>
    public void AttackCancel()
    {
        attackButtonDown = false;
    }

    /// <summary>
    /// While false (a stun), presses and holds do not attack.
    /// </summary>
    public void SetCanAttack(bool value)
    {
        canAttack = value;
    }

    private void StartAttacking()
    {
        attackButtonDown = true;
        Attack();
    }

    private void Attack()
    {
        if (!attackButtonDown || isAttacking || !canAttack) return;
        // Paused (menu or skill tree) the weapon stays still.
        if (Singleton<SceneManagement>.Instance && Singleton<SceneManagement>.Instance.GamePaused) return;
        if (CurrentActiveWeapon == null || !(CurrentActiveWeapon is IWeapon weapon)) return;

        isAttacking = true;
        weapon.Attack();
        StartCoroutine(TimeBetweenAttacksRoutine(weapon.GetWeaponInfo().weaponCooldown));
    }

    /// <summary>
    /// Scaled time, so slowing time slows the attack rate with everything else. The cooldown is read
    /// at each attack, so an AttackSpeed upgrade applies from the next swing.
    /// </summary>
    private IEnumerator TimeBetweenAttacksRoutine(float weaponCooldown)
    {
        yield return new WaitForSeconds(weaponCooldown);
        isAttacking = false;
    }
}
