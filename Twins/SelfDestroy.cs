using UnityEngine;

public class SelfDestroy : MonoBehaviour
{
    // For hit FX
    public void DestroySelfAnimEvent()
    {
        // Called from an animation event; removes the whole object, not just this component.
        Destroy(gameObject);
    }
}
