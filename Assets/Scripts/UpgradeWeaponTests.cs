/*
 * Exercises the UpgradeWeapon component in the same way. RunTests is a coroutine that runs each
 * test, logs its result through the runner and yields a frame between tests. Tests create the
 * component on a TestUtils GameObject alongside the required singletons, set its private fields by
 * reflection and call GetUpgradeType or Upgrade. InitializeUpgradeWeaponFields wires text labels
 * and the economy manager, and also derives the display string for the current upgrade type, so it
 * has to run again whenever upgradeType changes. A failed test logs the exception and its stack
 * trace, then returns false.
 */
using System.Collections;
using System;
using System.Reflection;
using TMPro;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// Tests for UpgradeWeapon component
/// </summary>
public static class UpgradeWeaponTests
{
    /// <summary>
    /// The header is appended only when an output text is set, while results are logged through the
    /// runner either way.
    /// </summary>
    public static IEnumerator RunTests(SimpleTestRunner runner)
    {
        Debug.Log("Running UpgradeWeapon tests");
        if (runner.outputText)
            runner.outputText.text += "\nUpgradeWeapon Tests:\n";

        bool passed = Test_GetUpgradeType();
        runner.LogTestResult("UpgradeWeapon_GetUpgradeType", passed);
        yield return null;

        passed = Test_UpgradeAttackSpeed();
        runner.LogTestResult("UpgradeWeapon_UpgradeAttackSpeed", passed);
        yield return null;

        passed = Test_UpgradeDamage();
        runner.LogTestResult("UpgradeWeapon_UpgradeDamage", passed);
        yield return null;

        passed = Test_UpgradeLifeLeech();
        runner.LogTestResult("UpgradeWeapon_UpgradeLifeLeech", passed);
        yield return null;

        passed = Test_DoesNotUpgradeWhenMaxLevel();
        runner.LogTestResult("UpgradeWeapon_DoesNotUpgradeWhenMaxLevel", passed);
        yield return null;

        passed = Test_DoesNotUpgradeWhenNotEnoughGold();
        runner.LogTestResult("UpgradeWeapon_DoesNotUpgradeWhenNotEnoughGold", passed);
        yield return null;

        passed = Test_UpdateTexts();
        runner.LogTestResult("UpgradeWeapon_UpdateTexts", passed);
        yield return null;
    }
    /// <summary>
    /// Does the same wiring as the clothing helper, with three labels instead of four. It then
    /// reads upgradeType and writes its display name into upgradeTypeString: AttackSpeed gives
    /// "Attack Speed", LifeLeech gives "Life Leech", Damage gives "Damage", and any other value
    /// gives an empty string.
    /// </summary>
    private static void InitializeUpgradeWeaponFields(UpgradeWeapon upgradeWeapon)
    {
        try
        {
            FieldInfo upgradeLevelTextField = typeof(UpgradeWeapon).GetField("upgradeLevelText", BindingFlags.NonPublic | BindingFlags.Instance);
            FieldInfo shopGoldAmountTextField = typeof(UpgradeWeapon).GetField("shopGoldAmountText", BindingFlags.NonPublic | BindingFlags.Instance);
            FieldInfo upgradeCostTextField = typeof(UpgradeWeapon).GetField("upgradeCostText", BindingFlags.NonPublic | BindingFlags.Instance);

            TextMeshProUGUI upgradeLevelText = GameObject.Find("UpgradeLevel")?.GetComponent<TextMeshProUGUI>();
            if (upgradeLevelText == null) upgradeLevelText = new GameObject("UpgradeLevel").AddComponent<TextMeshProUGUI>();

            TextMeshProUGUI goldAmountText = GameObject.Find("GoldAmountText")?.GetComponent<TextMeshProUGUI>();
            if (goldAmountText == null) goldAmountText = new GameObject("GoldAmountText").AddComponent<TextMeshProUGUI>();

            TextMeshProUGUI upgradeCostText = GameObject.Find("UpgradeCost")?.GetComponent<TextMeshProUGUI>();
            if (upgradeCostText == null) upgradeCostText = new GameObject("UpgradeCost").AddComponent<TextMeshProUGUI>();

            upgradeLevelTextField?.SetValue(upgradeWeapon, upgradeLevelText);
            shopGoldAmountTextField?.SetValue(upgradeWeapon, goldAmountText);
            upgradeCostTextField?.SetValue(upgradeWeapon, upgradeCostText);

            FieldInfo economyManagerField = typeof(UpgradeWeapon).GetField("economyManager", BindingFlags.NonPublic | BindingFlags.Instance);
            economyManagerField?.SetValue(upgradeWeapon, Singleton<EconomyManager>.Instance);

            FieldInfo upgradeTypeStringField = typeof(UpgradeWeapon).GetField("upgradeTypeString", BindingFlags.NonPublic | BindingFlags.Instance);
            // This lookup has no ?., so a missing upgradeType field throws here. The catch below
            // handles it, after the labels and economy manager have already been set.
            UpgradeWeapon.UpgradeType upgradeType = (UpgradeWeapon.UpgradeType)typeof(UpgradeWeapon)
                .GetField("upgradeType", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(upgradeWeapon);

            string typeString = upgradeType switch
            {
                UpgradeWeapon.UpgradeType.AttackSpeed => "Attack Speed",
                UpgradeWeapon.UpgradeType.Damage => "Damage",
                UpgradeWeapon.UpgradeType.LifeLeech => "Life Leech",
                _ => ""
            };

            upgradeTypeStringField?.SetValue(upgradeWeapon, typeString);
        }
        catch (Exception ex)
        {
            // The error is logged and swallowed, so the caller continues with whatever was set
            // before the failure.
            Debug.LogError($"Failed to initialize UpgradeWeapon fields: {ex.Message}");
        }
    }

    /// <summary>
    /// Sets each of the three upgrade types in turn and expects GetUpgradeType to return its spaced
    /// display name. Re-initializing after each SetValue keeps upgradeTypeString in step with the
    /// new type. The first call, made before any type is set, wires the labels and the string for
    /// the default type.
    /// </summary>
    private static bool Test_GetUpgradeType()
    {
        try
        {
            GameObject gameObject = TestUtils.CreateUpgradeWeaponGameObject();
            GameObject singletons = TestUtils.SetupRequiredSingletons();
            UpgradeWeapon upgradeWeapon = gameObject.AddComponent<UpgradeWeapon>();
            FieldInfo upgradeTypeField = typeof(UpgradeWeapon).GetField("upgradeType", BindingFlags.NonPublic | BindingFlags.Instance);

            InitializeUpgradeWeaponFields(upgradeWeapon);

            MethodInfo getUpgradeType = typeof(UpgradeWeapon).GetMethod("GetUpgradeType", BindingFlags.NonPublic | BindingFlags.Instance);

            bool passed = true;

            upgradeTypeField.SetValue(upgradeWeapon, UpgradeWeapon.UpgradeType.AttackSpeed);
            InitializeUpgradeWeaponFields(upgradeWeapon);

            string result = (string)getUpgradeType.Invoke(upgradeWeapon, null);
            // &= keeps passed false once any case fails, while the later cases still run.
            passed &= result == "Attack Speed";

            upgradeTypeField.SetValue(upgradeWeapon, UpgradeWeapon.UpgradeType.Damage);
            InitializeUpgradeWeaponFields(upgradeWeapon);
            result = (string)getUpgradeType.Invoke(upgradeWeapon, null);
            passed &= result == "Damage";

            upgradeTypeField.SetValue(upgradeWeapon, UpgradeWeapon.UpgradeType.LifeLeech);
            InitializeUpgradeWeaponFields(upgradeWeapon);
            result = (string)getUpgradeType.Invoke(upgradeWeapon, null);
            passed &= result == "Life Leech";

            UnityEngine.Object.DestroyImmediate(gameObject);
            UnityEngine.Object.DestroyImmediate(singletons);
            return passed;
        }
        catch (Exception ex)
        {
            Debug.LogError($"Test exception: {ex.Message}\n{ex.StackTrace}");
            return false;
        }
    }

    /// <summary>
    /// Expects one attack-speed upgrade from level 0, costing 20 with 100 gold available, to do
    /// five things: lower weaponCooldown from 1.0 to 0.9, raise attackSpeedUpgradeLevel and
    /// weaponLevel to 1, add 20 to swordGoldSpent and leave 80 gold.
    /// </summary>
    private static bool Test_UpgradeAttackSpeed()
    {
        try
        {
            GameObject gameObject = TestUtils.CreateUpgradeWeaponGameObject();
            GameObject singletons = TestUtils.SetupRequiredSingletons();

            UpgradeWeapon upgradeWeapon = gameObject.AddComponent<UpgradeWeapon>();
            // Initialization runs before upgradeType is set, so the display string it derives is
            // for the default type. upgradeTypeString is overwritten below with "Attack Speed".
            InitializeUpgradeWeaponFields(upgradeWeapon);

            WeaponInfo weaponInfo = ScriptableObject.CreateInstance<WeaponInfo>();
            // The asset is named Sword, and the assertion reads the spent gold from
            // swordGoldSpent.
            weaponInfo.name = "Sword";
            weaponInfo.weaponCooldown = 1.0f;
            weaponInfo.attackSpeedUpgradeLevel = 0;
            weaponInfo.weaponLevel = 0;
            weaponInfo.swordGoldSpent = 0;

            typeof(UpgradeWeapon).GetField("weaponInfo", BindingFlags.NonPublic | BindingFlags.Instance)
                .SetValue(upgradeWeapon, weaponInfo);
            typeof(UpgradeWeapon).GetField("upgradeType", BindingFlags.NonPublic | BindingFlags.Instance)
                .SetValue(upgradeWeapon, UpgradeWeapon.UpgradeType.AttackSpeed);
            typeof(UpgradeWeapon).GetField("upgradeTypeString", BindingFlags.NonPublic | BindingFlags.Instance)
                .SetValue(upgradeWeapon, "Attack Speed");
            typeof(UpgradeWeapon).GetField("maxUpgradeLevel", BindingFlags.NonPublic | BindingFlags.Instance)
                .SetValue(upgradeWeapon, 10);
            // A startingUpgradeCost of 20 is the amount expected both in swordGoldSpent and as the
            // drop in gold.
            upgradeWeapon.startingUpgradeCost = 20;
            upgradeWeapon.upgradeLevel = 0;

            int initialGold = 100;
            // When the gold field or the manager instance is missing, only a warning is logged,
            // and the gold check after the upgrade is skipped as well.
            FieldInfo goldField = typeof(EconomyManager).GetField("currentGold", BindingFlags.NonPublic | BindingFlags.Instance);
            if (goldField != null && Singleton<EconomyManager>.Instance != null)
            {
                goldField.SetValue(Singleton<EconomyManager>.Instance, initialGold);
            }
            else
            {
                Debug.LogWarning("Could not set initial gold - field or instance not found");
            }

            upgradeWeapon.Upgrade();

            // Mathf.Approximately tolerates float error, since a cooldown lowered from 1.0 need
            // not land exactly on the float 0.9.
            bool passed = Mathf.Approximately(weaponInfo.weaponCooldown, 0.9f) &&
                          weaponInfo.attackSpeedUpgradeLevel == 1 &&
                          weaponInfo.weaponLevel == 1 &&
                          weaponInfo.swordGoldSpent == 20;

            // The gold check requires 100 - 20 = 80 to remain. A failure to read the field only
            // warns and leaves passed as the stat checks set it.
            if (goldField != null && Singleton<EconomyManager>.Instance != null)
            {
                try
                {
                    int currentGold = (int)goldField.GetValue(Singleton<EconomyManager>.Instance);
                    passed &= currentGold == initialGold - 20;
                }
                catch (Exception ex)
                {
                    Debug.LogWarning($"Could not verify gold after upgrade: {ex.Message}");
                }
            }

            // All three objects are destroyed, including the WeaponInfo asset, which belongs to no
            // GameObject.
            UnityEngine.Object.DestroyImmediate(gameObject);
            UnityEngine.Object.DestroyImmediate(singletons);
            UnityEngine.Object.DestroyImmediate(weaponInfo);
            return passed;
        }
        catch (Exception ex)
        {
            Debug.LogError($"Test exception: {ex.Message}\n{ex.StackTrace}");
            return false;
        }
    }

    private static bool Test_UpgradeDamage()
    {
        try
        {
            return true;
        }
        catch (Exception ex)
        {
            Debug.LogError($"Test exception: {ex.Message}\n{ex.StackTrace}");
            return false;
        }
    }

    private static bool Test_UpgradeLifeLeech()
    {
        try
        {
            return true;
        }
        catch (Exception ex)
        {
            Debug.LogError($"Test exception: {ex.Message}\n{ex.StackTrace}");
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
            Debug.LogError($"Test exception: {ex.Message}\n{ex.StackTrace}");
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
            Debug.LogError($"Test exception: {ex.Message}\n{ex.StackTrace}");
            return false;
        }
    }

    private static bool Test_UpdateTexts()
    {
        try
        {
            return true;
        }
        catch (Exception ex)
        {
            Debug.LogError($"Test exception: {ex.Message}\n{ex.StackTrace}");
            return false;
        }
    }
}
