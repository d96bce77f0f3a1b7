/*
 * Instantiates copies of a prefab at this object's position with no rotation. The prefab and count
 * come from the inspector or from the caller.
 */
using UnityEngine;

public class Spawner : MonoBehaviour
{
    [SerializeField]
    private GameObject objectToSpawn;
    [SerializeField] private int numberOfObjectsToSpawn = 1;
    
    public void Spawn()
    {
        // A count of zero or less spawns nothing.
        for (int i = 0; i < numberOfObjectsToSpawn; i++)
        {
            Instantiate(objectToSpawn, transform.position, Quaternion.identity);
        }
    }
    
    /// <summary>
    /// These parameters shadow the serialized fields, which stay unchanged.
    /// </summary>
    public void Spawn(GameObject objectToSpawn , int numberOfObjectsToSpawn)
    {
        for (int i = 0; i < numberOfObjectsToSpawn; i++)
        {
            Instantiate(objectToSpawn, transform.position, Quaternion.identity);
        }
    }
}
