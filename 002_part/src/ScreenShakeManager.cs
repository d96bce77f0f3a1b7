using Unity.Cinemachine;
using UnityEngine;

public class ScreenShakeManager : Singleton<ScreenShakeManager>
{
    
    private CinemachineImpulseSource _cinemachineImpulseSource;

    /// <summary>
    /// Base Awake is overridden, so only OnDontDestroyOnceAwake runs at startup.
    /// </summary>
    protected override void Awake()
    {
        this.OnDontDestroyOnceAwake();
    }

    public void ShakeScreen()
    {
        _cinemachineImpulseSource.GenerateImpulse();
    }
}
