using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class Bumper : MonoBehaviour, IEnemy
{
    private float initialDestroyCooldown;
    private int weakCount;

    public float GetDamage()
    {
        return 0;
    }

    public void SetDamage(float newDamage)
    {

    }

    public void ApplyWeakStatus(float duration)
    {
        StartCoroutine(WeakCoroutine(duration));

        IEnumerator WeakCoroutine(float duration)
        {
            // The value saved here is restored after duration. A second call while one is active
            // keeps the value the first saved, and the last to end restores it.
            if (weakCount++ == 0) initialDestroyCooldown = destroyCooldown;
            destroyCooldown = 6;

            yield return new WaitForSeconds(duration);

            if (--weakCount == 0) destroyCooldown = initialDestroyCooldown;
        }
    }

    public void Attack()
    {
    }
}
