using UnityEngine;

/// <summary>
/// Declares SetDestroyDelay, which takes a delay in seconds.
/// </summary>
public class InstantiateOnTriggerEnter : MonoBehaviour
{
    public void SetDestroyDelay(float delay)
    {
    }
}
