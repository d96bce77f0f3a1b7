using TMPro;
using Unity.Cinemachine;
using UnityEngine;
using UnityEngine.UI;



public class SkillUIManager : Singleton<SkillUIManager>
{
    /// <summary>
    /// Runs OnDontDestroyOnceAwake, then base Awake, which sets Instance or destroys a later copy.
    /// </summary>
    protected override void Awake()
    {
        this.OnDontDestroyOnceAwake();
        base.Awake();
    }

    public void ForceUIUpdate()
    {
    }
}
