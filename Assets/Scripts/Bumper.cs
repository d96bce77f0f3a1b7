/*
 * Enemy that hurts the player on contact and can be weakened for a while. While weakened, its
 * damage is halved until a coroutine restores the value captured in Awake.
 */
using System.Collections;
using UnityEngine;

public class Bumper : MonoBehaviour, IEnemy
{
    [SerializeField] private float damage = 10;
    private bool isWeakened = false;
    private float originalDamage;

    void Awake()
    {
        // Captured once, so the end of a weak status restores this inspector value, even if
        // SetDamage changed damage in the meantime.
        originalDamage = damage;
    }

    public float GetDamage()
    {
        return damage;
    }

    public void SetDamage(float newDamage)
    {
        damage = newDamage;
    }

    public void ApplyWeakStatus(float duration)
    {
        // Calls made while already weakened are ignored, so damage halves only once and the first
        // call's duration decides recovery; e.g. 10 becomes 5, then 10 again.
        if (!isWeakened)
        {
            isWeakened = true;
            damage /= 2;
            StartCoroutine(RemoveWeakStatusAfterDuration(duration));
        }
    }

    private IEnumerator RemoveWeakStatusAfterDuration(float duration)
    {
        yield return new WaitForSeconds(duration);
        damage = originalDamage;
        isWeakened = false;
    }

    /// <summary>
    /// Contact damage: touching the player hurts it (halved while weakened) with knockback, and
    /// the player's deflection hurts this enemy.
    /// </summary>
    private void OnCollisionEnter2D(Collision2D other)
    {
        PlayerHealth playerHealth = other.gameObject.GetComponent<PlayerHealth>();
        if (playerHealth)
        {
            playerHealth.TakeDamage(GetDamage(), true, transform);
            playerHealth.DeflectDamage(GetComponent<EnemyHealth>(), GetDamage());
        }
    }

    public void Attack()
    {
    }
}
