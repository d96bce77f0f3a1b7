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

    public void StunEnemy(float duration)
    {
        // Forwards the duration to StopTimeManager and changes no state on this enemy.
        StopTimeManager.StopTimeManager.StopTime(duration);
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
