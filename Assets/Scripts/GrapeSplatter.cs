/*
 * Hurts the player once on contact, halving the damage when its grape is weakened, and passes that
 * damage to PlayerHealth.DeflectDamage with the linked enemy; it fades out and stops hitting half
 * a second after it appears.
 */
using UnityEngine;

public class GrapeSplatter : MonoBehaviour
{
    [SerializeField]
    private float damage = 20f;

    private SpriteFade spriteFade;
    private EnemyHealth enemyHealth; // Reference to the EnemyHealth component
    private Grape grape;

    /// <summary>
    /// Must be called by whatever creates the splatter; without it there is no halving and no
    /// deflect call.
    /// </summary>
    public void Initialize(EnemyHealth enemy, Grape grape)
    {
        this.enemyHealth = enemy;
        this.grape = grape;
    }

    private void Awake()
    {
        spriteFade = GetComponent<SpriteFade>();
    }

    private void Start()
    {
        StartCoroutine(spriteFade.SlowFadeRoutine());
        // Only contacts within the first half second can deal damage.
        Invoke("DisableCollider", 0.5f);
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        PlayerHealth playerHealth = other.gameObject.GetComponent<PlayerHealth>();
        if (playerHealth)
        {
            var damageAfterModification = damage;
            if (grape != null && grape.isWeakened)
            {
                damageAfterModification /= 2f;
            }

            playerHealth.TakeDamage(damageAfterModification, true, transform);
            if (enemyHealth != null) // Check if the EnemyHealth component is assigned
            {
                // Pass the EnemyHealth reference to DeflectDamage
                Singleton<PlayerHealth>.Instance.DeflectDamage(enemyHealth, damageAfterModification);
            }

            // Turned off after the first player hit, so one splatter damages only once.
            DisableCollider();
        }
    }

    private void DisableCollider()
    {
        GetComponent<CapsuleCollider2D>().enabled = false;
    }
}
