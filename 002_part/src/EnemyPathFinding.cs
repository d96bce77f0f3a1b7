using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemyPathFinding : MonoBehaviour
{
    [SerializeField] public float moveSpeed = 0;

    /// <summary>
    /// Always returns 0 as written, whatever moveSpeed holds.
    /// </summary>
    public float OriginalMoveSpeed { get { return 0; } }

    public void MoveTo(Vector2 targetPosition)
    {
        
    }

    public void StopMoving()
    {

    }

    public void StopForTime(float duration)
    {
        StartCoroutine(StopForTimeRoutine());
        IEnumerator StopForTimeRoutine()
        {
            // Saves the current speed and restores it after duration. A second call while stopped
            // saves 0, and because it finishes last, the enemy stays at 0.
            float preStopForTimeMoveSpeed = moveSpeed;
            moveSpeed = 0;
            yield return new WaitForSeconds(duration);
            moveSpeed = preStopForTimeMoveSpeed;
        }
    }
}
