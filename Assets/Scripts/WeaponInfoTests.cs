/*
 * Checks WeaponInfo from a coroutine that a SimpleTestRunner drives. Each test creates its own
 * WeaponInfo, sets or resets its stats, compares fields with Mathf.Approximately, destroys what it
 * made and returns a bool. RunTests logs that bool under a fixed test name and waits one frame
 * before the next test. Reflection reaches SetWeaponValuesToDefault and the private original-value
 * fields that AddModifier fills. An exception inside a test is logged and turns into a false
 * result, so one failing test does not stop the rest of the run.
 */
using System.Collections;
using System;
using System.Reflection;
using TMPro;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// Tests for WeaponInfo component
/// </summary>
public static class WeaponInfoTests
{
    /// <summary>
    /// Runs the WeaponInfo tests: default stats per weapon kind, then the temporary modifier stack.
    /// </summary>
    public static IEnumerator RunTests(SimpleTestRunner runner)
    {
        Debug.Log("Running WeaponInfo tests");
        // The header is added to the on-screen text only when the runner has an output text
        // assigned. The Debug.Log above runs either way.
        if (runner.outputText)
            runner.outputText.text += "\nWeaponInfo Tests:\n";

        bool passed = Test_SetSwordValuesToDefault();
        runner.LogTestResult("WeaponInfo_SetSwordValuesToDefault", passed);
        // Yielding null waits one frame between tests, so each result is logged and shown before
        // the next test runs.
        yield return null;

        passed = Test_SetBowValuesToDefault();
        runner.LogTestResult("WeaponInfo_SetBowValuesToDefault", passed);
        yield return null;

        passed = Test_SetStaffValuesToDefault();
        runner.LogTestResult("WeaponInfo_SetStaffValuesToDefault", passed);
        yield return null;

        passed = Test_SetDaggersValuesToDefault();
        runner.LogTestResult("WeaponInfo_SetDaggersValuesToDefault", passed);
        yield return null;

        passed = Test_AddModifier();
        runner.LogTestResult("WeaponInfo_AddModifier", passed);
        yield return null;

        passed = Test_RemoveModifier();
        runner.LogTestResult("WeaponInfo_RemoveModifier", passed);
        yield return null;

        passed = Test_ResetModifiers();
        runner.LogTestResult("WeaponInfo_ResetModifiers", passed);
        yield return null;
    }

    /// <summary>
    /// SetWeaponValuesToDefault chooses its stats from the prefab's name, so each test names a bare
    /// GameObject after the weapon kind.
    /// </summary>
    private static bool Test_SetSwordValuesToDefault()
    {
        try
        {
            // WeaponInfo is a ScriptableObject, so it is made with CreateInstance rather than a
            // constructor. Each test gets fresh field values.
            WeaponInfo weaponInfo = ScriptableObject.CreateInstance<WeaponInfo>();
            // The new GameObject goes into the active scene, so it has to be destroyed at the end
            // along with the WeaponInfo.
            GameObject weaponPrefab = new GameObject("Sword");
            weaponInfo.weaponPrefab = weaponPrefab;

            // GetMethod returns null if SetWeaponValuesToDefault is not a public instance method,
            // and the Invoke that follows then throws. Because Invoke wraps exceptions that the
            // method itself throws in a TargetInvocationException, the message logged in the catch
            // block is the wrapper's, not the inner cause.
            typeof(WeaponInfo).GetMethod("SetWeaponValuesToDefault", BindingFlags.Public | BindingFlags.Instance)
                .Invoke(weaponInfo, null);

            // Sword defaults: damage 25, leech 5, cooldown 0.7, range 0, move speed 6, level 0.
            // Only this test also checks that the level is reset.
            bool passed = Mathf.Approximately(weaponInfo.weaponDamage, 25f) &&
                          Mathf.Approximately(weaponInfo.lifeLeechPercentage, 5f) &&
                          Mathf.Approximately(weaponInfo.weaponCooldown, 0.7f) &&
                          Mathf.Approximately(weaponInfo.weaponRange, 0f) &&
                          Mathf.Approximately(weaponInfo.playerMoveSpeed, 6f) &&
                          weaponInfo.weaponLevel == 0;

            // DestroyImmediate removes the objects at once instead of at the end of the frame, so
            // nothing from this test is left over when the next one starts.
            UnityEngine.Object.DestroyImmediate(weaponInfo);
            UnityEngine.Object.DestroyImmediate(weaponPrefab);
            return passed;
        }
        catch (Exception ex)
        {
            // Only the message is logged, not the stack trace.
            Debug.LogError($"Test exception: {ex.Message}");
            return false;
        }
    }

    private static bool Test_SetBowValuesToDefault()
    {
        try
        {
            WeaponInfo weaponInfo = ScriptableObject.CreateInstance<WeaponInfo>();
            GameObject weaponPrefab = new GameObject("Bow");
            weaponInfo.weaponPrefab = weaponPrefab;

            // This is the same reflective call as in the sword test. Any failure to find or run
            // the method ends in the catch block with false.
            typeof(WeaponInfo).GetMethod("SetWeaponValuesToDefault", BindingFlags.Public | BindingFlags.Instance)
                .Invoke(weaponInfo, null);

            // Bow defaults: damage 15, leech 6, cooldown 0.5, range 10, move speed 6.
            bool passed = Mathf.Approximately(weaponInfo.weaponDamage, 15f) &&
                          Mathf.Approximately(weaponInfo.lifeLeechPercentage, 6f) &&
                          Mathf.Approximately(weaponInfo.weaponCooldown, 0.5f) &&
                          Mathf.Approximately(weaponInfo.weaponRange, 10f) &&
                          Mathf.Approximately(weaponInfo.playerMoveSpeed, 6f);

            UnityEngine.Object.DestroyImmediate(weaponInfo);
            UnityEngine.Object.DestroyImmediate(weaponPrefab);
            return passed;
        }
        catch (Exception ex)
        {
            Debug.LogError($"Test exception: {ex.Message}");
            return false;
        }
    }

    private static bool Test_SetStaffValuesToDefault()
    {
        try
        {
            WeaponInfo weaponInfo = ScriptableObject.CreateInstance<WeaponInfo>();
            GameObject weaponPrefab = new GameObject("Staff");
            weaponInfo.weaponPrefab = weaponPrefab;

            typeof(WeaponInfo).GetMethod("SetWeaponValuesToDefault", BindingFlags.Public | BindingFlags.Instance)
                .Invoke(weaponInfo, null);

            // Staff defaults: damage 40, leech 3, cooldown 1.5, range 6, move speed 5.
            bool passed = Mathf.Approximately(weaponInfo.weaponDamage, 40f) &&
                          Mathf.Approximately(weaponInfo.lifeLeechPercentage, 3f) &&
                          Mathf.Approximately(weaponInfo.weaponCooldown, 1.5f) &&
                          Mathf.Approximately(weaponInfo.weaponRange, 6f) &&
                          Mathf.Approximately(weaponInfo.playerMoveSpeed, 5f);

            UnityEngine.Object.DestroyImmediate(weaponInfo);
            UnityEngine.Object.DestroyImmediate(weaponPrefab);
            return passed;
        }
        catch (Exception ex)
        {
            Debug.LogError($"Test exception: {ex.Message}");
            return false;
        }
    }

    private static bool Test_SetDaggersValuesToDefault()
    {
        try
        {
            WeaponInfo weaponInfo = ScriptableObject.CreateInstance<WeaponInfo>();
            GameObject weaponPrefab = new GameObject("Daggers");
            weaponInfo.weaponPrefab = weaponPrefab;

            typeof(WeaponInfo).GetMethod("SetWeaponValuesToDefault", BindingFlags.Public | BindingFlags.Instance)
                .Invoke(weaponInfo, null);

            // Daggers defaults: damage 10, leech 10, cooldown 0.5, range 0, move speed 7.
            bool passed = Mathf.Approximately(weaponInfo.weaponDamage, 10f) &&
                          Mathf.Approximately(weaponInfo.lifeLeechPercentage, 10f) &&
                          Mathf.Approximately(weaponInfo.weaponCooldown, 0.5f) &&
                          Mathf.Approximately(weaponInfo.weaponRange, 0f) &&
                          Mathf.Approximately(weaponInfo.playerMoveSpeed, 7f);

            UnityEngine.Object.DestroyImmediate(weaponInfo);
            UnityEngine.Object.DestroyImmediate(weaponPrefab);
            return passed;
        }
        catch (Exception ex)
        {
            Debug.LogError($"Test exception: {ex.Message}");
            return false;
        }
    }

    /// <summary>
    /// AddModifier must snapshot the current damage and leech as originals. Later changes to the
    /// live values must not touch that snapshot.
    /// </summary>
    private static bool Test_AddModifier()
    {
        try
        {
            WeaponInfo weaponInfo = ScriptableObject.CreateInstance<WeaponInfo>();
            weaponInfo.weaponDamage = 30f;
            weaponInfo.lifeLeechPercentage = 5f;
            // Cooldown is set here but is not one of this test's checks.
            weaponInfo.weaponCooldown = 0.8f;

            weaponInfo.AddModifier();

            // The live stats are changed after the snapshot, so the checks can tell the originals
            // apart from the current values.
            weaponInfo.weaponDamage = 50f;
            weaponInfo.lifeLeechPercentage = 10f;

            // If either private field is renamed, GetField returns null and GetValue throws. The
            // cast below also needs the field to be a float. Both failures end in the catch block
            // with false.
            FieldInfo originalDamageField = typeof(WeaponInfo).GetField("originalWeaponDamage", BindingFlags.NonPublic | BindingFlags.Instance);
            FieldInfo originalLifeLeechField = typeof(WeaponInfo).GetField("originalLifeLeechPercentage", BindingFlags.NonPublic | BindingFlags.Instance);

            // These read the snapshot taken by AddModifier, which is still 30 and 5 even though
            // the live stats are now 50 and 10.
            float originalDamage = (float)originalDamageField.GetValue(weaponInfo);
            float originalLifeLeech = (float)originalLifeLeechField.GetValue(weaponInfo);

            bool passed = weaponInfo.Modifiers == 1 &&
                          Mathf.Approximately(originalDamage, 30f) &&
                          Mathf.Approximately(originalLifeLeech, 5f) &&
                          Mathf.Approximately(weaponInfo.weaponDamage, 50f) &&
                          Mathf.Approximately(weaponInfo.lifeLeechPercentage, 10f);

            UnityEngine.Object.DestroyImmediate(weaponInfo);
            return passed;
        }
        catch (Exception ex)
        {
            Debug.LogError($"Test exception: {ex.Message}");
            return false;
        }
    }

    /// <summary>
    /// After one add, a change and one remove, the stats must return to the snapshot values (30
    /// damage, 5 leech) and the count to 0. Cooldown must stay at 0.8.
    /// </summary>
    private static bool Test_RemoveModifier()
    {
        try
        {
            WeaponInfo weaponInfo = ScriptableObject.CreateInstance<WeaponInfo>();
            weaponInfo.weaponDamage = 30f;
            weaponInfo.lifeLeechPercentage = 5f;
            // Cooldown is not changed between the add and the remove, so the 0.8 check only fails
            // if RemoveModifier itself changes the cooldown.
            weaponInfo.weaponCooldown = 0.8f;

            weaponInfo.AddModifier();

            weaponInfo.weaponDamage = 50f;
            weaponInfo.lifeLeechPercentage = 10f;

            // One remove after one add brings Modifiers from 1 back to 0.
            weaponInfo.RemoveModifier();

            bool passed = weaponInfo.Modifiers == 0 &&
                          Mathf.Approximately(weaponInfo.weaponDamage, 30f) &&
                          Mathf.Approximately(weaponInfo.lifeLeechPercentage, 5f) &&
                          Mathf.Approximately(weaponInfo.weaponCooldown, 0.8f);

            UnityEngine.Object.DestroyImmediate(weaponInfo);
            return passed;
        }
        catch (Exception ex)
        {
            Debug.LogError($"Test exception: {ex.Message}");
            return false;
        }
    }

    /// <summary>
    /// Three stacked modifiers, then a reset. The count must go to 0 and the stats back to the
    /// values at the first AddModifier (30, 5), not to the later values of 100 and 20.
    /// </summary>
    private static bool Test_ResetModifiers()
    {
        try
        {
            WeaponInfo weaponInfo = ScriptableObject.CreateInstance<WeaponInfo>();
            weaponInfo.weaponDamage = 30f;
            weaponInfo.lifeLeechPercentage = 5f;

            // The stats are not changed between these three calls, so every call sees 30 damage
            // and 5 leech, and Modifiers should read 3 before the reset.
            weaponInfo.AddModifier();
            weaponInfo.AddModifier();
            weaponInfo.AddModifier();

            weaponInfo.weaponDamage = 100f;
            weaponInfo.lifeLeechPercentage = 20f;

            // A single reset has to undo all three modifiers at once, not one per call.
            weaponInfo.ResetModifiers();

            bool passed = weaponInfo.Modifiers == 0 &&
                          Mathf.Approximately(weaponInfo.weaponDamage, 30f) &&
                          Mathf.Approximately(weaponInfo.lifeLeechPercentage, 5f);

            // No prefab is created in this test, so only the WeaponInfo needs destroying.
            UnityEngine.Object.DestroyImmediate(weaponInfo);
            return passed;
        }
        catch (Exception ex)
        {
            Debug.LogError($"Test exception: {ex.Message}");
            return false;
        }
    }
}
