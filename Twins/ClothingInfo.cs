/*
 * ClothingInfo is a ScriptableObject asset that holds armor and boots upgrade levels, stat values
 * and gold spent, each group with its own reset. Clothing hands out its current ClothingInfo
 * through the IClothing interface. Each reset clears one group unless lockDefaultValues is set.
 */
using UnityEngine;

public interface IClothing
{
    ClothingInfo GetClothingInfo();
}

public partial class Clothing : MonoBehaviour, IClothing
{
    /// <summary>
    /// Returns the ClothingInfo this Clothing currently holds.
    /// </summary>
    public ClothingInfo GetClothingInfo()
    {
        return currentActiveClothingInfo;
    }
}

/// <summary>
/// Adds a "New Clothing" entry to the editor's asset Create menu.
/// </summary>
[CreateAssetMenu(menuName ="New Clothing")]
public class ClothingInfo : ScriptableObject
{
    /// <summary>
    /// When true, both reset methods return at once, so the asset keeps its authored values.
    /// </summary>
    public bool lockDefaultValues;

    public int currentUpgradeLevel = 0;
    public int armorLevel = 0;
    public int blockChanceUpgradeLevel = 0;
    public int absorbUpgradeLevel = 0;
    public int deflectUpgradeLevel = 0;
    public float armorBlockChance = 0;
    public float armorAbsorb = 0;
    public float armorDeflect = 0;
    public int armorGoldSpent = 0;

    public int bootsLevel = 0;
    public int staminaRegenUpgradeLevel = 0;
    public int movementSpeedUpgradeLevel = 0;
    public int dodgeChanceUpgradeLevel = 0;
    public float bootsStaminaRegen = 0;
    public float bootsMovementSpeed = 0;
    public float bootsDodgeChance = 0;
    public int bootsGoldSpent = 0;

    /// <summary>
    /// Sums the two item levels; for example, armorLevel 2 and bootsLevel 1 give 3.
    /// </summary>
    public int Modifiers => bootsLevel + armorLevel;

    /// <summary>
    /// Zeroes only the armor group, including currentUpgradeLevel; the boots fields are untouched.
    /// </summary>
    public void SetArmorValuesToDefault()
    {
        if(lockDefaultValues)
        {
            return;
        }

        currentUpgradeLevel = 0;
        armorLevel = 0;
        blockChanceUpgradeLevel = 0;
        absorbUpgradeLevel = 0;
        deflectUpgradeLevel = 0;
        armorBlockChance = 0;
        armorAbsorb = 0;
        armorDeflect = 0;
        armorGoldSpent = 0;
    }

    /// <summary>
    /// Zeroes only the boots group and leaves currentUpgradeLevel as it is.
    /// </summary>
    public void SetBootsValuesToDefault()
    {
        if(lockDefaultValues)
        {
            return;
        }

        bootsLevel = 0;
        staminaRegenUpgradeLevel = 0;
        movementSpeedUpgradeLevel = 0;
        dodgeChanceUpgradeLevel = 0;
        bootsStaminaRegen = 0;
        bootsMovementSpeed = 0;
        bootsDodgeChance = 0;
        bootsGoldSpent = 0;
    }

    public void AddModifier()
    {

    }

    public void RemoveModifier()
    {

    }

    public void ResetModifiers()
    {

    }
}
