using UnityEngine;

/// <summary>
/// Declares DestroyDestructibleObject, which takes the GameObject to be destroyed.
/// </summary>
public class Destructible : MonoBehaviour
{
    public void DestroyDestructibleObject(GameObject destructibleObject)
    {
    }
}
