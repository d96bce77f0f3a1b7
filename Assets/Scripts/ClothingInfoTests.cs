/*
 * Exercises ClothingInfo's reset and modifier bookkeeping on fresh ScriptableObject instances.
 * RunTests runs the five checks in order, logs each result through the runner, and yields a frame
 * between them. Each test sets known field values, calls one ClothingInfo method, and compares the
 * resulting fields. It uses exact equality where the expected value is a literal zero and
 * Mathf.Approximately elsewhere. The modifier tests read private snapshot fields by reflection.
 * Renaming originalArmorBlockChance, originalArmorAbsorb or originalBootsStaminaRegen makes
 * GetField return null, and the test then fails through the catch block.
 */
using System.Collections;
using System.Reflection;
using UnityEngine;

public static class ClothingInfoTests
{
    public static IEnumerator RunTests(SimpleTestRunner runner)
    {
        Debug.Log("Running ClothingInfo tests");
        if (runner.outputText)
        {
            runner.outputText.text += "\nClothingInfo Tests:\n";
        }

        bool result = Test_SetArmorValuesToDefault();
        runner.LogTestResult("ClothingInfo_SetArmorValuesToDefault", result);
        yield return null;

        result = Test_SetBootsValuesToDefault();
        runner.LogTestResult("ClothingInfo_SetBootsValuesToDefault", result);
        yield return null;

        result = Test_AddModifier();
        runner.LogTestResult("ClothingInfo_AddModifier", result);
        yield return null;

        result = Test_RemoveModifier();
        runner.LogTestResult("ClothingInfo_RemoveModifier", result);
        yield return null;

        result = Test_ResetModifiers();
        runner.LogTestResult("ClothingInfo_ResetModifiers", result);
        yield return null;
    }

    /// <summary>
    /// Seeds every armor stat and upgrade counter with a non-zero value, so a field the reset skips
    /// shows up as a mismatch; all eight must read zero afterwards.
    /// </summary>
    private static bool Test_SetArmorValuesToDefault()
    {
        try
        {
            ClothingInfo clothingInfo = ScriptableObject.CreateInstance<ClothingInfo>();
            clothingInfo.armorBlockChance = 0.5f;
            clothingInfo.armorAbsorb = 0.3f;
            clothingInfo.armorDeflect = 0.2f;
            clothingInfo.armorGoldSpent = 100;
            clothingInfo.armorLevel = 3;
            clothingInfo.blockChanceUpgradeLevel = 2;
            clothingInfo.absorbUpgradeLevel = 3;
            clothingInfo.deflectUpgradeLevel = 4;

            clothingInfo.SetArmorValuesToDefault();
            bool result = clothingInfo.armorBlockChance == 0f &&
                          clothingInfo.armorAbsorb == 0f &&
                          clothingInfo.armorDeflect == 0f &&
                          clothingInfo.armorGoldSpent == 0 &&
                          clothingInfo.armorLevel == 0 &&
                          clothingInfo.blockChanceUpgradeLevel == 0 &&
                          clothingInfo.absorbUpgradeLevel == 0 &&
                          clothingInfo.deflectUpgradeLevel == 0;

            // The instance is created in memory rather than loaded from an asset, so it is
            // destroyed here to keep repeated runs from accumulating objects.
            Object.DestroyImmediate(clothingInfo);

            return result;
        }
        catch (System.Exception e)
        {
            Debug.LogError("Test exception: " + e.Message);
            return false;
        }
    }

    /// <summary>
    /// Same pattern as the armor reset, except that bootsStaminaRegen is expected to return to 6
    /// rather than 0, while the other seven boots fields must be zero.
    /// </summary>
    private static bool Test_SetBootsValuesToDefault()
    {
        try
        {
            ClothingInfo clothingInfo = ScriptableObject.CreateInstance<ClothingInfo>();
            clothingInfo.bootsStaminaRegen = 3f;
            clothingInfo.bootsMovementSpeed = 0.2f;
            clothingInfo.bootsDodgeChance = 0.3f;
            clothingInfo.bootsGoldSpent = 150;
            clothingInfo.bootsLevel = 4;
            clothingInfo.staminaRegenUpgradeLevel = 2;
            clothingInfo.movementSpeedUpgradeLevel = 3;
            clothingInfo.dodgeChanceUpgradeLevel = 4;

            clothingInfo.SetBootsValuesToDefault();
            bool result = Mathf.Approximately(clothingInfo.bootsStaminaRegen, 6f) &&
                          clothingInfo.bootsMovementSpeed == 0f &&
                          clothingInfo.bootsDodgeChance == 0f &&
                          clothingInfo.bootsGoldSpent == 0 &&
                          clothingInfo.bootsLevel == 0 &&
                          clothingInfo.staminaRegenUpgradeLevel == 0 &&
                          clothingInfo.movementSpeedUpgradeLevel == 0 &&
                          clothingInfo.dodgeChanceUpgradeLevel == 0;

            Object.DestroyImmediate(clothingInfo);

            return result;
        }
        catch (System.Exception e)
        {
            Debug.LogError("Test exception: " + e.Message);
            return false;
        }
    }

    /// <summary>
    /// Checks that AddModifier records the current stats as private originals and counts exactly
    /// one modifier.
    /// </summary>
    private static bool Test_AddModifier()
    {
        try
        {
            ClothingInfo clothingInfo = ScriptableObject.CreateInstance<ClothingInfo>();

            clothingInfo.armorBlockChance = 0.1f;
            clothingInfo.armorAbsorb = 0.2f;
            clothingInfo.armorDeflect = 0.15f;
            clothingInfo.bootsStaminaRegen = 5f;
            clothingInfo.bootsMovementSpeed = 0.05f;
            clothingInfo.bootsDodgeChance = 0.08f;

            // The snapshot must be taken here. The values set on the next two lines (0.3 and 3)
            // must show up on the public fields while the originals still read 0.1, 0.2 and 5.
            clothingInfo.AddModifier();

            clothingInfo.armorBlockChance = 0.3f;
            clothingInfo.bootsStaminaRegen = 3f;

            FieldInfo originalArmorBlockChanceField = typeof(ClothingInfo).GetField("originalArmorBlockChance", BindingFlags.NonPublic | BindingFlags.Instance);
            FieldInfo originalArmorAbsorbField = typeof(ClothingInfo).GetField("originalArmorAbsorb", BindingFlags.NonPublic | BindingFlags.Instance);
            FieldInfo originalBootsStaminaRegenField = typeof(ClothingInfo).GetField("originalBootsStaminaRegen", BindingFlags.NonPublic | BindingFlags.Instance);

            // The unboxing casts assume the private fields are floats; any other type throws
            // InvalidCastException, which the catch turns into a failure.
            float originalArmorBlockChance = (float)originalArmorBlockChanceField.GetValue(clothingInfo);
            float originalArmorAbsorb = (float)originalArmorAbsorbField.GetValue(clothingInfo);
            float originalBootsStaminaRegen = (float)originalBootsStaminaRegenField.GetValue(clothingInfo);

            bool result = clothingInfo.Modifiers == 1 &&
                          Mathf.Approximately(originalArmorBlockChance, 0.1f) &&
                          Mathf.Approximately(originalArmorAbsorb, 0.2f) &&
                          Mathf.Approximately(originalBootsStaminaRegen, 5f) &&
                          Mathf.Approximately(clothingInfo.armorBlockChance, 0.3f) &&
                          Mathf.Approximately(clothingInfo.bootsStaminaRegen, 3f);

            Object.DestroyImmediate(clothingInfo);

            return result;
        }
        catch (System.Exception e)
        {
            Debug.LogError("Test exception: " + e.Message);
            return false;
        }
    }

    /// <summary>
    /// Traces add then remove. Stats 0.1, 0.2 and 5 are snapshotted, and block chance and stamina
    /// regen are changed to 0.3 and 3. RemoveModifier must then bring back 0.1 and 5, keep absorb
    /// at 0.2, and drop the count to 0.
    /// </summary>
    private static bool Test_RemoveModifier()
    {
        try
        {
            ClothingInfo clothingInfo = ScriptableObject.CreateInstance<ClothingInfo>();

            clothingInfo.armorBlockChance = 0.1f;
            clothingInfo.armorAbsorb = 0.2f;
            clothingInfo.bootsStaminaRegen = 5f;

            clothingInfo.AddModifier();

            clothingInfo.armorBlockChance = 0.3f;
            clothingInfo.bootsStaminaRegen = 3f;

            clothingInfo.RemoveModifier();
            bool result = clothingInfo.Modifiers == 0 &&
                          Mathf.Approximately(clothingInfo.armorBlockChance, 0.1f) &&
                          Mathf.Approximately(clothingInfo.armorAbsorb, 0.2f) &&
                          Mathf.Approximately(clothingInfo.bootsStaminaRegen, 5f);

            Object.DestroyImmediate(clothingInfo);

            return result;
        }
        catch (System.Exception e)
        {
            Debug.LogError("Test exception: " + e.Message);
            return false;
        }
    }

    /// <summary>
    /// After three AddModifier calls and new values of 0.5 and 2, ResetModifiers must clear the
    /// count to 0 and restore 0.1 and 5. Those are the values held before the first call, so the
    /// test expects the later calls not to overwrite that snapshot.
    /// </summary>
    private static bool Test_ResetModifiers()
    {
        try
        {
            ClothingInfo clothingInfo = ScriptableObject.CreateInstance<ClothingInfo>();

            clothingInfo.armorBlockChance = 0.1f;
            clothingInfo.bootsStaminaRegen = 5f;

            clothingInfo.AddModifier();
            clothingInfo.AddModifier();
            clothingInfo.AddModifier();

            clothingInfo.armorBlockChance = 0.5f;
            clothingInfo.bootsStaminaRegen = 2f;

            clothingInfo.ResetModifiers();
            bool result = clothingInfo.Modifiers == 0 &&
                          Mathf.Approximately(clothingInfo.armorBlockChance, 0.1f) &&
                          Mathf.Approximately(clothingInfo.bootsStaminaRegen, 5f);

            Object.DestroyImmediate(clothingInfo);

            return result;
        }
        catch (System.Exception e)
        {
            Debug.LogError("Test exception: " + e.Message);
            return false;
        }
    }
}
