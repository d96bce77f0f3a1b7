using UnityEngine;

/// <summary>
/// Has two Spawn overloads: one without arguments, and one taking a prefab and how many of it to
/// spawn.
/// </summary>
public class Spawner : MonoBehaviour
{
    public void Spawn()
    {
    }

    public void Spawn(GameObject objectToSpawn, int numberOfObjectsToSpawn)
    {
    }
}
