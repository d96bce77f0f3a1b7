using UnityEngine;

public partial class InventorySlot : MonoBehaviour
{
    /// <summary>
    /// Returns the WeaponInfo this slot currently holds.
    /// </summary>
    public WeaponInfo GetWeaponInfo()
    {
        return currentActiveWeaponInfo;
    }
}
