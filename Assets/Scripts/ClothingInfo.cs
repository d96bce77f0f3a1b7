/*
 * ScriptableObject asset holding armor and boots stats, their per-stat upgrade counters and gold
 * spent; UpgradeClothing writes to it when upgrades are bought. Temporary modifiers are tracked by
 * a counter. The first AddModifier snapshots the six stat values, and when the count falls back to
 * zero the snapshot is written back, undoing any stat changes made in between. OnValidate and the
 * two default methods reset the values, with boots stamina regen defaulting to 6 rather than 0.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "New Clothing")]
public class ClothingInfo : ScriptableObject
{
    /// <summary>
    /// While ticked, OnValidate forces every stat and counter back to its default each time the
    /// asset is edited in the inspector, so hand-entered values do not stick.
    /// </summary>
    public bool lockDefaultValues;
    public int currentUpgradeLevel;

    public int armorLevel;
    public int blockChanceUpgradeLevel;
    public int absorbUpgradeLevel;
    public int deflectUpgradeLevel;
    public float armorBlockChance;
    public float armorAbsorb;
    public float armorDeflect;
    public int armorGoldSpent;

    public int bootsLevel;
    public int staminaRegenUpgradeLevel;
    public int movementSpeedUpgradeLevel;
    public int dodgeChanceUpgradeLevel;
    public float bootsStaminaRegen;
    public float bootsMovementSpeed;
    public float bootsDodgeChance;
    public int bootsGoldSpent;

    /// <summary>
    /// Only these six stat floats are snapshotted; levels, upgrade counters and gold spent are not
    /// restored when modifiers end.
    /// </summary>
    float originalArmorBlockChance;
    float originalArmorAbsorb;
    float originalArmorDeflect;
    float originalBootsStaminaRegen;
    float originalBootsMovementSpeed;
    float originalBootsDodgeChance;

    private int modifiers;    
    public int Modifiers => modifiers;   

    private void OnValidate()
    {
        if(lockDefaultValues)
        {
            currentUpgradeLevel = 0;

            armorBlockChance = 0f;
            armorAbsorb = 0f;
            armorDeflect = 0f;
            armorGoldSpent = 0;
            armorLevel = 0;
            blockChanceUpgradeLevel = 0;
            absorbUpgradeLevel = 0;
            deflectUpgradeLevel = 0;

            bootsStaminaRegen = 6f;
            bootsMovementSpeed = 0f;
            bootsDodgeChance = 0f;
            bootsGoldSpent = 0;
            bootsLevel = 0;
            staminaRegenUpgradeLevel = 0;
            movementSpeedUpgradeLevel = 0;
            dodgeChanceUpgradeLevel = 0;
        }
    }

    /// <summary>
    /// This method is used to reset the upgrade levels of the clothing.
    /// </summary>
    public void SetArmorValuesToDefault()
    {
        // Don't Modify
        armorBlockChance = 0f;
        armorAbsorb = 0f;
        armorDeflect = 0f;
        armorGoldSpent = 0;
        armorLevel = 0;
        blockChanceUpgradeLevel = 0;
        absorbUpgradeLevel = 0;
        deflectUpgradeLevel = 0;
    }

    /// <summary>
    /// This method is used to reset the upgrade levels of the clothing.
    /// </summary>
    public void SetBootsValuesToDefault()
    {
        // Don't Modify
        bootsStaminaRegen = 6f;
        bootsMovementSpeed = 0f;
        bootsDodgeChance = 0f;
        bootsGoldSpent = 0;
        bootsLevel = 0;
        staminaRegenUpgradeLevel = 0;
        movementSpeedUpgradeLevel = 0;
        dodgeChanceUpgradeLevel = 0;
    }

    public void AddModifier()
    {
        // Only the first modifier takes the snapshot, so stacked modifiers all unwind to the
        // values from before the first one.
        if(modifiers == 0)
        {
            originalArmorAbsorb = armorAbsorb;
            originalArmorBlockChance = armorBlockChance;
            originalArmorDeflect = armorDeflect;
            originalBootsStaminaRegen = bootsStaminaRegen;
            originalBootsMovementSpeed = bootsMovementSpeed;
            originalBootsDodgeChance = bootsDodgeChance;
        }

        modifiers++;
        Debug.Log("Clothing Modifiers: " + modifiers.ToString());
    }

    public void RemoveModifier()
    {
        // Clamped at zero, so an extra remove does not go negative but still restores the snapshot
        // below.
        if(modifiers > 0)
        {
            modifiers--;
        }

        if(modifiers == 0)
        {
            ResetValuesToOriginal();
        }
        Debug.Log("Clothing Modifiers: " + modifiers.ToString());
    }

    private void ResetValuesToOriginal()
    {
        armorAbsorb = originalArmorAbsorb;
        armorBlockChance = originalArmorBlockChance;
        armorDeflect = originalArmorDeflect;
        bootsStaminaRegen = originalBootsStaminaRegen;
        bootsMovementSpeed = originalBootsMovementSpeed;
        bootsDodgeChance = originalBootsDodgeChance;
    }

    public void ResetModifiers()
    {
        // Drops all stacked modifiers at once and restores the snapshot, however many were active.
        modifiers = 0;
        ResetValuesToOriginal();
    }
}
