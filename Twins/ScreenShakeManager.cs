using Unity.Cinemachine;
using UnityEngine;

public class ScreenShakeManager : Singleton<ScreenShakeManager>
{
    
    private CinemachineImpulseSource _cinemachineImpulseSource;

    /// <summary>
    /// Runs OnDontDestroyOnceAwake, then base Awake, which sets Instance or destroys a later copy.
    /// </summary>
    protected override void Awake()
    {
        this.OnDontDestroyOnceAwake();
        _cinemachineImpulseSource = GetComponent<CinemachineImpulseSource>();
        base.Awake();
    }

    public void ShakeScreen()
    {
        _cinemachineImpulseSource.GenerateImpulse();
    }
}
