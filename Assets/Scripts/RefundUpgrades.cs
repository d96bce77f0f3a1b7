/*
 * Refunds the gold spent on weapon, boots or armor upgrades. It finds the upgrade UI objects by
 * name, sets their levels and costs back to the starting values, rewrites every level and cost
 * label, adds the spent gold through EconomyManager and then calls the assets' reset-to-default
 * methods. Each public method reads the spent total from the assets before that reset call runs.
 */
using UnityEngine;

// this script handles refunds for purchased upgrades
public class RefundUpgrades : MonoBehaviour
{
    [SerializeField] private WeaponInfo weaponInfo;
    [SerializeField] private ClothingInfo clothingInfo;

    private EconomyManager economyManager;

    private void Awake()
    {
        economyManager = EconomyManager.Instance;
    }

    public void RefundWeaponUpgrades()
    {
        // The refund total is chosen from the asset's object name.
        string weaponName = weaponInfo.name;
        
        ResetWeaponUpgrades();
        ResetUpgradeTexts();
        RefundGoldForWeapon(weaponName);

        weaponInfo.SetWeaponValuesToDefault();
    }

    public void RefundBootsUpgrades()
    {
        RefundGold(clothingInfo.bootsGoldSpent, "Boots");
        ResetClothingUpgrades("DodgeChance", "MovementSpeed", "StaminaRegen");

        clothingInfo.SetBootsValuesToDefault();
    }

    public void RefundArmorUpgrades()
    {
        RefundGold(clothingInfo.armorGoldSpent, "Armor");
        ResetClothingUpgrades("BlockChance", "Absorb", "Deflect");

        clothingInfo.SetArmorValuesToDefault();
    }

    private void ResetWeaponUpgrades()
    {
        ResetUpgradeLevel("AttackSpeed");
        ResetUpgradeLevel("LifeLeech");
        ResetUpgradeLevel("Damage");
    }

    private void ResetUpgradeLevel(string upgradeName)
    {
        // GameObject.Find searches active objects by name, so an upgrade whose object is inactive
        // or missing keeps its level.
        GameObject upgradeObject = GameObject.Find(upgradeName);
        if (upgradeObject)
        {
            UpgradeWeapon upgrade = upgradeObject.GetComponent<UpgradeWeapon>();
            if (upgrade)
            {
                upgrade.upgradeLevel = 0;
                upgrade.upgradeCost = upgrade.startingUpgradeCost;
            }
        }
    }

    private void ResetClothingUpgrades(string upgrade1, string upgrade2, string upgrade3)
    {
        UpgradeClothing clothingUpgrade1 = GameObject.Find(upgrade1)?.GetComponent<UpgradeClothing>();
        UpgradeClothing clothingUpgrade2 = GameObject.Find(upgrade2)?.GetComponent<UpgradeClothing>();
        UpgradeClothing clothingUpgrade3 = GameObject.Find(upgrade3)?.GetComponent<UpgradeClothing>();

        // The levels are summed before they are zeroed, with a missing object counting as 0. For
        // example, levels 2, 1 and 0 subtract 3 from clothingInfo.currentUpgradeLevel.
        int currentUpgradeLevel = (clothingUpgrade1?.upgradeItemLevel ?? 0) + (clothingUpgrade2?.upgradeItemLevel ?? 0) + (clothingUpgrade3?.upgradeItemLevel ?? 0);

        if (clothingUpgrade1)
        {
            clothingUpgrade1.upgradeItemLevel = 0;
            clothingUpgrade1.upgradeCost = clothingUpgrade1.startingUpgradeCost;
        }
        if (clothingUpgrade2)
        {
            clothingUpgrade2.upgradeItemLevel = 0;
            clothingUpgrade2.upgradeCost = clothingUpgrade2.startingUpgradeCost;
        }
        if (clothingUpgrade3)
        {
            clothingUpgrade3.upgradeItemLevel = 0;
            clothingUpgrade3.upgradeCost = clothingUpgrade3.startingUpgradeCost;
        }

        clothingInfo.currentUpgradeLevel -= currentUpgradeLevel;

        ResetUpgradeTexts();
    }

    private void RefundGoldForWeapon(string weaponName)
    {
        // Any name other than these four refunds 0, which shows the "No upgrades to be refunded!"
        // message instead.
        int goldSpent = weaponName switch
        {
            "Sword" => weaponInfo.swordGoldSpent,
            "Bow" => weaponInfo.bowGoldSpent,
            "Staff" => weaponInfo.staffGoldSpent,
            "Daggers" => weaponInfo.daggersGoldSpent,
            _ => 0
        };

        RefundGold(goldSpent, weaponName);
    }

    private void RefundGold(int goldAmount, string itemType)
    {
        if (goldAmount > 0)
        {
            economyManager.AddGold(goldAmount);
            // The success message is skipped while another InfoText routine is running, but the
            // gold is still added. The no-refund message is started either way.
            if (!InfoText.Instance.IsCoroutineRunning)
            {
                StartCoroutine(InfoText.Instance.InfoTextRoutine($"{itemType} upgrades refunded and {goldAmount} gold added!"));
            }
        }
        else
        {
            StartCoroutine(InfoText.Instance.InfoTextRoutine("No upgrades to be refunded!"));
        }
    }

    private void ResetUpgradeTexts()
    {
        // Scans every active object on each call and resets every matching label, including labels
        // for items that were not refunded. The values "0/4" and "20" are fixed.
        GameObject[] allObjects = FindObjectsOfType<GameObject>();
        foreach (GameObject obj in allObjects)
        {
            if (obj.name == "UpgradeLevel")
            {
                TMPro.TMP_Text textComponent = obj.GetComponent<TMPro.TMP_Text>();
                if (textComponent)
                {
                    textComponent.text = "0/4";
                }
            }

            if (obj.name == "UpgradeCost")
            {
                TMPro.TMP_Text textComponent = obj.GetComponent<TMPro.TMP_Text>();
                if (textComponent)
                {
                    textComponent.text = "20";
                }
            }
        }
    }
}
