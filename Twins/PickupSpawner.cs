using UnityEngine;

/// <summary>
/// Declares a parameterless DropItems method.
/// </summary>
public class PickupSpawner : MonoBehaviour
{
    public void DropItems()
    {
    }
}
