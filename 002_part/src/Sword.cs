using UnityEngine;

/// <summary>
/// Animator is taken from this object or its children in Awake.
/// </summary>
public class Sword : MonoBehaviour, IWeapon
{
    private Animator anim;

    private void Awake()
    {
        anim = GetComponentInChildren<Animator>();
    }

    /// <summary>
    /// Returns an empty WeaponInfo.
    /// </summary>
    public WeaponInfo GetWeaponInfo()
    {
        WeaponInfo weaponInfo = new WeaponInfo { };
        
        return weaponInfo;
    }

    public void Attack()
    {
        anim.SetTrigger(Animator.StringToHash("Attack"));
    }

    /// <summary>
    /// The three anim-event methods have no bodies.
    /// </summary>
    public void DoneAttackingAnimEvent()
    {

    }

    public void SwingUpFlipAnimEvent()
    {

    }

    public void SwingDownFlipAnimEvent()
    {

    }
}
