using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

public class EnemyAI : MonoBehaviour
{
    [SerializeField] private float roamChangeDirFloat = 2f;
    [SerializeField] private float roamRange = 3f;
    [SerializeField] private float attackRange = 0f;
    // The IEnemy component (Bumper, Shooter, Grape) whose Attack is called in range.
    [SerializeField] private MonoBehaviour enemyType;
    [SerializeField] private float attackCooldown = 2f;
    [SerializeField] private bool stopMovingWhileAttacking = false;
    [SerializeField] private float playerXpGain = 10f;

    private enum State
    {
        Roaming,
        Attacking
    }

    private State state;
    private Vector2 originPos;
    private Vector2 roamDir;
    private float timeRoaming = 0f;
    private bool canAttack = true;
    private bool isWeakened = false;
    private EnemyHealth enemyHealth;
    private EnemyPathFinding enemyPathFinding;
    private bool isStunned;

    private void Awake()
    {
        enemyPathFinding = GetComponent<EnemyPathFinding>();
        enemyHealth = GetComponent<EnemyHealth>();
        state = State.Roaming;
    }

    private void Start()
    {
        originPos = transform.position;
        roamDir = GetRoamingDirection();
    }

    private void Update()
    {
        // A stunned enemy neither roams nor attacks.
        if (isStunned)
        {
            enemyPathFinding.StopMoving();
            return;
        }

        switch (state)
        {
            default:
            case State.Roaming:
                Roaming();
                break;
            case State.Attacking:
                Attacking();
                break;
        }
    }

    private void Roaming()
    {
        timeRoaming += Time.deltaTime;
        enemyPathFinding.MoveTo(roamDir);

        if (Vector2.Distance(transform.position, Singleton<PlayerController>.Instance.transform.position) < attackRange)
        {
            state = State.Attacking;
        }

        if (timeRoaming > roamChangeDirFloat)
        {
            roamDir = GetRoamingDirection();
        }
    }

    private void Attacking()
    {
        if (Vector2.Distance(transform.position, Singleton<PlayerController>.Instance.transform.position) > attackRange)
        {
            state = State.Roaming;
        }

        if (attackRange != 0 && canAttack)
        {
            canAttack = false;
            (enemyType as IEnemy).Attack();

            if (stopMovingWhileAttacking)
            {
                enemyPathFinding.StopMoving();
            }
            else
            {
                enemyPathFinding.MoveTo(roamDir);
            }

            StartCoroutine(AttackCooldownRoutine());
        }
    }

    private IEnumerator AttackCooldownRoutine()
    {
        yield return new WaitForSeconds(attackCooldown);
        canAttack = true;
    }

    /// <summary>
    /// A direction towards a random point within roamRange of originPos, so the enemy keeps near
    /// where it started.
    /// </summary>
    private Vector2 GetRoamingDirection()
    {
        timeRoaming = 0f;
        Vector2 roamPosition = originPos + Random.insideUnitCircle * roamRange;
        return (roamPosition - (Vector2)transform.position).normalized;
    }

    public void StunEnemy(float duration)
    {
        // Stops this enemy's path finding for the duration; isStunned stays set until it ends.
        enemyPathFinding.StopForTime(duration);
        isStunned = true;
        StartCoroutine(StunCoroutine());

        IEnumerator StunCoroutine()
        {
            yield return new WaitForSeconds(duration);
            isStunned = false;
        }
    }

    /// <summary>
    /// Halves armor and move speed for the duration, shows the Weak mark and weakens this enemy's
    /// attacks (IEnemy.ApplyWeakStatus). Re-applying while weakened neither stacks nor extends it.
    /// </summary>
    public void ApplyWeakStatus(float duration)
    {
        if (isWeakened) { return; }
        // EnemyHealth may have been added after this component woke.
        if (enemyHealth == null) { enemyHealth = GetComponent<EnemyHealth>(); }

        isWeakened = true;
        enemyHealth.armor /= 2;
        enemyPathFinding.moveSpeed /= 2;
        enemyHealth.ShowMarkForDuration("Weak", duration);
        foreach (IEnemy enemy in GetComponents<IEnemy>())
        {
            enemy.ApplyWeakStatus(duration);
        }
        StartCoroutine(WeakCoroutine());

        IEnumerator WeakCoroutine()
        {
            yield return new WaitForSeconds(duration);
            enemyHealth.armor *= 2;
            enemyPathFinding.moveSpeed *= 2;
            isWeakened = false;
        }
    }

    public float GainXP()
    {
        return playerXpGain;
    }
}
