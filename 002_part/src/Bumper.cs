using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class Bumper : MonoBehaviour, IEnemy
{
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
            // The value saved here is restored after duration. If a second call starts while one
            // is active, it saves 6 as the value to restore.
            float initialDestroyCooldown = destroyCooldown;
            destroyCooldown = 6;

            yield return new WaitForSeconds(duration);

            destroyCooldown = initialDestroyCooldown;
        }
    }

    public void Attack()
    {
    }
}
