/*
 * Drives the player character. Each frame it reads movement input and turns combat input and the
 * weapon object on or off depending on the scene. Each physics step it turns the sprite toward the
 * mouse and moves the body at a speed taken from the equipped weapon and boots. Input callbacks
 * bound in Start send dash, time slowing, the three skill keys, the skill tree, escape and the key
 * binds tab to private handlers. Those handlers check shared flags (skill tree open, shop open,
 * key binds tab open, game paused) before acting. Holding the slow-time key drains mana, releasing
 * it refills mana, and the dash, stun and stop routines each save, change and later restore the
 * one moveSpeed field.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TMPro;
using UnityEngine.Tilemaps;
using System;

/// <summary>
/// Derives from Singleton&lt;PlayerController&gt;, and Awake calls base.Awake before doing its own
/// setup.
/// </summary>
public class PlayerController : Singleton<PlayerController>
{
    /// <summary>
    /// Multiplies moveSpeed when a dash starts, so a base speed of 5 becomes 20 for dashTime
    /// seconds.
    /// </summary>
    [SerializeField] private float dashSpeed = 4f;
    [SerializeField] private float dashTime = 0.2f;
    /// <summary>
    /// After the dash ends, isDashing stays true this much longer, so with the defaults a new dash
    /// is blocked for 0.2 + 1 = 1.2 seconds in total.
    /// </summary>
    [SerializeField] private float dashCooldown = 1f;
    /// <summary>
    /// Time.timeScale while slowing; fixedDeltaTime is scaled with it, so 0.1 gives physics steps
    /// of 0.02 * 0.1 = 0.002 game seconds.
    /// </summary>
    [SerializeField] private float slowTimeScale = 0.1f;
    [SerializeField] private ClothingInfo clothingInfo;
    [SerializeField] private TrailRenderer myTrailRenderer;
    /// <summary>
    /// Mana starts at this value in Awake, and the refill loop stops here; slowing time drains one
    /// point per loop pass.
    /// </summary>
    [SerializeField] private float maxMana = 100f;
    [SerializeField] private Transform weaponCollider;
    [SerializeField] private Transform daggersCollider;
    [SerializeField] private Transform slashAnimSpawnPoint;

    private GameObject mainUI;
    private GameObject skillTreeUI;

    private PlayerControls playerControls;
    private KnockBack knockBack;
    private Rigidbody2D rb;
    private Animator myAnimator;
    private SpriteRenderer mySpriteRenderer;
    private TMP_Text manaNumberText;
    private Slider manaSlider;

    /// <summary>
    /// Saved at dash start and put back by EndDashRoutine after dashTime.
    /// </summary>
    private int originalLayer;

    private float startingMoveSpeed;
    private float weaponMoveSpeed;
    /// <summary>
    /// Recomputed each physics step from weapon and boots unless dashing; dash, stun and stop
    /// routines overwrite it directly.
    /// </summary>
    private float moveSpeed;
    private float currentMana;
    private string sceneName;

    /// <summary>
    /// Compared with the active weapon object's name, which Unity gives the "(Clone)" suffix when a
    /// prefab is instantiated.
    /// </summary>
    private const string SWORDCLONE_TEXT = "Sword(Clone)";
    private const string BOWCLONE_TEXT = "Bow(Clone)";
    private const string STAFFCLONE_TEXT = "Staff(Clone)";
    private const string DAGGERSCLONE_TEXT = "Daggers(Clone)";
    private const string NOCOLLISIONLAYER = "No Collision With Enemies";
    private const string MANA_SLIDER_TEXT = "ManaSlider";
    private const string MANA_NUMBER_TEXT = "ManaNumberText";

    /// <summary>
    /// True while the slow-time key is held; both mana loops check it on every pass and stop once
    /// it changes.
    /// </summary>
    private bool slowingTime;
    /// <summary>
    /// Only the refill routine is tracked, so each key release can stop the previous refill before
    /// starting a new one.
    /// </summary>
    private Coroutine resetTimeCoroutine;

    private Vector2 movement;
    private bool isSkillTreeOpened, isStunned, facingLeft, isDashing, keyBindsTabOpened;

    public bool IsSkillTreeOpened => isSkillTreeOpened;
    public bool IsStunned => isStunned;
    public bool FacingLeft => facingLeft;
    public bool IsDashing => isDashing;
    public bool KeyBindsTabOpened => keyBindsTabOpened;

    /// <summary>
    /// InCombat stops the skill tree from opening, and ShopOpened blocks escape, the skill tree and
    /// the key binds tab.
    /// </summary>
    public bool InSkill { get; set; }
    public bool InCombat { get; set; }
    public bool SkillsEnabled { get; set; }
    public bool ShopOpened { get; set; }

    /// <summary>
    /// Any exception while creating the input wrapper is logged rather than thrown, so the
    /// component lookups below still run.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();

        try
        {
            playerControls = new PlayerControls();
            Debug.Log("PlayerControls created in Awake");
        }
        catch (Exception ex)
        {
            Debug.LogError($"Failed to create PlayerControls: {ex.Message}");
        }

        currentMana = maxMana;
        SkillsEnabled = true;

        rb = GetComponent<Rigidbody2D>();
        myAnimator = GetComponent<Animator>();
        mySpriteRenderer = GetComponent<SpriteRenderer>();
        knockBack = GetComponent<KnockBack>();
    }

    /// <summary>
    /// Callbacks are bound only if the player is alive at this point; otherwise the controls are
    /// still enabled, but none of these actions reach a handler.
    /// </summary>
    private void Start()
    {
        if (Singleton<UIManager>.Instance != null)
        {
            mainUI = Singleton<UIManager>.Instance.MainUI;
            skillTreeUI = Singleton<UIManager>.Instance.SkillTreeUI;
        }
        else
        {
            Debug.LogError("UIManager instance is null!");
        }


        try
        {
            // Covers a failed creation in Awake, so the bindings and Enable below have an object
            // to work on.
            if (playerControls == null)
            {
                Debug.LogError("PlayerControls is null in Start!");
                playerControls = new PlayerControls(); 
            }

            if (!Singleton<PlayerHealth>.Instance.IsDead)
            {
                playerControls.Combat.Dash.performed += _ => Dash();
                playerControls.Combat.SlowTime.performed += _ => SlowTime();
                playerControls.Combat.SlowTime.canceled += _ => ResetTime();
                playerControls.Combat.QSkill.performed += _ => ActiveSkillsCheck("Q");
                playerControls.Combat.ESkill.performed += _ => ActiveSkillsCheck("E");
                playerControls.Combat.FSkill.performed += _ => ActiveSkillsCheck("F");
                playerControls.SkillTree.Open.performed += _ => OpenSkillTree();
                playerControls.Interaction.Cancel.performed += _ => HandleEscapeKey();
                playerControls.Interaction.KeyBindsTab.performed += _ => ShowKeyBindsTab();
                playerControls.Interaction.KeyBindsTab.canceled += _ => HideKeyBindsTab();
            }

            Debug.Log("Input actions bound successfully");
            playerControls.Enable();
            // The starting weapon is equipped only after the controls are enabled.
            Singleton<ActiveInventory>.Instance.EquipStartingWeapon();
        }
        catch (System.Exception ex)
        {
            Debug.LogError($"Error setting up player controls: {ex.Message}");
        }
    }

    /// <summary>
    /// Unity runs OnEnable right after Awake on the first activation, so the wrapper is normally
    /// already created here.
    /// </summary>
    private void OnEnable()
    {
        if (playerControls != null)
        {
            playerControls.Enable();
            Debug.Log("PlayerControls enabled in OnEnable");
        }
        else
        {
            Debug.LogError("Tried to enable null playerControls in OnEnable");
        }
    }

    private void OnDisable()
    {
        if (playerControls != null)
        {
            playerControls.Disable();
        }
    }

    /// <summary>
    /// In the Town scene the whole Combat action map and the child ActiveWeapon component are
    /// turned off every frame. Elsewhere they are turned back on unless the player is dead, and a
    /// dead player outside Town keeps whatever state they had.
    /// </summary>
    private void Update()
    {
        sceneName = SceneManager.GetActiveScene().name;

        if (sceneName == "Town")
        {
            playerControls.Combat.Disable();
            gameObject.transform.Find("ActiveWeapon").GetComponent<ActiveWeapon>().enabled = false;
        }
        else if (!Singleton<PlayerHealth>.Instance.IsDead && sceneName != "Town")
        {
            playerControls.Combat.Enable();
            gameObject.transform.Find("ActiveWeapon").GetComponent<ActiveWeapon>().enabled = true;
        }

        // Movement is still read in Town, because only the Combat map is disabled there.
        PlayerInput();
    }


    /// <summary>
    /// Facing is set before moving on every physics step.
    /// </summary>
    private void FixedUpdate()
    {
        AdjustPlayerFacingDirection();
        Move();
    }

    /// <summary>
    /// Maps a key letter plus the active weapon's object name to one skill, and an unmatched name
    /// does nothing. Skills cast at the cursor first need IsMousePositionValid: staff Q and E, and
    /// bow and staff F. For example, Bow plus F with the cursor over a water tile shows "Wrong
    /// position!" instead of calling Trap. That message starts only when no info text coroutine is
    /// running, so repeated presses do not stack messages.
    /// </summary>
    private void ActiveSkillsCheck(string skillLetter)
    {
        if (isSkillTreeOpened || Singleton<SceneManagement>.Instance.GamePaused) return;

        string currentActiveWeapon = Singleton<ActiveWeapon>.Instance.CurrentActiveWeapon.name;

        if (skillLetter == "Q")
        {
            if (currentActiveWeapon == SWORDCLONE_TEXT) Singleton<SkillsManager>.Instance.SwordSpin.CanUseSkill();
            else if(currentActiveWeapon == BOWCLONE_TEXT) Singleton<SkillsManager>.Instance.Salvo.CanUseSkill();
            else if (currentActiveWeapon == STAFFCLONE_TEXT)
            {
                if (IsMousePositionValid()) Singleton<SkillsManager>.Instance.Vortex.CanUseSkill();
                else
                {
                    if(!Singleton<InfoText>.Instance.IsCoroutineRunning) StartCoroutine(Singleton<InfoText>.Instance.InfoTextRoutine("Wrong position!"));
                }
            }
            else if(currentActiveWeapon == DAGGERSCLONE_TEXT) Singleton<SkillsManager>.Instance.VampiricCurse.CanUseSkill();
        }
        else if (skillLetter == "E")
        {
            if(currentActiveWeapon == SWORDCLONE_TEXT) Singleton<SkillsManager>.Instance.OrangeExplosion.CanUseSkill();
            else if(currentActiveWeapon == BOWCLONE_TEXT) Singleton<SkillsManager>.Instance.Snipe.CanUseSkill();
            else if (currentActiveWeapon == STAFFCLONE_TEXT) 
            {
                if (IsMousePositionValid()) Singleton<SkillsManager>.Instance.Storm.CanUseSkill();
                else
                {
                    if(!Singleton<InfoText>.Instance.IsCoroutineRunning) StartCoroutine(Singleton<InfoText>.Instance.InfoTextRoutine("Wrong position!"));
                }
            }
            else if(currentActiveWeapon == DAGGERSCLONE_TEXT) Singleton<SkillsManager>.Instance.BloodMist.CanUseSkill();
        }
        else if (skillLetter == "F")
        {
            if (currentActiveWeapon == SWORDCLONE_TEXT) Singleton<SkillsManager>.Instance.FlameDash.CanUseSkill();
            else if (currentActiveWeapon == BOWCLONE_TEXT)
            {
                if (IsMousePositionValid()) Singleton<SkillsManager>.Instance.Trap.CanUseSkill();
                else
                {
                    if(!Singleton<InfoText>.Instance.IsCoroutineRunning) StartCoroutine(Singleton<InfoText>.Instance.InfoTextRoutine("Wrong position!"));
                }
            }
            else if (currentActiveWeapon == STAFFCLONE_TEXT)
            {
                if (IsMousePositionValid()) Singleton<SkillsManager>.Instance.StormStep.CanUseSkill();
                else
                {
                    if(!Singleton<InfoText>.Instance.IsCoroutineRunning) StartCoroutine(Singleton<InfoText>.Instance.InfoTextRoutine("Wrong position!"));
                }
            }
            else if(currentActiveWeapon == DAGGERSCLONE_TEXT) Singleton<SkillsManager>.Instance.ChainDash.CanUseSkill();
        }
            
    }

    public Transform GetWeaponCollider() => weaponCollider;
    public Transform GetDaggersCollider() => daggersCollider;
    public Transform GetSlashAnimSpawnPoint() => slashAnimSpawnPoint;

    /// <summary>
    /// Stores the stick or keys vector for Move and feeds both axes to the animator.
    /// </summary>
    private void PlayerInput()
    {
        movement = playerControls.Movement.Move.ReadValue<Vector2>();
        myAnimator.SetFloat("moveX", movement.x);
        myAnimator.SetFloat("moveY", movement.y);
    }

    /// <summary>
    /// Priority order: an open shop or key binds tab swallows escape, an open skill tree is closed,
    /// and otherwise the game is paused.
    /// </summary>
    private void HandleEscapeKey()
    {
        if (ShopOpened || keyBindsTabOpened) return;

        if (isSkillTreeOpened)
        {
            CloseSkillTree();
            return;
        }

        Singleton<SceneManagement>.Instance.PauseGame(true);
    }

    /// <summary>
    /// The same key toggles the tree. The paused check lets an open tree close, because opening it
    /// paused the game. InCombat is checked before the toggle, so during combat this key neither
    /// opens nor closes the tree, although escape still closes it.
    /// </summary>
    public void OpenSkillTree() 
    {
        if (Singleton<SceneManagement>.Instance.GamePaused && !isSkillTreeOpened) return;
        if(ShopOpened) return;
        if(keyBindsTabOpened) return;

        if (InCombat)
        { 
            if(!Singleton<InfoText>.Instance.IsCoroutineRunning) StartCoroutine(Singleton<InfoText>.Instance.InfoTextRoutine("You are in combat!"));
            return;
        }
 
        if(isSkillTreeOpened)
        {
            CloseSkillTree();
            return;
        }

        Singleton<SceneManagement>.Instance.PauseGame(false);

        mainUI.SetActive(false);
        skillTreeUI.SetActive(true);
        isSkillTreeOpened = true;

        // Found by name only after the tree is activated, because GameObject.Find returns active
        // objects only.
        GameObject.Find("SPAmountText").GetComponent<TMP_Text>().text = Singleton<PlayerXPManager>.Instance.SkillPoints.ToString();
    }

    /// <summary>
    /// Resets the tree to its main view: the three named children are shown, and every other child
    /// is hidden along with the children of its "Upgrades" object. Then the game resumes and the
    /// main UI returns.
    /// </summary>
    public void CloseSkillTree()
    {
        if(!isSkillTreeOpened) return;

        Singleton<InfoText>.Instance.ClearInfoText();

        foreach (Transform child in skillTreeUI.transform)
        {
            if(child.gameObject.name == "MainSkills" || child.gameObject.name == "Background" || child.gameObject.name == "SkillPointsContainer") child.gameObject.SetActive(true);
            else
            {
                if(child.Find("Upgrades"))
                {
                    foreach (Transform arrow in child.Find("Upgrades"))
                    {
                        arrow.gameObject.SetActive(false);
                    }
                }

                child.gameObject.SetActive(false);
            }
        }

        Singleton<SceneManagement>.Instance.ResumeGame();

        mainUI.SetActive(true);
        skillTreeUI.SetActive(false);
        isSkillTreeOpened = false;

        Singleton<PlayerXPManager>.Instance.UpdateSkillPointAmountText();
    }

    /// <summary>
    /// Knockback, death and stun skip movement entirely. Speed is weaponSpeed * (1 + boots), so a
    /// weapon speed of 4 with boots at 0.25 gives 5. Because fixedDeltaTime is scaled while slowing
    /// time, each step then covers 5 * 0.002 = 0.01 units.
    /// </summary>
    private void Move()
    {
        if (knockBack.GettingKnockedBack || Singleton<PlayerHealth>.Instance.IsDead || IsStunned) { return; }

        // Skipped while dashing so the multiplied dash speed is not overwritten; with no weapon,
        // the last computed speed is kept.
        if (!isDashing && Singleton<ActiveWeapon>.Instance.CurrentActiveWeapon != null)
        {
            weaponMoveSpeed = (Singleton<ActiveWeapon>.Instance.CurrentActiveWeapon as IWeapon).GetWeaponInfo().playerMoveSpeed;
            moveSpeed = weaponMoveSpeed + (weaponMoveSpeed* clothingInfo.bootsMovementSpeed);
        }

        rb.MovePosition(rb.position + movement * (moveSpeed * Time.fixedDeltaTime));
    }

    /// <summary>
    /// Compares the mouse's screen x with the player's screen x, and equal values count as facing
    /// right. While paused, the last facing is kept.
    /// </summary>
    private void AdjustPlayerFacingDirection()
    {
        if (Singleton<SceneManagement>.Instance.GamePaused) return;

        Vector3 mousePos = Input.mousePosition; 
        Vector3 playerScreenPoint = Camera.main.WorldToScreenPoint(transform.position);

        if (mousePos.x < playerScreenPoint.x)
        {
            mySpriteRenderer.flipX = true;
            facingLeft = true;
        }
        else
        {
            mySpriteRenderer.flipX = false;
            facingLeft = false;
        }
    }

    /// <summary>
    /// Needs stamina above zero and isDashing false, so DisableDashing also blocks this. The layer
    /// change lets the player pass through enemies, and the speed is saved before it is multiplied
    /// so EndDashRoutine can restore it.
    /// </summary>
    private void Dash()
    {
        if(isSkillTreeOpened) return;

        if (!isDashing && Singleton<Stamina>.Instance.CurrentStamina > 0)
        {
            originalLayer = gameObject.layer;
            gameObject.layer = LayerMask.NameToLayer(NOCOLLISIONLAYER);
            startingMoveSpeed = moveSpeed;

            Singleton<Stamina>.Instance.UseStamina();
            isDashing = true;
            myTrailRenderer.emitting = true;

            moveSpeed *= dashSpeed;
            StartCoroutine(EndDashRoutine());
        }
    }

    /// <summary>
    /// The slider and text are looked up by name on the first call and cached; the shown number is
    /// the slider's value.
    /// </summary>
    private void UpdateManaSlider()
    {
        if (manaSlider == null)
        {
            manaSlider = GameObject.Find(MANA_SLIDER_TEXT).GetComponent<Slider>();
            manaNumberText = GameObject.Find(MANA_NUMBER_TEXT).GetComponent<TMP_Text>();
        }

        manaSlider.maxValue = maxMana;
        manaSlider.value = currentMana;
        manaNumberText.text = manaSlider.value.ToString();
    }

    /// <summary>
    /// Works by setting isDashing, which also makes Move keep its current speed; EndDashRoutine
    /// clears the flag when its cooldown finishes.
    /// </summary>
    public void DisableDashing()
    {
        isDashing = true;
    }

    public void EnableDashing()
    {
        isDashing = false;
    }

    public void StunPlayer(float duration)
    {
        StartCoroutine(StunPlayerRoutine(duration));
    }

    public void StopPlayerForDuration(float duration)
    {
        StartCoroutine(StopPlayerForDurationRoutine(duration));
    }

    /// <summary>
    /// A position is valid when neither the Foreground nor the Water tilemap has a tile under the
    /// cursor. A tilemap that is missing is skipped, so with both absent every position is valid.
    /// </summary>
    private bool IsMousePositionValid()
    {
        Tilemap foreground = GameObject.Find("Foreground")?.GetComponent<Tilemap>();
        Tilemap water = GameObject.Find("Water")?.GetComponent<Tilemap>();

        Tilemap[] tilemapsToCheck = { foreground, water };

        Vector3 worldPoint = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        // z is zeroed so the cell lookup uses the tilemap plane rather than the camera's depth.
        worldPoint.z = 0;

        foreach (var tilemap in tilemapsToCheck)
        {
            if (tilemap == null) continue;

            Vector3Int cellPosition = tilemap.WorldToCell(worldPoint);

            if (tilemap.HasTile(cellPosition)) return false;
        }

        return true;
    }

    /// <summary>
    /// Ignored while the skill tree is open or the game is paused; otherwise it flags slowing and
    /// starts the draining routine.
    /// </summary>
    private void SlowTime()
    {
        if (isSkillTreeOpened || Singleton<SceneManagement>.Instance.GamePaused) return;
        

        slowingTime = true;

        if(slowingTime) StartCoroutine(SlowTimeRoutine());
        else StartCoroutine(ResetTimeRoutine());
    }

    /// <summary>
    /// Ignored while paused; otherwise it clears the flag, which ends any running drain loop on its
    /// next pass.
    /// </summary>
    private void ResetTime()
    {
        if (Singleton<SceneManagement>.Instance.GamePaused) return;

        slowingTime = false;
        if (resetTimeCoroutine != null) StopCoroutine(resetTimeCoroutine);
        resetTimeCoroutine = StartCoroutine(ResetTimeRoutine());
    }

    public void ResetMana()
    {
        currentMana = maxMana;

        UpdateManaSlider();
    }

    /// <summary>
    /// The key binds tab is shown while the key is held and hidden on release, except when the
    /// skill tree, the shop or the pause is active.
    /// </summary>
    private void ShowKeyBindsTab()
    {
        if(isSkillTreeOpened || ShopOpened || Singleton<SceneManagement>.Instance.GamePaused) return;

        Singleton<UIManager>.Instance.KeyBindsTabUI.SetActive(true);
        keyBindsTabOpened = true;
    }

    private void HideKeyBindsTab()
    {
        if (isSkillTreeOpened || ShopOpened || Singleton<SceneManagement>.Instance.GamePaused) return;

        Singleton<UIManager>.Instance.KeyBindsTabUI.SetActive(false);
        keyBindsTabOpened = false;
    }

    /// <summary>
    /// Takes one point per 0.01 seconds of scaled time, which at a 0.1 scale is 0.1 real seconds,
    /// so full mana of 100 lasts about 10 real seconds.
    /// </summary>
    private IEnumerator SlowTimeRoutine()
    {
        if(currentMana > 0 && slowingTime)
        {
            Time.timeScale = slowTimeScale;
            Time.fixedDeltaTime = 0.02f * Time.timeScale;

            while (currentMana > 0 && slowingTime)
            {
                currentMana--;
                UpdateManaSlider();

                yield return new WaitForSeconds(0.01f);
            }

            // Only timeScale is restored here; fixedDeltaTime returns to 0.02 in ResetTimeRoutine
            // on release.
            Time.timeScale = 1f;
        }
        else yield return null;
    }

    /// <summary>
    /// Refills one point per 0.1 seconds, so empty mana of 0 reaches 100 in about 10 seconds if the
    /// key stays released.
    /// </summary>
    IEnumerator ResetTimeRoutine()
    {
        if (!slowingTime)
        {
            Time.timeScale = 1f;
            Time.fixedDeltaTime = 0.02f;

            // Refill stops as soon as slowing starts again, so a new SlowTimeRoutine and this loop
            // never both change mana for long. Each release stops the previous refill before
            // starting a new one.
            while (currentMana < maxMana && !slowingTime)
            {
                currentMana++;
                UpdateManaSlider();

                yield return new WaitForSeconds(0.1f);
            }
        }
        else yield return null;
    }

    /// <summary>
    /// After dashTime the layer, speed and trail are restored, and only after the further cooldown
    /// can a new dash start.
    /// </summary>
    private IEnumerator EndDashRoutine()
    {
        yield return new WaitForSeconds(dashTime);
        gameObject.layer = originalLayer;
        moveSpeed = startingMoveSpeed;
        myTrailRenderer.emitting = false;
        yield return new WaitForSeconds(dashCooldown);
        isDashing = false;
    }

    /// <summary>
    /// Cancels the current attack and blocks new ones until the stun ends, then plays the idle
    /// trigger.
    /// </summary>
    private IEnumerator StunPlayerRoutine(float duration)
    {
        isStunned = true;

        Singleton<ActiveWeapon>.Instance.AttackCancel();
        Singleton<ActiveWeapon>.Instance.SetCanAttack(false);

        myAnimator.SetTrigger("Stunned");

        // The speed saved here is put back when the stun ends, unless a dash ended during the stun
        // and already put its starting speed back. Move() returns early while stunned, so the zero
        // speed is only held here.
        float startMoveSpeed = moveSpeed;
        moveSpeed = 0f;

        yield return new WaitForSeconds(duration);
        isStunned = false;

        Singleton<ActiveWeapon>.Instance.SetCanAttack(true);

        myAnimator.SetTrigger("Idle");

        if (moveSpeed == 0f) moveSpeed = startMoveSpeed;
    }

    /// <summary>
    /// Like a stun but without touching attacks or animation, and the saved speed is always put
    /// back.
    /// </summary>
    private IEnumerator StopPlayerForDurationRoutine(float duration)
    {
        isStunned = true;

        float startMoveSpeed = moveSpeed;
        moveSpeed = 0f;

        yield return new WaitForSeconds(duration);

        moveSpeed = startMoveSpeed;
        isStunned = false;
    }
}
