using TMPro;
using Unity.Cinemachine;
using UnityEngine;
using UnityEngine.UI;



public class SkillUIManager : Singleton<SkillUIManager>
{
    /// <summary>
    /// Base Awake is overridden, so only OnDontDestroyOnceAwake runs at startup.
    /// </summary>
    protected override void Awake()
    {
        this.OnDontDestroyOnceAwake();
    }

    public void ForceUIUpdate()
    {
    }
}
