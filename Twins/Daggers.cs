using UnityEngine;

/// <summary>
/// Every member returns an empty result or does nothing.
/// </summary>
public class Daggers : MonoBehaviour, IWeapon
{
    public WeaponInfo GetWeaponInfo()
    {
        WeaponInfo weaponInfo = new WeaponInfo { };

        return weaponInfo;
    }

    public void Attack()
    {
        
    }

    public void DoneAttackingAnimEvent()
    {

    }
}
