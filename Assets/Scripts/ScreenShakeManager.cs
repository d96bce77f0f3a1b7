/*
 * Singleton that shakes the camera by firing the CinemachineImpulseSource on the same object,
 * fetched in Awake.
 */
using Cinemachine;
using UnityEngine;

public class ScreenShakeManager : Singleton<ScreenShakeManager>
{
    CinemachineImpulseSource impulseSource;

    protected override void Awake()
    {
        base.Awake();
        impulseSource = GetComponent<CinemachineImpulseSource>();
    }

    public void ShakeScreen()
    {
        impulseSource.GenerateImpulse();
    }
}
