/*
 * When a collider carrying EnemyAI enters this trigger, spawns the prefab at that enemy's position
 * and parents it to the enemy so it moves with it, optionally destroying it after destroyDelay
 * seconds.
 */
using UnityEngine;

public class InstantiateOnTriggerEnter : MonoBehaviour
{

    [SerializeField] private GameObject objectToInstantiate;
    [SerializeField] private bool destroyAfterDelay = false;
    [SerializeField] private float destroyDelay;

    private void OnValidate()
    {
        // Clamps a negative delay to zero, and zeroes the delay whenever timed destruction is off.
        if(destroyDelay < 0 || !destroyAfterDelay)
            destroyDelay = 0;
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.GetComponent<EnemyAI>())
        {
            GameObject objectRef = Instantiate(objectToInstantiate, other.gameObject.transform.position, Quaternion.identity);
            objectRef.transform.parent = other.gameObject.transform;

            if(destroyAfterDelay)
                Destroy(objectRef, destroyDelay);
        }    
    }

    public void SetDestroyDelay(float delay)
    {
        destroyDelay = delay;
    }
}
