using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using static UpgradeWeapon;
using static PlayerHealthTests;

public static class UpgradeClothingTests
{
    public static IEnumerator RunTests(SimpleTestRunner runner)
    {
        // Clean up all PlayerPrefs before the test
        PlayerPrefs.DeleteAll(); // Clears all keys and values
        PlayerPrefs.Save();      // Ensures changes are stored immediately
        Debug.Log("Starting UpgradeArmor and UpgradeBoots tests...");

        // Setup required singletons for the test
        yield return TestUtils.SetupRequiredSingletons();

        // Create Active Inventory game object
        var inventorySlotObj = TestUtils.CreateActiveInventoryGameObject();
        var inventorySlot = inventorySlotObj.GetComponent<InventorySlot>();

        // Create Upgrade Clothing game Object
        var upgradeArmorTestObj = TestUtils.CreateUpgradeClothingGameObject();

        Debug.Log("Start tests in UpgradeClothing");

        yield return null;
    }
}
