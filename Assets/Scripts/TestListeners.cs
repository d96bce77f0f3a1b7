/*
 * Small components that each expose a public method with the same signature as a game method and
 * forward its arguments to a delegate field, so a test can record the call; an unset delegate
 * makes the call do nothing.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.Tilemaps;
using UnityEngine.Audio;

public class TestApplyWeakStatusListener : MonoBehaviour
{
    public Action onApplyWeakStatus;
    
    /// <summary>
    /// The duration is accepted but not passed on.
    /// </summary>
    public void ApplyWeakStatus(float duration)
    {
        onApplyWeakStatus?.Invoke();
    }
}

public class TestLifeLeechListener : MonoBehaviour
{
    public Action<float> onLifeLeech;
    
    public void PlayerLifeLeech(float amount)
    {
        onLifeLeech?.Invoke(amount);
    }
}

public class TestShowMarkListener : MonoBehaviour
{
    public Action<string, float> onShowMark;
    
    public void ShowMarkForDuration(string markName, float duration)
    {
        onShowMark?.Invoke(markName, duration);
    }
}

public class TestDamageListener : MonoBehaviour
{
    public Action<float, bool> onTakeDamage;
    
    public void TakeDamage(float damage, bool withKnockBack)
    {
        onTakeDamage?.Invoke(damage, withKnockBack);
    }
}
