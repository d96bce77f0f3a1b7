using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

public class EnemyAI : MonoBehaviour
{
    private enum State
    {
        Roaming,
        Attacking
    }

    private EnemyPathFinding enemyPathFinding;
    private bool isStunned;

    private void Awake()
    {
        enemyPathFinding = GetComponent<EnemyPathFinding>();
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

    public void ApplyWeakStatus(float duration)
    {
        StartCoroutine(WeakCoroutine());

        IEnumerator WeakCoroutine()
        {
            yield return new WaitForSeconds(duration);
        }
    }

    /// <summary>
    /// Named for XP but returns a gold amount, which is 0 as written.
    /// </summary>
    public float GainXP()
    {
        float amountOfGold = 0;

        return amountOfGold;
    }
}
