/*
 * Refund clears purchased gear in one pass. Each of the four weapons gets its name set, its
 * upgrades reset and its spent gold saved as 0. Armor and boots upgrades are then reset, and
 * XPSystem hands back skill points last.
 */
using UnityEngine;

public class RefundSkillPoints : MonoBehaviour
{
    public enum WeaponType { Sword, Bow, Staff, Daggers };

    public void Refund()
    {
        WeaponManager.Instance.swordWeapon.weaponName = "Warrior";
        WeaponManager.Instance.swordWeapon.ResetUpgrades();
        WeaponManager.Instance.swordWeapon.SaveWeaponGoldData(0);
        WeaponManager.Instance.bowWeapon.weaponName = "Archer";
        WeaponManager.Instance.bowWeapon.ResetUpgrades();
        WeaponManager.Instance.bowWeapon.SaveWeaponGoldData(0);
        WeaponManager.Instance.staffWeapon.weaponName = "Mage";
        WeaponManager.Instance.staffWeapon.ResetUpgrades();
        WeaponManager.Instance.staffWeapon.SaveWeaponGoldData(0);
        WeaponManager.Instance.daggersWeapon.weaponName = "Duelist";
        WeaponManager.Instance.daggersWeapon.ResetUpgrades();
        WeaponManager.Instance.daggersWeapon.SaveWeaponGoldData(0);

        ClothingManager.Instance.armorClothing.ResetGearUpgrades();
        ClothingManager.Instance.bootsClothing.ResetGearUpgrades();

        XPSystem.Instance.RefundSkillPoints();
    }
}
