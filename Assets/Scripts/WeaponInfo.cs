/*
 * Asset holding one weapon's prefab, stats, upgrade levels, gold spent and skill icons. The
 * default set is chosen by the prefab's name: Sword, Bow, Staff or Daggers. OnValidate forces
 * those defaults in the editor while lockDefaultValues is set, and SetWeaponValuesToDefault
 * applies them on request. AddModifier and RemoveModifier count temporary stat changes: the first
 * call snapshots five stats, and the count returning to zero restores them, so stat changes should
 * be bracketed by these calls.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "New Weapon")]
public class WeaponInfo : ScriptableObject
{
    public GameObject weaponPrefab;
    /// <summary>
    /// While true, every inspector edit snaps the stats, levels and all four gold counters back to
    /// this weapon's defaults.
    /// </summary>
    public bool lockDefaultValues;
    public int weaponLevel;
    public int damageUpgradeLevel;
    public int lifeLeechUpgradeLevel;
    public int attackSpeedUpgradeLevel;
    public float weaponDamage;
    public float lifeLeechPercentage;
    public float weaponCooldown;
    public float weaponRange;
    public float playerMoveSpeed;
    /// <summary>
    /// Each per-weapon default setter zeroes only its own counter; OnValidate with the lock on
    /// zeroes all four.
    /// </summary>
    public int swordGoldSpent;    
    public int bowGoldSpent;    
    public int staffGoldSpent;    
    public int daggersGoldSpent;
    public Sprite QSkillSprite;
    public Sprite ESkillSprite;
    public Sprite FSkillSprite;
    private const string SWORD = "Sword";
    private const string BOW = "Bow";
    private const string STAFF = "Staff";
    private const string DAGGERS = "Daggers";

    /// <summary>
    /// Snapshot taken by the first AddModifier. These private fields are not serialized, so they
    /// are not saved with the asset.
    /// </summary>
    private float originalWeaponDamage;
    private float originalLifeLeechPercentage;
    private float originalWeaponCooldown;
    private float originalWeaponRange;
    private float originalPlayerMoveSpeed;

    private int modifiers = 0;
    public int Modifiers => modifiers;

    /// <summary>
    /// Unity calls this in the editor when the asset loads or an inspector value changes.
    /// </summary>
    private void OnValidate()
    {
        // Without a weaponPrefab, or with a prefab name outside the four cases, values are kept.
        if (weaponPrefab == null) return;
        switch (weaponPrefab.name)
        {
            case SWORD:
                if (lockDefaultValues)
                {
                    SetSwordValuesToDefault();
                    SetGoldSpentValuesToDefault();
                }
                break;
            case BOW:
                if (lockDefaultValues)
                {
                    SetBowValuesToDefault();
                    SetGoldSpentValuesToDefault();
                }
                break;
            case STAFF:
                if (lockDefaultValues)
                {
                    SetStaffValuesToDefault();
                    SetGoldSpentValuesToDefault();
                }
                break;
            case DAGGERS:
                if (lockDefaultValues)
                {
                    SetDaggersValuesToDefault();
                    SetGoldSpentValuesToDefault();
                }
                break;
        }
    }

    public void SetWeaponValuesToDefault()
    {
        // Resets only the matching weapon's stats, levels and own gold counter. The other three
        // gold counters are kept, and a name outside the four cases changes nothing.
        switch (weaponPrefab.name)
        {
            case SWORD:
                SetSwordValuesToDefault();
                break;
            case BOW:
                SetBowValuesToDefault();
                break;
            case STAFF:
                SetStaffValuesToDefault();
                break;
            case DAGGERS:
                SetDaggersValuesToDefault();
                break;
        }
    }

    private void SetSwordValuesToDefault()
    {
        weaponDamage = 25f;
        lifeLeechPercentage = 5f;
        weaponCooldown = 0.7f;
        weaponRange = 0f;
        playerMoveSpeed = 6f;
        weaponLevel = 0;
        damageUpgradeLevel = 0;
        lifeLeechUpgradeLevel = 0;
        attackSpeedUpgradeLevel = 0;
        swordGoldSpent = 0;
    }

    private void SetBowValuesToDefault()
    {
        weaponDamage = 15f;
        lifeLeechPercentage = 6f;
        weaponCooldown = 0.5f;
        weaponRange = 10f;
        playerMoveSpeed = 6f;
        weaponLevel = 0;
        damageUpgradeLevel = 0;
        lifeLeechUpgradeLevel = 0;
        attackSpeedUpgradeLevel = 0;
        bowGoldSpent = 0;
    }

    private void SetStaffValuesToDefault()
    {
        weaponDamage = 40f;
        lifeLeechPercentage = 3f;
        weaponCooldown = 1.5f;
        weaponRange = 6f;
        playerMoveSpeed = 5f;
        weaponLevel = 0;
        damageUpgradeLevel = 0;
        lifeLeechUpgradeLevel = 0;
        attackSpeedUpgradeLevel = 0;
        staffGoldSpent = 0;
    }

    private void SetDaggersValuesToDefault()
    {
        weaponDamage = 10f;
        lifeLeechPercentage = 10f;
        weaponCooldown = 0.5f;
        weaponRange = 0f;
        playerMoveSpeed = 7f;
        weaponLevel = 0;
        damageUpgradeLevel = 0;
        lifeLeechUpgradeLevel = 0;
        attackSpeedUpgradeLevel = 0;
        daggersGoldSpent = 0;
    }

    private void SetGoldSpentValuesToDefault()
    {
        swordGoldSpent = 0;
        bowGoldSpent = 0;
        staffGoldSpent = 0;
        daggersGoldSpent = 0;
    }
    
     public void AddModifier()
    {
        // Example: Add, Add gives a count of 2, with the snapshot taken once. Remove gives 1 and
        // keeps the stats. Remove again gives 0 and restores the snapshot.
        if (modifiers == 0)
        {
            // Save the original values when the first modifier is applied
            originalWeaponDamage = weaponDamage;
            originalLifeLeechPercentage = lifeLeechPercentage;
            originalWeaponCooldown = weaponCooldown;
            originalWeaponRange = weaponRange;
            originalPlayerMoveSpeed = playerMoveSpeed;
        }

        modifiers++;
        Debug.Log("Weapon Modifiers: " + modifiers);
    }

    public void RemoveModifier()
    {
        // The count never drops below zero, and a call made at zero still restores the snapshot.
        if (modifiers > 0)
        {
            modifiers--;
        }

        if (modifiers == 0)
        {
            // Reset values to original when no modifiers left
            ResetValuesToOriginal();
        }
        
        Debug.Log("Weapon Modifiers: " + modifiers);
    }

    private void ResetValuesToOriginal()
    {
        // Only these five stats are restored. Levels and gold spent keep their current values.
        weaponDamage = originalWeaponDamage;
        lifeLeechPercentage = originalLifeLeechPercentage;
        weaponCooldown = originalWeaponCooldown;
        weaponRange = originalWeaponRange;
        playerMoveSpeed = originalPlayerMoveSpeed;
    }

    public void ResetModifiers()
    {
        // Drops every modifier at once and restores the snapshot.
        modifiers = 0;
        ResetValuesToOriginal();
    }
}
