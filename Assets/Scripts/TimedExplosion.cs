/*
 * Spawns the explosion prefab at this object's position, either at once or after a delay; with no
 * prefab set, nothing is spawned.
 */
using System.Collections;
using UnityEngine;

public class TimedExplosion : MonoBehaviour
{
    [SerializeField] private GameObject explosionPrefab;
    public void Explode()
    {
        if (explosionPrefab != null)
        {
            Instantiate(explosionPrefab, transform.position, Quaternion.identity);
        }
    }
    public void Explode(float delay)
    {
        StartCoroutine(ExplodeRoutine(delay));
    }
    private IEnumerator ExplodeRoutine(float delay)
    {
        // Waits in scaled time, so timeScale zero pauses the countdown; the coroutine ends early
        // if this object is destroyed or deactivated.
        yield return new WaitForSeconds(delay);
        if (this != null && explosionPrefab != null)
        {
            Instantiate(explosionPrefab, transform.position, Quaternion.identity);
        }
    }
    public void SetExplosionPrefab(GameObject explosionPrefab)
    {
        this.explosionPrefab = explosionPrefab;
    }
}
