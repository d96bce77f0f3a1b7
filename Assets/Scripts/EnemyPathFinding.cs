using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemyPathFinding : MonoBehaviour
{
    [SerializeField] public float moveSpeed = 0;

    private float originalMoveSpeed;
    private Vector2 moveDir;
    private Rigidbody2D rb;
    private KnockBack knockBack;
    private SpriteRenderer spriteRenderer;
    private float preStopForTimeMoveSpeed;
    private int stopCount;

    /// <summary>
    /// The moveSpeed this enemy had when it woke; slows and weak status restore to it.
    /// </summary>
    public float OriginalMoveSpeed { get { return originalMoveSpeed; } }

    private void Awake()
    {
        originalMoveSpeed = moveSpeed;
        rb = GetComponent<Rigidbody2D>();
        knockBack = GetComponent<KnockBack>();
        spriteRenderer = GetComponent<SpriteRenderer>();
    }

    private void FixedUpdate()
    {
        // A knocked-back body is left to the knockback force.
        if (knockBack.GettingKnockedBack) { return; }

        rb.MovePosition(rb.position + moveDir * (moveSpeed * Time.fixedDeltaTime));

        if (moveDir.x < 0)
        {
            spriteRenderer.flipX = true;
        }
        else if (moveDir.x > 0)
        {
            spriteRenderer.flipX = false;
        }
    }

    /// <summary>
    /// Takes the direction to move in (EnemyAI passes a normalized direction), not a point.
    /// </summary>
    public void MoveTo(Vector2 direction)
    {
        moveDir = direction;
    }

    public void StopMoving()
    {
        moveDir = Vector2.zero;
    }

    public void StopForTime(float duration)
    {
        StartCoroutine(StopForTimeRoutine());
        IEnumerator StopForTimeRoutine()
        {
            // Saves the current speed and restores it after duration. A second call while stopped
            // keeps the speed the first saved, and the last stop to end restores it.
            if (stopCount++ == 0) preStopForTimeMoveSpeed = moveSpeed;
            moveSpeed = 0;
            yield return new WaitForSeconds(duration);
            if (--stopCount == 0) moveSpeed = preStopForTimeMoveSpeed;
        }
    }
}
