using UnityEngine;

public class Staff : MonoBehaviour, IWeapon
{
    [SerializeField] private WeaponInfo weaponInfo;
    [SerializeField] private GameObject magicLaser;
    [SerializeField] private Transform magicLaserSpawnPoint;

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

    /// <summary>
    /// The laser takes ActiveWeapon's rotation, as the bow's arrow does, so it points where that
    /// transform aims, and grows to the weapon's range.
    /// </summary>
    public void SpawnStaffProjectileAnimEvent()
    {
        GameObject newLaser = Instantiate(magicLaser, magicLaserSpawnPoint.position, Singleton<ActiveWeapon>.Instance.transform.rotation);
        newLaser.GetComponent<MagicLaser>().UpdateLaserRange(weaponInfo.weaponRange);
    }

    public WeaponInfo GetWeaponInfo()
    {
        return weaponInfo;
    }
}
