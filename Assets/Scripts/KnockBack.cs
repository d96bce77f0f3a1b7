/*
 * Pushes a body away from a damage source with a mass-scaled impulse and flags it as knocked back
 * for knockBackTime, then zeroes its velocity. While the flag is set, EnemyPathFinding reads
 * GettingKnockedBack and skips its own MovePosition.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class KnockBack : MonoBehaviour
{
    [SerializeField] private float knockBackTime = .2f;

    private bool gettingKnockedBack;
    private Rigidbody2D rb;

    private void Awake()
    {
        rb = GetComponent<Rigidbody2D>();
    }

    public bool GettingKnockedBack
    {
        get
        {
            return gettingKnockedBack;
        }
    }

    public void GetKnockedBack(Transform damageSource, float knockBackThrust)
    {
        // Straight away from the source; scaled by mass so heavy and light bodies fly alike.
        Vector2 difference = (transform.position - damageSource.position).normalized * knockBackThrust * rb.mass;
        rb.AddForce(difference, ForceMode2D.Impulse);
        StartCoroutine(KnockRoutine());
    }

    /// <summary>
    /// Each knockback starts its own routine, and whichever ends first zeroes velocity and clears
    /// the flag.
    /// </summary>
    private IEnumerator KnockRoutine()
    {
        gettingKnockedBack = true;
        yield return new WaitForSeconds(knockBackTime);
        // Zeroing velocity ends the slide, so movement goes back to MovePosition.
        rb.velocity = Vector2.zero;

        gettingKnockedBack = false;
    }
}
