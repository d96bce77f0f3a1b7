using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Shooter : MonoBehaviour, IEnemy
{
    public bool isWeakened = false;

    public void Attack()
    {
    }

    public void ApplyWeakStatus(float duration)
    {
        // Runs only a timed wait of duration seconds.
        StartCoroutine(WeakCoroutine(duration));


        IEnumerator WeakCoroutine(float duration)
        {
            yield return new WaitForSeconds(duration);
        }
    }
}
