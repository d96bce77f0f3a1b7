/*
 * Starts the explosion coroutine, either at once with zero delay or after a given delay.
 */
using Unity.VisualScripting;
using UnityEngine;

public partial class TimedExplosion : MonoBehaviour
{
    public void Explode()
    {
        StartCoroutine(ExplodeRoutine(0f));
    }

    public void Explode(float delay)
    {
        StartCoroutine(ExplodeRoutine(delay));
    }

    public void SetExplosionPrefab(GameObject explosionPrefab)
    {
    }
}
