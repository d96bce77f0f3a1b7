using System.Collections.Generic;
using UnityEngine;

public class TriggerColliderTracker : MonoBehaviour
{
    // Optional: agrega un método para que otro script consulte los objetos con componente T
    public List<GameObject> GetObjectsWithComponent<T>() where T : Component
    {
        // Callers always get a new, empty list, never null.
        return new();
    }
}
