using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Grape : MonoBehaviour, IEnemy
{
    public bool isWeakened = false;

    public void Attack()
    {
    }

    public void SpawnProjectileAnimEvent()
    {

    }

    public void ApplyWeakStatus(float duration)
    {
        // The weak status lasts only for the wait; nothing is changed before or after it.
        StartCoroutine(WeakCoroutine(duration));

        IEnumerator WeakCoroutine(float duration)
        {
            yield return new WaitForSeconds(duration);
        }
    }
}
