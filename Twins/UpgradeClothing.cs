/*
 * Names what an upgrade applies to: armor or boots, and one of each item's three stats. It holds a
 * starting cost of 50, the item level and the current cost.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class UpgradeClothing : MonoBehaviour
{
    public enum ClothingToUpgrade
    {
        Armor, Boots
    }

    /// <summary>
    /// Mirrors ClothingInfo's block chance, absorb and deflect levels, with Nothing as a further
    /// choice.
    /// </summary>
    public enum ArmorUpgradeType
    {
        BlockChance, Absorb, Deflect, Nothing
    }

    /// <summary>
    /// Mirrors ClothingInfo's stamina regen, movement speed and dodge chance levels, with Nothing
    /// as a further choice.
    /// </summary>
    public enum BootsUpgradeType
    {
        StaminaRegen, MovementSpeed, DodgeChance, Nothing
    }

    [SerializeField] public int startingUpgradeCost = 50;

    public int upgradeItemLevel = 0;
    public int upgradeCost = 0;

    public void Upgrade()
    {
    }
}
