/*
 * Lets an enemy lob grapes at the player: Attack starts the attack animation and turns to face the
 * player, then the animation event spawns a projectile that is handed this enemy's EnemyHealth,
 * while a timed weak flag can be raised separately.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Grape : MonoBehaviour, IEnemy
{
    // Needs a GrapeProjectile component.
    [SerializeField] private GameObject grapeProjectilePrefab;

    public bool isWeakened = false;

    private readonly int ATTACK_HASH = Animator.StringToHash("Attack");

    private Animator myAnimator;
    private SpriteRenderer spriteRenderer;
    private EnemyHealth enemyHealth;

    private void Awake()
    {
        myAnimator = GetComponent<Animator>();
        spriteRenderer = GetComponent<SpriteRenderer>();
        enemyHealth = GetComponent<EnemyHealth>();
    }

    /// <summary>
    /// Faces the player and plays the attack; the animation's SpawnProjectileAnimEvent lobs the
    /// grape.
    /// </summary>
    public void Attack()
    {
        myAnimator.SetTrigger(ATTACK_HASH);

        // flipX is true when the player stands to the left, for example grape at x 5 and player at
        // x 2 gives 3 > 0.
        spriteRenderer.flipX = transform.position.x - Singleton<PlayerController>.Instance.transform.position.x > 0;
    }

    public void SpawnProjectileAnimEvent()
    {
        GameObject grapeProjectile = Instantiate(grapeProjectilePrefab, transform.position, Quaternion.identity);
        grapeProjectile.GetComponent<GrapeProjectile>().Initialize(enemyHealth);
    }

    public void ApplyWeakStatus(float duration)
    {
        // Splatters read isWeakened and halve their damage until duration ends.
        StartCoroutine(WeakCoroutine(duration));

        // Each call runs its own coroutine, and the first one to end clears the flag.
        IEnumerator WeakCoroutine(float duration)
        {
            isWeakened = true;
            yield return new WaitForSeconds(duration);
            isWeakened = false;
        }
    }
}
