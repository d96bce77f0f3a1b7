/*
 * Moves along its own right axis each frame and destroys itself once it is farther than
 * projectileRange from where it started. It also destroys itself when trigger contacts drive its
 * pass-through budget below zero. Initialize ties an enemy-fired projectile to the enemy that
 * fired it, so that enemy's weakened state can halve the damage and the player can deflect damage
 * back to it. The Update setters replace speed, range and pass-through count on a spawned
 * instance.
 */
using UnityEngine;

public class Projectile : MonoBehaviour
{
    [SerializeField] private GameObject particleOnHitPrefabVFX;
    [SerializeField] private float moveSpeed = 22f;
    [SerializeField] private float projectileRange = 10f;
    /// <summary>
    /// Counts down on hits, and the projectile is destroyed only when it goes negative. With 0 the
    /// first enemy hit destroys it; with 1 it survives one enemy hit but not a barricade, which
    /// costs 2.
    /// </summary>
    [SerializeField] private int passThroughEnemies;
    // for enemies
    [SerializeField] private bool isEnemyProjectile = false;

    [SerializeField] private float damageToPlayer = 0f;

    private Vector3 startPosition;
    private EnemyHealth enemyHealth;
    private Shooter shooter;

    public void Initialize(EnemyHealth enemy)
    {
        enemyHealth = enemy;
        shooter = enemy.GetComponent<Shooter>();
    }
    
    /// <summary>
    /// Runs in the editor and forces player damage to zero on any projectile not marked as an enemy
    /// projectile.
    /// </summary>
    private void OnValidate()
    {
        if (!isEnemyProjectile)
        {
            damageToPlayer = 0f;
        }
    }

    void Start()
    {
        // Range is measured from the position at Start, not from the spawn call.
        startPosition = transform.position;
    }

    void Update()
    {
        MoveProjectile();
        DetectProjectileDistance();
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        EnemyHealth enemyHealth = other.gameObject.GetComponent<EnemyHealth>();
        Indestructible indestructible = other.gameObject.GetComponent<Indestructible>();
        PlayerHealth player = other.gameObject.GetComponent<PlayerHealth>();
        DamageSource damageSource = other.gameObject.GetComponent<DamageSource>();
        Projectile projectile = other.gameObject.GetComponent<Projectile>();

        // Contacts with these named clones are ignored completely: no pass-through is spent and no
        // salvo hit is counted.
        if (other.name == "SalvoArrow(Clone)"
            || other.name == "SalvoArrow 1(Clone)"
            || other.name == "SalvoArrow 2(Clone)"
            || other.name == "SalvoArrow 3(Clone)"
            || other.name == "BloodMistDagger(Clone)")
        {
            return;
        }

        // other is not a trigger = Barracades or player & enemy (circle collider default is not checked to be trigger)
        if (!other.isTrigger && (enemyHealth || indestructible || player) || damageSource)  
        {   
            // hit player
            if ((player && isEnemyProjectile) || (enemyHealth && !isEnemyProjectile))
            {
                // Both cases read damageToPlayer. A weakened shooter halves it, for example 4
                // becomes 2.
                float damage = damageToPlayer;

                if(shooter != null && shooter.isWeakened)
                {
                    damage /= 2;
                }

                // player takes damage & enemy deflects damage
                player?.TakeDamage(damage, false, this.transform);
                if (this.enemyHealth != null) 
                {
                    player?.DeflectDamage(this.enemyHealth, damage);
                }

                passThroughEnemies--;
                Instantiate(particleOnHitPrefabVFX, transform.position, transform.rotation);
            } 
            // hit barracades
            else if (!other.isTrigger && indestructible || damageSource)
            {
                passThroughEnemies -= 2;
                Instantiate(particleOnHitPrefabVFX, transform.position, transform.rotation);
            }        
        }
        // other is a trigger = other projectiles (circle collider trigger is checked)
        else if (other.isTrigger && projectile != null && projectile.isEnemyProjectile && !isEnemyProjectile)
        {
            // destroy projectiles other than snipe arrow
            if (gameObject.name != "SnipeArrow(Clone)")
            {
                passThroughEnemies -= 1;
            }
            Instantiate(particleOnHitPrefabVFX, transform.position, transform.rotation);
        }

        // avoid damaging enemies more than allowed
        if (this.name == "SalvoArrow 3(Clone)" && enemyHealth)
        {
            enemyHealth.SalvoArrowHits++;
        }

        if (passThroughEnemies < 0)
        {
            Destroy(gameObject);
        }
    }

    public void UpdateProjectileRange(float projectileRange)
    {
        this.projectileRange = projectileRange;
    }

    public void UpdateMoveSpeed(float moveSpeed)
    {
        this.moveSpeed = moveSpeed;
    }

    public void UpdatePassThroughEnemies(int passThroughEnemies)
    {
        this.passThroughEnemies = passThroughEnemies;
    }

    private void DetectProjectileDistance()
    {
        // Uses straight-line distance, so with range 10 the projectile is destroyed once it is
        // more than 10 units from its start.
        if (Vector3.Distance(transform.position, startPosition) > projectileRange)
        {
            Destroy(gameObject);
        }
    }

    public void MoveProjectile()
    {
        // Translate works in local space, so the projectile moves along whatever direction it was
        // rotated to face.
        transform.Translate(Vector3.right * moveSpeed * Time.deltaTime);
    }

    public float GetDamageToPlayer()
    {
        return damageToPlayer;
    }

    public void SetDamageToPlayer(float damage)
    {
        damageToPlayer = damage;
    }
}
