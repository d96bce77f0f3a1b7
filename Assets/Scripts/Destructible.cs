/*
 * Destroys its object when a Projectile's collider enters its trigger. Any PickupSpawner on the
 * object drops items, a VFX spawns, and then the object is removed.
 */
using UnityEngine;

public class Destructible : MonoBehaviour
{
    [SerializeField] private GameObject destroyVFX;

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.GetComponent<Projectile>())
        { 
            DestroyDestructibleObject(gameObject);
        }
    }

    public void DestroyDestructibleObject(GameObject destructibleObject)
    {
        destructibleObject.gameObject.GetComponent<PickupSpawner>()?.DropItems();
        // The VFX spawns at this component's position even when a different object is passed in.
        Instantiate(destroyVFX, transform.position, Quaternion.identity);
        Destroy(destructibleObject);
    }
}
