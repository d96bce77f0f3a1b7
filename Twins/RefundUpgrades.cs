/*
 * Exposes refund calls for weapon, boots and armor upgrades, each with no body.
 */
using UnityEngine;

public class RefundUpgrades : MonoBehaviour
{
    public void RefundWeaponUpgrades()
    {

    }

    public void RefundBootsUpgrades()
    {

    }

    public void RefundArmorUpgrades()
    {

    }
}
