using System;
using System.Collections;
using UnityEngine;
using TMPro;
using UnityEngine.SceneManagement;

public static class EnemyHealthTests
{
    public static IEnumerator RunTests(SimpleTestRunner runner)
    {
        Debug.Log("Starting EnemyHealth tests...");
        // Sets base player damage to zero before anything reads it, so the damage in these tests
        // does not depend on saved progress; the saved value is put back at the end.
        float savedBaseDamage = PlayerPrefs.GetFloat("PlayerBaseDamage");
        PlayerPrefs.SetFloat("PlayerBaseDamage", 0);

        // Setup required singletons for the test
        yield return TestUtils.SetupRequiredSingletons();

        // Builds an enemy with status components and calls EnemyHealth.Awake directly.
        yield return TestUtils.SetupEnemyHealthTestSingletons(); // also awakes included singletons

        PlayerPrefs.SetFloat("PlayerBaseDamage", savedBaseDamage);
        
        Debug.Log("EnemyHealth tests completed!");
    }

}

/// <summary>
/// The four classes below are test doubles; each turns one call into a delegate that a test can
/// attach.
/// </summary>
public class TestApplyWeakStatusListener : MonoBehaviour
{
    public Action onApplyWeakStatus;

    public void ApplyWeakStatus(float duration)
    {
        // With no listener attached, the call does nothing.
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
