/*
 * Holds a projectile's range, the number of enemies it passes through and the damage it deals to
 * the player. Each value is set through its own method. Range defaults to 10 and damage to the
 * player defaults to 1.
 */
using UnityEngine;

public class Projectile : MonoBehaviour
{

    private int passThroughEnemies;
    private float projectileRange = 10f;

    private float damageToPlayer = 1f;

    public void Initialize(EnemyHealth enemy)
    {

    }

    public void UpdateProjectileRange(float projectileRange)
    {
        this.projectileRange = projectileRange;
    }

    public void UpdateMoveSpeed(float moveSpeed)
    {

    }

    public void UpdatePassThroughEnemies(int passThroughEnemies)
    {
        this.passThroughEnemies = passThroughEnemies;
    }

    public void MoveProjectile()
    {
        
    }

    public float GetDamageToPlayer()
    {
        return damageToPlayer;
    }

    /// <summary>
    /// Replaces the default damage of 1 that GetDamageToPlayer returns.
    /// </summary>
    public void SetDamageToPlayer(float damage)
    {
        damageToPlayer = damage;
    }
}
