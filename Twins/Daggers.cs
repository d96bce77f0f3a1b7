/*
 * An IWeapon whose GetWeaponInfo returns a new WeaponInfo on each call. Its Attack and
 * DoneAttackingAnimEvent have empty bodies.
 */
using UnityEngine;

public class Daggers : MonoBehaviour, IWeapon
{
    public WeaponInfo GetWeaponInfo()
    {
        return new WeaponInfo();
    }

    public void Attack()
    {
        
    }

    public void DoneAttackingAnimEvent()
    {

    }
}
