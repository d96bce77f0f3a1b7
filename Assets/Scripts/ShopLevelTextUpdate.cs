/*
 * Each time its object is enabled, writes an upgrade level out of 12 into the TMP_Text on the same
 * object, reading the weapon level or one of three clothing levels according to the type.
 */
using TMPro;
using UnityEngine;

public class ShopLevelTextUpdate : MonoBehaviour
{

    public enum Type
    {
        Weapon,
        Clothing,
        Armor,
        Boots,
    }

    [SerializeField] private Type type;
    [SerializeField] private WeaponInfo weaponInfo;
    [SerializeField] private ClothingInfo clothingInfo;


    /// <summary>
    /// Keeps only the asset the chosen type reads: Weapon clears clothingInfo, while Clothing,
    /// Armor and Boots clear weaponInfo.
    /// </summary>
    private void OnValidate()
    {
        if (type == Type.Weapon)
            clothingInfo = null;
        else
            weaponInfo = null;
    }

    private void OnEnable()
    {
        switch (type)
        {
            case Type.Weapon:
                gameObject.GetComponent<TMP_Text>().text = weaponInfo.weaponLevel + "/12";
                break;
            case Type.Clothing:
                gameObject.GetComponent<TMP_Text>().text = clothingInfo.currentUpgradeLevel + "/12";
                break;
            case Type.Boots:
                gameObject.GetComponent<TMP_Text>().text = clothingInfo.bootsLevel + "/12";
                break;
            case Type.Armor:
                gameObject.GetComponent<TMP_Text>().text = clothingInfo.armorLevel + "/12";
                break;
            default:
                break;
        }
    }

}
