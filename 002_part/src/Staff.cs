using UnityEngine;

public class Staff : MonoBehaviour, IWeapon
{
    [SerializeField] private WeaponInfo weaponInfo;

    private Animator anim;

    /// <summary>
    /// Animator comes from this object or its children and must exist before Attack is called.
    /// </summary>
    private void Awake()
    {
        anim = GetComponentInChildren<Animator>();
    }

    public void Attack()
    {
        // Hashing the name each call gives the same id as passing the string.
        anim.SetTrigger(Animator.StringToHash("Attack"));
    }

    public void SpawnStaffProjectileAnimEvent()
    {

    }

    public WeaponInfo GetWeaponInfo()
    {
        return weaponInfo;
    }
}
