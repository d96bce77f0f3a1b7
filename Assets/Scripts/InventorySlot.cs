/*
 * Holds the WeaponInfo asset for one hotbar slot; null means the slot is empty.
 */
using UnityEngine;

public class InventorySlot : MonoBehaviour
{
    [SerializeField]
    private WeaponInfo weaponInfo;

    public WeaponInfo GetWeaponInfo()
    {
        return weaponInfo;
    }
}
