/*
 * Tracks one enemy's health and decides what happens on each hit and on death. TakeDamage removes
 * the armor share, adds the curse bonus, shows a pop-up colored by the player's current weapon,
 * subtracts the result, plays a sound, heals the player by life leech, and starts a flash, a
 * delayed death check and a short invulnerability window. Burning and bleeding coroutines call
 * back into TakeDamage, slow changes path-finding speed, and static electricity waits for a
 * collision with another enemy. ShowMarkForDuration keeps at most one icon per status, and
 * UpdateMarkPositions lays them out in a centered row. Death runs after the flash: grapes use a
 * delayed routine, other enemies drop items, grant XP and are destroyed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemyHealth : MonoBehaviour
{
    [SerializeField]
    private float startingHealth = 50f;

    [SerializeField]
    private GameObject deathVFXPrefab;

    [SerializeField]
    private AudioClip[] hitSounds;

    [SerializeField]
    private AudioClip[] deathSounds;

    /// <summary>
    /// Force passed to KnockBack.GetKnockedBack when a hit asks for knockback.
    /// </summary>
    [SerializeField]
    public float knockBackThrust = 15f;

    /// <summary>
    /// Read as a percentage of each hit that is removed before any curse bonus.
    /// </summary>
    [SerializeField]
    public float armor;

    /// <summary>
    /// Seconds after an accepted hit during which every further TakeDamage call, including burn and
    /// bleed ticks, is ignored.
    /// </summary>
    [SerializeField]
    private float damageRecoveryTime = 0.2f;

    [SerializeField]
    private GameObject weakMarkPrefab;

    [SerializeField]
    private GameObject burningMarkPrefab;

    [SerializeField]
    private GameObject bleedingMarkPrefab;

    [SerializeField]
    private GameObject stunnedMarkPrefab;

    [SerializeField]
    private GameObject vampCursedMarkPrefab;

    [SerializeField]
    private GameObject slowedMarkPrefab;

    [SerializeField]
    private GameObject staticMarkPrefab;

    /// <summary>
    /// Seconds of weak status applied through EnemyAI once the salvo count reaches three.
    /// </summary>
    private float salvoWeakDuration = 3f;
    private float currentHealth;
    /// <summary>
    /// Stored when static electricity is applied and dealt to both enemies when the charge is spent
    /// on a collision.
    /// </summary>
    private float staticElectricityDamage;
    /// <summary>
    /// Extra percent of damage taken while IsCursed; set by SetCursedDamagePercentage.
    /// </summary>
    private float cursedDamagePercentage = 0f;
    private float cursedLifeLeechPercentage = 0f;

    private bool canTakeDamage = true;
    private KnockBack knockBack;
    private Flash flash;
    private AudioSource audioSource;
    /// <summary>
    /// Each of these holds the live icon for one status, or null when none is shown, so a repeated
    /// status reuses its icon instead of stacking a second one.
    /// </summary>
    private GameObject weakMarkInstance;
    private GameObject burningMarkInstance;
    private GameObject bleedingMarkInstance;
    private GameObject stunnedMarkInstance;
    private GameObject vampCursedMarkInstance;
    private GameObject slowedMarkInstance;
    private GameObject staticMarkInstance;
    /// <summary>
    /// Each timer destroys its matching icon; it is stopped and replaced when that status's
    /// duration is refreshed.
    /// </summary>
    private Coroutine weakMarkCoroutine;
    private Coroutine burningMarkCoroutine;
    private Coroutine bleedingMarkCoroutine;
    private Coroutine stunnedMarkCoroutine;
    private Coroutine vampCursedMarkCoroutine;
    private Coroutine slowedMarkCoroutine;
    private Coroutine staticMarkCoroutine;
    private Coroutine salvoArrowCountRestoreCoroutine;
    private Coroutine slowStatusCoroutine;
    private Coroutine grapeDeathCoroutine;

    /// <summary>
    /// This class only reads and resets this count: three stored hits apply weak status, and five
    /// seconds without a hit reset it.
    /// </summary>
    public int SalvoArrowHits { get; set; } = 0;
    public bool HasStaticElectricity { get; private set; } = false;
    public bool IsCursed { get; set; } = false;

    private void Awake()
    {
        knockBack = GetComponent<KnockBack>();
        flash = GetComponent<Flash>();
        audioSource = GetComponent<AudioSource>();
    }

    private void Start()
    {
        currentHealth = startingHealth;
    }

    /// <summary>
    /// Runs after this frame's movement, so the icon row uses the current position and collider
    /// height.
    /// </summary>
    private void LateUpdate()
    {
        UpdateMarkPositions();
    }

    /// <summary>
    /// A charged enemy touching an uncharged enemy hurts both and spends its charge; touching a
    /// charged enemy or any non-enemy object does nothing.
    /// </summary>
    private void OnCollisionEnter2D(Collision2D other)
    {
        if (HasStaticElectricity)
        {
            if (other.gameObject.GetComponent<EnemyHealth>() &&
                !other.gameObject.GetComponent<EnemyHealth>().HasStaticElectricity)
            {
                // Both hits go through TakeDamage, so armor, curse, life leech and the recovery
                // window apply to them.
                this.TakeDamage(staticElectricityDamage, false);
                other.gameObject.GetComponent<EnemyHealth>()
                    .TakeDamage(staticElectricityDamage, false);
                HasStaticElectricity = false;
                if (staticMarkInstance != null)
                {
                    Destroy(staticMarkInstance);
                    staticMarkInstance = null;
                    StopCoroutine(staticMarkCoroutine);
                    staticMarkCoroutine = null;
                }
            }
        }
    }

    public void TakeDamage(float damage, bool withKnockBack)
    {
        if (canTakeDamage)
        {
            // Armor 25 turns a 40-damage hit into 40 - 0.4 * 25 = 30.
            var damageDealt = damage - (damage / 100) * armor;
            if (IsCursed)
            {
                // With cursedDamagePercentage 20, those 30 become 30 + 0.3 * 20 = 36.
                damageDealt += (damageDealt / 100) * cursedDamagePercentage;
            }

            var colorOfPopUp = new Color();
            // The color comes from the player's held weapon object, whose name carries Unity's
            // "(Clone)" suffix, so burn and bleed ticks show the color of whatever is held;
            // unknown weapons show white.
            switch (Singleton<ActiveWeapon>.Instance.CurrentActiveWeapon.name)
            {
                case "Sword(Clone)":
                    colorOfPopUp = new Color(1f, 0.5f, 0f);
                    break;
                case "Bow(Clone)":
                    colorOfPopUp = new Color(1f, 1f, 0f);
                    break;
                case "Staff(Clone)":
                    colorOfPopUp = new Color(0f, 1f, 1f);
                    break;
                case "Daggers(Clone)":
                    colorOfPopUp = new Color(1f, 0f, 0f);
                    break;
                default:
                    colorOfPopUp = new Color(1f, 1f, 1f);
                    break;
            }

            // The shown number is the damage rounded to two decimals, so 0.183 shows as "0.18".
            Singleton<DamagePopUpGenerator>.Instance.CreatePopUp(transform.position,
                (Mathf.Round(damageDealt * 100) / 100).ToString(), colorOfPopUp);
            // Set before health changes and cleared only by DamageRecoveryRoutine.
            canTakeDamage = false;
            currentHealth -= damageDealt;
            // Runs on every accepted hit, not only on arrow hits.
            CheckSalvoArrowCount();
            if (currentHealth > 0)
            {
                StartCoroutine(PlayHitSoundWithRandomDelay());
            }
            else
            {
                StartCoroutine(PlayDeathSoundWithRandomDelay());
            }

            // Checked with >= 0, so a hit leaving exactly 0 health still leeches: with 10 health,
            // 10 damage leeches, 12 damage leaves -2 and does not.
            if (currentHealth >= 0)
            {
                if (IsCursed)
                {
                    // With damageDealt 36 and cursedLifeLeechPercentage 50, the player receives 36
                    // + 18 = 54.
                    Singleton<PlayerHealth>.Instance.PlayerLifeLeech(damageDealt + (damageDealt / 100) * cursedLifeLeechPercentage);
                }
                else
                {
                    Singleton<PlayerHealth>.Instance.PlayerLifeLeech(damageDealt);
                }
            }

            // Pushes away from the player's position.
            if (withKnockBack) knockBack.GetKnockedBack(Singleton<PlayerController>.Instance.transform, knockBackThrust);
            StartCoroutine(flash.FlashRoutine());
            // Death is checked only after the flash's restore time, so a killed enemy finishes
            // flashing before it is removed.
            StartCoroutine(CheckDetectedDeathRoutine());
            StartCoroutine(DamageRecoveryRoutine());
        }
    }

    /// <summary>
    /// Acts only at zero or less health; grapes hand the rest of their death to GrapeDeathRoutine
    /// and return early.
    /// </summary>
    private void DetectDeath()
    {
        if (currentHealth <= 0)
        {
            if (gameObject.GetComponent<Grape>())
            {
                // A later death check during the delay does not start a second routine.
                if (grapeDeathCoroutine == null) grapeDeathCoroutine = StartCoroutine(GrapeDeathRoutine(0.25f));
                return;
            }

            // Enemies with a TimedExplosion explode at once on death.
            if (gameObject.GetComponent<TimedExplosion>())
            {
                gameObject.GetComponent<TimedExplosion>().Explode();
            }

            Instantiate(deathVFXPrefab, transform.position, Quaternion.identity);
            // Enemies without DoesNotDropItems need a PickupSpawner here.
            if (!gameObject.GetComponent<DoesNotDropItems>())
            {
                GetComponent<PickupSpawner>().DropItems();
            }

            // XP is granted before Destroy, while the enemy object can still be passed in.
            Singleton<PlayerXPManager>.Instance.AddXP(gameObject);
            Destroy(gameObject);
        }
    }

    public float GetCurrentHealth()
    {
        return currentHealth;
    }

    public float GetStartingHealth()
    {
        return startingHealth;
    }

    /// <summary>
    /// Creates the icon as a child of the enemy if absent and restarts its timer, so a repeat call
    /// resets the remaining time to the new duration instead of adding to it; an unknown name only
    /// re-lays the row.
    /// </summary>
    public void ShowMarkForDuration(string markName, float duration)
    {
        var enemyCollider = GetComponent<CapsuleCollider2D>();
        // 0.5 units above the collider's height; UpdateMarkPositions at the end overwrites this
        // with the row layout.
        var position = transform.position + Vector3.up * (enemyCollider.bounds.size.y + 0.5f);
        
        switch (markName)
        {
            case "Weak":
                if (weakMarkInstance == null)
                {
                    weakMarkInstance = Instantiate(weakMarkPrefab, position, Quaternion.identity, transform);
                }

                if (weakMarkCoroutine != null) StopCoroutine(weakMarkCoroutine);
                weakMarkCoroutine = StartCoroutine(ShowMarkRoutine(weakMarkInstance, duration));
                break;
            case "Burning":
                if (burningMarkInstance == null)
                {
                    burningMarkInstance = Instantiate(burningMarkPrefab, position, Quaternion.identity, transform);
                }

                if (burningMarkCoroutine != null) StopCoroutine(burningMarkCoroutine);
                burningMarkCoroutine = StartCoroutine(ShowMarkRoutine(burningMarkInstance, duration));
                break;
            case "Bleeding":
                if (bleedingMarkInstance == null)
                {
                    bleedingMarkInstance = Instantiate(bleedingMarkPrefab, position, Quaternion.identity, transform);
                }

                if (bleedingMarkCoroutine != null) StopCoroutine(bleedingMarkCoroutine);
                bleedingMarkCoroutine = StartCoroutine(ShowMarkRoutine(bleedingMarkInstance, duration));
                break;
            case "Stunned":
                if (stunnedMarkInstance == null)
                {
                    stunnedMarkInstance = Instantiate(stunnedMarkPrefab, position, Quaternion.identity, transform);
                }

                if (stunnedMarkCoroutine != null) StopCoroutine(stunnedMarkCoroutine);
                stunnedMarkCoroutine = StartCoroutine(ShowMarkRoutine(stunnedMarkInstance, duration));
                break;
            case "VampiricCurse":
                if (vampCursedMarkInstance == null)
                {
                    vampCursedMarkInstance = Instantiate(vampCursedMarkPrefab, position, Quaternion.identity, transform);
                }

                if (vampCursedMarkCoroutine != null) StopCoroutine(vampCursedMarkCoroutine);
                vampCursedMarkCoroutine = StartCoroutine(ShowMarkRoutine(vampCursedMarkInstance, duration));
                break;
            case "Slowed":
                if (slowedMarkInstance == null)
                {
                    slowedMarkInstance = Instantiate(slowedMarkPrefab, position, Quaternion.identity, transform);
                }

                if (slowedMarkCoroutine != null) StopCoroutine(slowedMarkCoroutine);
                slowedMarkCoroutine = StartCoroutine(ShowMarkRoutine(slowedMarkInstance, duration));
                break;
            case "StaticElectricity":
                if (staticMarkInstance == null)
                {
                    staticMarkInstance = Instantiate(staticMarkPrefab, position, Quaternion.identity, transform);
                }

                if (staticMarkCoroutine != null) StopCoroutine(staticMarkCoroutine);
                staticMarkCoroutine = StartCoroutine(ShowMarkRoutine(staticMarkInstance, duration));
                break;
        }

        UpdateMarkPositions();
    }

    /// <summary>
    /// Icons are placed in a fixed order, 0.75 units apart, centered over the enemy: with three
    /// icons startOffset is -(2 * 0.75) / 2 = -0.75, giving x offsets -0.75, 0 and 0.75; one icon
    /// sits at 0.
    /// </summary>
    private void UpdateMarkPositions()
    {
        var marks = new List<GameObject>();
        if (weakMarkInstance != null) marks.Add(weakMarkInstance);
        if (burningMarkInstance != null) marks.Add(burningMarkInstance);
        if (bleedingMarkInstance != null) marks.Add(bleedingMarkInstance);
        if (stunnedMarkInstance != null) marks.Add(stunnedMarkInstance);
        if (vampCursedMarkInstance != null) marks.Add(vampCursedMarkInstance);
        if (slowedMarkInstance != null) marks.Add(slowedMarkInstance);
        if (staticMarkInstance != null) marks.Add(staticMarkInstance);

        var markOffset = 0.75f;
        var startOffset = -((marks.Count - 1) * markOffset) / 2;

        var enemyCollider = GetComponent<CapsuleCollider2D>();
        Vector3 position = transform.position + Vector3.up * (enemyCollider.bounds.size.y + 0.5f);

        for (int i = 0; i < marks.Count; i++)
        {
            marks[i].transform.position = position + Vector3.right * (startOffset + i * markOffset);
        }
    }

    /// <summary>
    /// Skipped once the player is dead; each call starts an independent routine, so two burns run
    /// side by side, and no icon is shown here.
    /// </summary>
    public void BurningStatusEffect(float burnDuration, float damageAmount, float damageFrequency)
    {
        if (Singleton<PlayerHealth>.Instance.IsDead) return;
        StartCoroutine(BurningRoutine(burnDuration, damageAmount, damageFrequency));
    }

    public void BleedingStatusEffect(float bleedDuration, float damageAmount, float damageFrequency)
    {
        if (Singleton<PlayerHealth>.Instance.IsDead) return;
        StartCoroutine(BleedingRoutine(bleedDuration, damageAmount, damageFrequency));
    }

    /// <summary>
    /// A new slow stops the running one before starting its own timer.
    /// </summary>
    public void SlowStatusEffect(float duration)
    {
        if (slowStatusCoroutine != null) StopCoroutine(slowStatusCoroutine);
        slowStatusCoroutine = StartCoroutine(SlowStatusEffectRoutine(duration));
    }

    /// <summary>
    /// Only the first application counts: while charged, later calls keep the stored damage. The
    /// 9999-second icon lasts until the charge is spent by a collision.
    /// </summary>
    public void StaticElectricityStatusEffect(float damageAmount)
    {
        if (!HasStaticElectricity)
        {
            HasStaticElectricity = true;
            staticElectricityDamage = damageAmount;
            ShowMarkForDuration("StaticElectricity", 9999f);
        }
    }

    /// <summary>
    /// At exactly three the enemy is weakened and the count reset; otherwise a fresh five-second
    /// timer starts, so the three hits must each land within five seconds of the previous one.
    /// </summary>
    private void CheckSalvoArrowCount()
    {
        if (SalvoArrowHits == 3)
        {
            gameObject.GetComponent<EnemyAI>().ApplyWeakStatus(salvoWeakDuration);
            SalvoArrowHits = 0;
        }
        else
        {
            if (salvoArrowCountRestoreCoroutine != null) StopCoroutine(salvoArrowCountRestoreCoroutine);
            salvoArrowCountRestoreCoroutine = StartCoroutine(SalvoArrowCountRestoreRoutine());
        }
    }

    /// <summary>
    /// Percent value, for example 20 for a fifth more damage.
    /// </summary>
    public void SetCursedDamagePercentage(float newDamagePercentage)
    {
        cursedDamagePercentage = newDamagePercentage;
    }
    
    public void SetCursedLifeLeechPercentage(float newLifeLeechPercentage)
    {
        cursedLifeLeechPercentage = newLifeLeechPercentage;
    }

    /// <summary>
    /// A delay of up to 0.1 seconds, and no sound when the array is empty.
    /// </summary>
    private IEnumerator PlayHitSoundWithRandomDelay()
    {
        float delay = Random.Range(0f, 0.1f);
        yield return new WaitForSeconds(delay);
        if (hitSounds.Length > 0)
        {
            var clip = hitSounds[Random.Range(0, hitSounds.Length)];
            audioSource.PlayOneShot(clip);
        }
    }

    private IEnumerator PlayDeathSoundWithRandomDelay()
    {
        float delay = Random.Range(0f, 0.1f);
        yield return new WaitForSeconds(delay);
        if (deathSounds.Length > 0)
        {
            var clip = deathSounds[Random.Range(0, deathSounds.Length)];
            audioSource.PlayOneShot(clip);
        }
    }

    /// <summary>
    /// Restarted on every hit that does not trigger weak status.
    /// </summary>
    private IEnumerator  SalvoArrowCountRestoreRoutine()
    {
        yield return new WaitForSeconds(5f);
        SalvoArrowHits = 0;
    }

    /// <summary>
    /// After the delay it clears whichever field still refers to this icon, then destroys it and
    /// re-lays the remaining row.
    /// </summary>
    private IEnumerator ShowMarkRoutine(GameObject mark, float duration)
    {
        yield return new WaitForSeconds(duration);
        if (mark == weakMarkInstance)
        {
            weakMarkInstance = null;
        }
        else if (mark == burningMarkInstance)
        {
            burningMarkInstance = null;
        }
        else if (mark == bleedingMarkInstance)
        {
            bleedingMarkInstance = null;
        }
        else if (mark == stunnedMarkInstance)
        {
            stunnedMarkInstance = null;
        }
        else if (mark == vampCursedMarkInstance)
        {
            vampCursedMarkInstance = null;
        }
        else if (mark == slowedMarkInstance)
        {
            slowedMarkInstance = null;
        }
        else if (mark == staticMarkInstance)
        {
            staticMarkInstance = null;
        }

        Destroy(mark);
        UpdateMarkPositions();
    }

    private IEnumerator DamageRecoveryRoutine()
    {
        yield return new WaitForSeconds(damageRecoveryTime);
        canTakeDamage = true;
    }

    /// <summary>
    /// Waits the flash's restore time so death follows the visible flash.
    /// </summary>
    private IEnumerator CheckDetectedDeathRoutine()
    {
        yield return new WaitForSeconds(flash.GetRestoreMaxTime());
        DetectDeath();
    }

    /// <summary>
    /// The first tick lands at once, then one every damageFrequency until the summed time reaches
    /// burnDuration: duration 3 and frequency 1 give ticks at 0, 1 and 2. Ticks inside the recovery
    /// window are ignored.
    /// </summary>
    private IEnumerator BurningRoutine(float burnDuration, float damageAmount, float damageFrequency)
    {
        float elapsedTime = 0f;

        while (elapsedTime < burnDuration)
        {
            // Unity's null comparison is true once this component is destroyed, which ends the
            // loop after death.
            if (this == null) yield break;
            TakeDamage(damageAmount, false);
            yield return new WaitForSeconds(damageFrequency);
            elapsedTime += damageFrequency;
        }
    }

    /// <summary>
    /// Same timing and stop rules as BurningRoutine.
    /// </summary>
    private IEnumerator BleedingRoutine(float bleedDuration, float damageAmount, float damageFrequency)
    {
        float elapsedTime = 0f;

        while (elapsedTime < bleedDuration)
        {
            if (this == null) yield break;
            TakeDamage(damageAmount, false);
            yield return new WaitForSeconds(damageFrequency);
            elapsedTime += damageFrequency;
        }
    }
    
    /// <summary>
    /// Does nothing when the enemy has no EnemyPathFinding.
    /// </summary>
    private IEnumerator SlowStatusEffectRoutine(float duration)
    {
        var enemyPathFinding = GetComponent<EnemyPathFinding>();
        if (enemyPathFinding != null)
        {
            var originalMoveSpeed = enemyPathFinding.OriginalMoveSpeed;
            // Always halves from OriginalMoveSpeed, so overlapping slows never stack below half.
            // A new slow replaces the running one; full speed returns when the latest timer ends.
            enemyPathFinding.moveSpeed = originalMoveSpeed / 2;
            ShowMarkForDuration("Slowed", duration);
            yield return new WaitForSeconds(duration);
            enemyPathFinding.moveSpeed = originalMoveSpeed;
            // Removes the icon directly as well, alongside the icon timer started above with the
            // same duration.
            Destroy(slowedMarkInstance);
            slowedMarkInstance = null;
        }
    }

    /// <summary>
    /// Explodes at once, waits, then spawns through the required Spawner before the same VFX,
    /// drops, XP and destruction as DetectDeath.
    /// </summary>
    private IEnumerator GrapeDeathRoutine(float seconds)
    {
        if (gameObject.GetComponent<TimedExplosion>())
        {
            gameObject.GetComponent<TimedExplosion>().Explode();
        }

        yield return new WaitForSeconds(seconds);
        gameObject.GetComponent<Spawner>().Spawn();
        Instantiate(deathVFXPrefab, transform.position, Quaternion.identity);
        if (!gameObject.GetComponent<DoesNotDropItems>())
        {
            GetComponent<PickupSpawner>().DropItems();
        }

        Singleton<PlayerXPManager>.Instance.AddXP(gameObject);
        Destroy(gameObject);
    }
}
