using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Shooter : MonoBehaviour, IEnemy
{
    // Needs a Projectile component; its damage and speed are set on the prefab.
    [SerializeField] private GameObject bulletPrefab;
    [SerializeField] private int projectilesPerBurst = 1;
    // Degrees the burst spans, centred on the player.
    [SerializeField] private float angleSpread = 0f;

    public bool isWeakened = false;

    private EnemyHealth enemyHealth;

    private void Awake()
    {
        enemyHealth = GetComponent<EnemyHealth>();
    }

    /// <summary>
    /// Fires projectilesPerBurst bullets at the player, spread evenly over angleSpread. Each is
    /// linked to this enemy, so a weakened shooter halves the damage and deflection reaches it.
    /// </summary>
    public void Attack()
    {
        Vector2 targetDirection = Singleton<PlayerController>.Instance.transform.position - transform.position;
        float targetAngle = Mathf.Atan2(targetDirection.y, targetDirection.x) * Mathf.Rad2Deg;
        float startAngle = targetAngle;
        float angleStep = 0f;

        if (projectilesPerBurst > 1)
        {
            startAngle = targetAngle - angleSpread / 2;
            angleStep = angleSpread / (projectilesPerBurst - 1);
        }

        for (int i = 0; i < projectilesPerBurst; i++)
        {
            GameObject newBullet = Instantiate(bulletPrefab, transform.position, Quaternion.Euler(0, 0, startAngle + i * angleStep));
            newBullet.GetComponent<Projectile>().Initialize(enemyHealth);
        }
    }

    public void ApplyWeakStatus(float duration)
    {
        // Projectiles read isWeakened and halve their damage until duration ends.
        StartCoroutine(WeakCoroutine(duration));


        IEnumerator WeakCoroutine(float duration)
        {
            isWeakened = true;
            yield return new WaitForSeconds(duration);
            isWeakened = false;
        }
    }
}
