/// <summary>
/// Contract for a weapon that attacks and reports its WeaponInfo.
/// </summary>
internal interface IWeapon
{
    void Attack();
    WeaponInfo GetWeaponInfo();
}
