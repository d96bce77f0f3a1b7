/*
 * Destroys its object once the attached particle system has finished, or when an animation event
 * calls DestroySelfAnimEvent.
 */
using UnityEngine;

public class SelfDestroy : MonoBehaviour
{

    private ParticleSystem ps;

    private void Awake()
    {
        ps = GetComponent<ParticleSystem>();
    }

    private void Update()
    {
        if(ps && !ps.IsAlive())
        {
            DestroySelfAnimEvent();
        }   
    }

    public void DestroySelfAnimEvent()
    {
        Destroy(gameObject);
    }
}
