/*
 * An IWeapon holding a torch Animator. Its Attack does nothing, and GetWeaponInfo returns a new
 * WeaponInfo on each call.
 */
using UnityEngine;

public class TorchEquippable : MonoBehaviour, IWeapon
{

    [SerializeField] private Animator torchAnimator;

    public void Attack()
    {

    }

    public WeaponInfo GetWeaponInfo()
    {
        return new WeaponInfo();
    }
}
