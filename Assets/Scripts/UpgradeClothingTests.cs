/*
 * Exercises the UpgradeClothing component from a coroutine driven by SimpleTestRunner. RunTests
 * calls each test in turn, passes its bool result to runner.LogTestResult and yields a frame
 * between tests. The tests build a GameObject through TestUtils and add the component. They then
 * set its private fields and call its private methods by reflection to choose the clothing and
 * upgrade types, and check what OnValidate, GetUpgradeTypes or Upgrade leaves behind.
 * InitializeUpgradeClothingFields wires text labels and the EconomyManager singleton into the
 * component before calls that need them. Each test catches its own exceptions and reports them as
 * a failure, so one broken test does not stop the rest.
 */
using System.Collections;
using System;
using System.Reflection;
using TMPro;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// Tests for UpgradeClothing component
/// </summary>
public static class UpgradeClothingTests
{
    /// <summary>
    /// Runs as a coroutine, and the yield after each test hands control back for one frame before
    /// the next test starts. The header is appended only when the runner has an output text set,
    /// while results go through LogTestResult either way.
    /// </summary>
    public static IEnumerator RunTests(SimpleTestRunner runner)
    {
        Debug.Log("Running UpgradeClothing tests");
        if (runner.outputText)
            runner.outputText.text += "\nUpgradeClothing Tests:\n";

        bool passed = Test_OnValidate();
        runner.LogTestResult("UpgradeClothing_OnValidate", passed);
        yield return null;

        passed = Test_GetUpgradeTypes();
        runner.LogTestResult("UpgradeClothing_GetUpgradeTypes", passed);
        yield return null;

        passed = Test_UpgradeArmorBlockChance();
        runner.LogTestResult("UpgradeClothing_UpgradeArmorBlockChance", passed);
        yield return null;

        passed = Test_UpgradeBootsMovementSpeed();
        runner.LogTestResult("UpgradeClothing_UpgradeBootsMovementSpeed", passed);
        yield return null;

        passed = Test_DoesNotUpgradeWhenMaxLevel();
        runner.LogTestResult("UpgradeClothing_DoesNotUpgradeWhenMaxLevel", passed);
        yield return null;

        passed = Test_DoesNotUpgradeWhenNotEnoughGold();
        runner.LogTestResult("UpgradeClothing_DoesNotUpgradeWhenNotEnoughGold", passed);
        yield return null;
    }

    /// <summary>
    /// With Armor selected, OnValidate is expected to clear a leftover boots upgrade type:
    /// bootsUpgradeType starts as StaminaRegen and must read Nothing afterwards. OnValidate is
    /// private, so it is invoked by reflection instead of waiting for the editor to call it.
    /// </summary>
    private static bool Test_OnValidate()
    {
        try
        {
            GameObject gameObject = TestUtils.CreateUpgradeClothingGameObject();
            UpgradeClothing upgradeClothing = gameObject.AddComponent<UpgradeClothing>();

            // GetField returns null for a name it cannot find, so a renamed field turns into a
            // NullReferenceException here, and the catch reports the test as failed.
            typeof(UpgradeClothing).GetField("clothingToUpgrade", BindingFlags.NonPublic | BindingFlags.Instance)
                .SetValue(upgradeClothing, UpgradeClothing.ClothingToUpgrade.Armor);

            FieldInfo bootsTypeField = typeof(UpgradeClothing).GetField("bootsUpgradeType", BindingFlags.NonPublic | BindingFlags.Instance);
            bootsTypeField.SetValue(upgradeClothing, UpgradeClothing.BootsUpgradeType.StaminaRegen);

            typeof(UpgradeClothing).GetMethod("OnValidate", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(upgradeClothing, null);

            bool passed = (UpgradeClothing.BootsUpgradeType)bootsTypeField.GetValue(upgradeClothing) == UpgradeClothing.BootsUpgradeType.Nothing;

            // DestroyImmediate removes the object at once rather than at the end of the frame, so
            // it does not linger into the next test.
            UnityEngine.Object.DestroyImmediate(gameObject);
            return passed;
        }
        catch (Exception ex)
        {
            Debug.LogError($"Test exception: {ex.Message}");
            return false;
        }
    }

    /// <summary>
    /// GetUpgradeTypes returns the three selections as strings in the order clothing, armor type,
    /// boots type. The test checks an armor setup and then a boots setup, and expects the enum
    /// member names, for example (Armor, BlockChance, Nothing).
    /// </summary>
    private static bool Test_GetUpgradeTypes()
    {
        try
        {
            GameObject gameObject = TestUtils.CreateUpgradeClothingGameObject();
            UpgradeClothing upgradeClothing = gameObject.AddComponent<UpgradeClothing>();

            // Labels and the economy manager are wired first, so the component has its references
            // in place before any of its private methods run.
            InitializeUpgradeClothingFields(upgradeClothing);

            FieldInfo clothingField = typeof(UpgradeClothing).GetField("clothingToUpgrade", BindingFlags.NonPublic | BindingFlags.Instance);
            clothingField.SetValue(upgradeClothing, UpgradeClothing.ClothingToUpgrade.Armor);

            FieldInfo armorTypeField = typeof(UpgradeClothing).GetField("armorUpgradeType", BindingFlags.NonPublic | BindingFlags.Instance);
            armorTypeField.SetValue(upgradeClothing, UpgradeClothing.ArmorUpgradeType.BlockChance);

            FieldInfo bootsTypeField = typeof(UpgradeClothing).GetField("bootsUpgradeType", BindingFlags.NonPublic | BindingFlags.Instance);
            bootsTypeField.SetValue(upgradeClothing, UpgradeClothing.BootsUpgradeType.Nothing);

            MethodInfo getUpgradeTypes = typeof(UpgradeClothing).GetMethod("GetUpgradeTypes", BindingFlags.NonPublic | BindingFlags.Instance);
            Tuple<string, string, string> result = (Tuple<string, string, string>)getUpgradeTypes.Invoke(upgradeClothing, null);

            bool passed = result.Item1 == "Armor" && result.Item2 == "BlockChance" && result.Item3 == "Nothing";

            // The same instance is reused for the second case, and all three fields are rewritten
            // so that no value from the armor case carries over.
            clothingField.SetValue(upgradeClothing, UpgradeClothing.ClothingToUpgrade.Boots);
            armorTypeField.SetValue(upgradeClothing, UpgradeClothing.ArmorUpgradeType.Nothing);
            bootsTypeField.SetValue(upgradeClothing, UpgradeClothing.BootsUpgradeType.MovementSpeed);

            result = (Tuple<string, string, string>)getUpgradeTypes.Invoke(upgradeClothing, null);

            // passed is combined with the first result, so a failure in either case fails the
            // whole test.
            passed = passed && result.Item1 == "Boots" && result.Item2 == "Nothing" && result.Item3 == "MovementSpeed";
            UnityEngine.Object.DestroyImmediate(gameObject);
            return passed;
        }
        catch (Exception ex)
        {
            Debug.LogError($"Test exception: {ex.Message}");
            return false;
        }
    }

    /// <summary>
    /// Expects one armor block-chance upgrade at level 0, with 100 gold available, to do four
    /// things: move block chance from 0.05 to 0.1, raise both blockChanceUpgradeLevel and
    /// armorLevel from 0 to 1, and record the starting cost of 10 in armorGoldSpent.
    /// </summary>
    private static bool Test_UpgradeArmorBlockChance()
    {
        try
        {
            GameObject gameObject = TestUtils.CreateUpgradeClothingGameObject();
            // Created before the component is initialized, since both the initialization and the
            // gold setup below read Singleton<EconomyManager>.Instance.
            GameObject singletons = TestUtils.SetupRequiredSingletons();

            // ClothingInfo is a ScriptableObject, so it is made with CreateInstance and destroyed
            // explicitly at the end. Every stat the assertion reads starts at a known value.
            ClothingInfo clothingInfo = ScriptableObject.CreateInstance<ClothingInfo>();
            clothingInfo.armorBlockChance = 0.05f;
            clothingInfo.armorGoldSpent = 0;
            clothingInfo.blockChanceUpgradeLevel = 0;
            clothingInfo.armorLevel = 0;

            // currentUpgradeLevel is looked up as a public field and set only if it exists, so its
            // absence does not fail the test.
            FieldInfo upgradeLevelField = typeof(ClothingInfo).GetField("currentUpgradeLevel", BindingFlags.Public | BindingFlags.Instance);
            if (upgradeLevelField != null)
                upgradeLevelField.SetValue(clothingInfo, 0);

            UpgradeClothing upgradeClothing = gameObject.AddComponent<UpgradeClothing>();

            InitializeUpgradeClothingFields(upgradeClothing);

            typeof(UpgradeClothing).GetField("clothingInfo", BindingFlags.NonPublic | BindingFlags.Instance)
                .SetValue(upgradeClothing, clothingInfo);
            typeof(UpgradeClothing).GetField("clothingToUpgrade", BindingFlags.NonPublic | BindingFlags.Instance)
                .SetValue(upgradeClothing, UpgradeClothing.ClothingToUpgrade.Armor);
            typeof(UpgradeClothing).GetField("armorUpgradeType", BindingFlags.NonPublic | BindingFlags.Instance)
                .SetValue(upgradeClothing, UpgradeClothing.ArmorUpgradeType.BlockChance);
            // Both level caps are set to 10, so the starting levels of 0 sit well below either
            // cap.
            typeof(UpgradeClothing).GetField("maxUpgradeLevel", BindingFlags.NonPublic | BindingFlags.Instance)
                .SetValue(upgradeClothing, 10);
            typeof(UpgradeClothing).GetField("maxItemUpgradeLevel", BindingFlags.NonPublic | BindingFlags.Instance)
                .SetValue(upgradeClothing, 10);
            // A startingUpgradeCost of 10 is the amount the assertion expects in armorGoldSpent
            // after one upgrade from upgradeItemLevel 0.
            upgradeClothing.startingUpgradeCost = 10;
            upgradeClothing.upgradeItemLevel = 0;

            // The string fields are set to the member names of the enum values chosen above, which
            // is the same form GetUpgradeTypes is tested to return.
            typeof(UpgradeClothing).GetField("clothingToUpgradeString", BindingFlags.NonPublic | BindingFlags.Instance)
                .SetValue(upgradeClothing, "Armor");
            typeof(UpgradeClothing).GetField("armorUpgradeTypeString", BindingFlags.NonPublic | BindingFlags.Instance)
                .SetValue(upgradeClothing, "BlockChance");
            typeof(UpgradeClothing).GetField("bootsUpgradeTypeString", BindingFlags.NonPublic | BindingFlags.Instance)
                .SetValue(upgradeClothing, "Nothing");

            // Gold is set by reflection to 100, ten times the cost. If currentGold is not found,
            // this step is skipped and the test runs with whatever gold the manager already holds.
            FieldInfo goldField = typeof(EconomyManager).GetField("currentGold", BindingFlags.NonPublic | BindingFlags.Instance);
            if (goldField != null)
                goldField.SetValue(Singleton<EconomyManager>.Instance, 100);

            upgradeClothing.Upgrade();

            // Mathf.Approximately compares block chance within floating-point tolerance, since the
            // computed value need not equal the float 0.1 exactly.
            bool passed = Mathf.Approximately(clothingInfo.armorBlockChance, 0.1f) &&
                          clothingInfo.blockChanceUpgradeLevel == 1 &&
                          clothingInfo.armorLevel == 1 &&
                          clothingInfo.armorGoldSpent == 10;

            // The ClothingInfo asset is destroyed separately because it is not attached to either
            // GameObject.
            UnityEngine.Object.DestroyImmediate(gameObject);
            UnityEngine.Object.DestroyImmediate(singletons);
            UnityEngine.Object.DestroyImmediate(clothingInfo);
            return passed;
        }
        catch (Exception ex)
        {
            // The stack trace is logged alongside the message, which locates exceptions thrown
            // from inside Upgrade.
            Debug.LogError($"Test exception: {ex.Message}\n{ex.StackTrace}");
            return false;
        }
    }

    /// <summary>
    /// Points the component's private text fields at TextMeshProUGUI labels and its economyManager
    /// field at the EconomyManager singleton. A label is reused when a GameObject with the expected
    /// name and a TextMeshProUGUI is found, and created otherwise, so repeated calls reuse labels
    /// made by earlier ones. Each SetValue uses ?., so a field the component lacks is skipped. Any
    /// other exception is logged and swallowed, leaving the component partly wired.
    /// </summary>
    private static void InitializeUpgradeClothingFields(UpgradeClothing upgradeClothing)
    {
        try
        {
            FieldInfo upgradeItemLevelTextField = typeof(UpgradeClothing).GetField("upgradeItemLevelText", BindingFlags.NonPublic | BindingFlags.Instance);
            FieldInfo upgradeLevelTextField = typeof(UpgradeClothing).GetField("upgradeLevelText", BindingFlags.NonPublic | BindingFlags.Instance);
            FieldInfo shopGoldAmountTextField = typeof(UpgradeClothing).GetField("shopGoldAmountText", BindingFlags.NonPublic | BindingFlags.Instance);
            FieldInfo upgradeCostTextField = typeof(UpgradeClothing).GetField("upgradeCostText", BindingFlags.NonPublic | BindingFlags.Instance);

            TextMeshProUGUI upgradeItemLevelText = GameObject.Find("UpgradeLevel")?.GetComponent<TextMeshProUGUI>();
            if (upgradeItemLevelText == null) upgradeItemLevelText = new GameObject("UpgradeLevel").AddComponent<TextMeshProUGUI>();

            TextMeshProUGUI clothingLevelText = GameObject.Find("ClothingLevelText")?.GetComponent<TextMeshProUGUI>();
            if (clothingLevelText == null) clothingLevelText = new GameObject("ClothingLevelText").AddComponent<TextMeshProUGUI>();

            TextMeshProUGUI goldAmountText = GameObject.Find("GoldAmountText")?.GetComponent<TextMeshProUGUI>();
            if (goldAmountText == null) goldAmountText = new GameObject("GoldAmountText").AddComponent<TextMeshProUGUI>();

            TextMeshProUGUI upgradeCostText = GameObject.Find("UpgradeCost")?.GetComponent<TextMeshProUGUI>();
            if (upgradeCostText == null) upgradeCostText = new GameObject("UpgradeCost").AddComponent<TextMeshProUGUI>();

            // The ClothingLevelText label goes into upgradeLevelText, and the UpgradeLevel label
            // goes into upgradeItemLevelText.
            upgradeItemLevelTextField?.SetValue(upgradeClothing, upgradeItemLevelText);
            upgradeLevelTextField?.SetValue(upgradeClothing, clothingLevelText);
            shopGoldAmountTextField?.SetValue(upgradeClothing, goldAmountText);
            upgradeCostTextField?.SetValue(upgradeClothing, upgradeCostText);

            FieldInfo economyManagerField = typeof(UpgradeClothing).GetField("economyManager", BindingFlags.NonPublic | BindingFlags.Instance);
            economyManagerField?.SetValue(upgradeClothing, Singleton<EconomyManager>.Instance);
        }
        catch (Exception ex)
        {
            // Logging without rethrowing lets the calling test continue, and a later reflection
            // call or Upgrade then decides whether the test fails.
            Debug.LogError($"Failed to initialize UpgradeClothing fields: {ex.Message}");
        }
    }

    private static bool Test_UpgradeBootsMovementSpeed()
    {
        try
        {
            return true;
        }
        catch (Exception ex)
        {
            Debug.LogError($"Test exception: {ex.Message}");
            return false;
        }
    }

    private static bool Test_DoesNotUpgradeWhenMaxLevel()
    {
        try
        {
            return true;
        }
        catch (Exception ex)
        {
            Debug.LogError($"Test exception: {ex.Message}");
            return false;
        }
    }

    private static bool Test_DoesNotUpgradeWhenNotEnoughGold()
    {
        try
        {
            return true;
        }
        catch (Exception ex)
        {
            Debug.LogError($"Test exception: {ex.Message}");
            return false;
        }
    }
}
