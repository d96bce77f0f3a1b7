/*
 * An IWeapon whose Attack does nothing and whose GetWeaponInfo builds a new WeaponInfo on each
 * call.
 */
using UnityEngine;

public class Bow : MonoBehaviour, IWeapon
{
    public void Attack()
    { 

    }

    public WeaponInfo GetWeaponInfo()
    {
        return new WeaponInfo();
    }
}
