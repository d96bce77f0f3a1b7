/*
 * Contract for weapons that can attack and report their data as a WeaponInfo value.
 */
using UnityEngine;

internal interface IWeapon
{
    void Attack();
    WeaponInfo GetWeaponInfo();
}
