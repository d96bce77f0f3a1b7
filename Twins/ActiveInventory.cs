/*
 * Declares the ActiveInventory singleton with an Awake override and a parameterless
 * EquipStartingWeapon method.
 */
using UnityEngine;

public class ActiveInventory : Singleton<ActiveInventory>
{
    protected override void Awake()
    {

    }

    public void EquipStartingWeapon()
    {
    }
}
