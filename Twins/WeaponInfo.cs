/*
 * WeaponInfo is a ScriptableObject asset that holds a weapon's prefab, upgrade levels, stats, gold
 * spent per weapon kind, and sprites for the Q, E and F skills. SetWeaponValuesToDefault resets
 * the levels, stats and gold unless lockDefaultValues is set.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "New Weapon")]
public class WeaponInfo : ScriptableObject
{
    public GameObject weaponPrefab;
    public bool lockDefaultValues;
    public int weaponLevel = 0;
    public int damageUpgradeLevel = 0;
    public int lifeLeechUpgradeLevel = 0;
    public int attackSpeedUpgradeLevel = 0;
    public float weaponDamage = 0;
    public float lifeLeechPercentage = 0;
    public float weaponCooldown = 0;
    public float weaponRange = 0;
    public float playerMoveSpeed = 0;
    public int swordGoldSpent = 0;
    public int bowGoldSpent = 0;
    public int staffGoldSpent = 0;
    public int daggersGoldSpent = 0;
    public Sprite QSkillSprite;
    public Sprite ESkillSprite;
    public Sprite FSkillSprite;

    /// <summary>
    /// Equals weaponLevel, so it reads 1 right after a reset.
    /// </summary>
    public int Modifiers => weaponLevel;

    /// <summary>
    /// Sets weaponLevel to 1 rather than 0. The prefab and skill sprites are left unchanged, and
    /// all four gold-spent fields are cleared.
    /// </summary>
    public void SetWeaponValuesToDefault()
    {
        if(lockDefaultValues)
        {
            return;
        }

        weaponLevel = 1;
        damageUpgradeLevel = 0;
        lifeLeechUpgradeLevel = 0;
        attackSpeedUpgradeLevel = 0;
        weaponDamage = 0;
        lifeLeechPercentage = 0;
        weaponCooldown = 0;
        weaponRange = 0;
        playerMoveSpeed = 0;
        swordGoldSpent = 0;
        bowGoldSpent = 0;
        staffGoldSpent = 0;
        daggersGoldSpent = 0;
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
