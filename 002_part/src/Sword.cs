using UnityEngine;

/// <summary>
/// Animator is taken from this object or its children in Awake.
/// </summary>
public class Sword : MonoBehaviour, IWeapon
{
    [SerializeField] private WeaponInfo weaponInfo;

    private Animator anim;

    private void Awake()
    {
        anim = GetComponentInChildren<Animator>();
    }

    public WeaponInfo GetWeaponInfo()
    {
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
