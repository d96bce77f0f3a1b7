/*
 * Points the daggers toward the mouse each frame and, on attack, plays the attack animation,
 * enables the player's dagger collider and spawns two mirrored slash effects. Aiming rotates the
 * shared ActiveWeapon transform instead of this object. The collider and slash spawn point are
 * fetched from the PlayerController singleton in Start, so Attack and the aiming code need Start
 * to have run first. The collider stays enabled from Attack until DoneAttackingAnimEvent turns it
 * off again.
 */
using UnityEngine;

public class Daggers : MonoBehaviour, IWeapon
{
    [SerializeField] private GameObject slashAnimOnePrefab;
    [SerializeField] private GameObject slashAnimTwoPrefab;
    [SerializeField] private WeaponInfo weaponInfo;

    private Transform slashAnimSpawnPoint;

    private Transform daggerCollider;

    /// <summary>
    /// Hashed once per instance so each SetTrigger call skips the string lookup.
    /// </summary>
    private readonly int ATTACK_HASH = Animator.StringToHash("Attack");

    private Animator myAnimator;
    private GameObject slashAnimOne;
    private GameObject slashAnimTwo;

    void Awake()
    {
        myAnimator = GetComponent<Animator>();
    }

    void Start()
    {        
        // Fetched in Start, after every Awake has run, because these come from the
        // PlayerController singleton.
        daggerCollider = PlayerController.Instance.GetDaggersCollider();
        slashAnimSpawnPoint = PlayerController.Instance.GetSlashAnimSpawnPoint();
    }

    void Update()
    {
        MouseFollowWithOffset();
    }

    public WeaponInfo GetWeaponInfo()
    {
        return weaponInfo;
    }

    public void Attack()
    {
        myAnimator.SetTrigger(ATTACK_HASH);
        daggerCollider.gameObject.SetActive(true);
        Quaternion instance1Rotation = slashAnimOnePrefab.transform.rotation;

        // Adding 180 to the yaw mirrors the first slash horizontally when the player faces left.
        if (PlayerController.Instance.FacingLeft)
        {
            instance1Rotation = Quaternion.Euler(instance1Rotation.eulerAngles.x, instance1Rotation.eulerAngles.y + 180, instance1Rotation.eulerAngles.z);
        }

        slashAnimOne = Instantiate(slashAnimOnePrefab, slashAnimSpawnPoint.position, instance1Rotation);
        // The slash is parented to this weapon's parent, not to the weapon, so it does not take on
        // the daggers' own transform.
        slashAnimOne.transform.parent = transform.parent;

        // The second slash is the first one turned 180 degrees about X, so it is flipped upside
        // down. For example, a facing-left rotation of (0, 180, 0) becomes (180, 180, 0).
        Quaternion instance2Rotation = Quaternion.Euler(instance1Rotation.eulerAngles.x + 180, instance1Rotation.eulerAngles.y, instance1Rotation.eulerAngles.z);

        slashAnimTwo = Instantiate(slashAnimTwoPrefab, slashAnimSpawnPoint.position, instance2Rotation);
        slashAnimTwo.transform.parent = transform.parent;
    }

    public void DoneAttackingAnimEvent()
    {
        daggerCollider.gameObject.SetActive(false);
    }

    private void MouseFollowWithOffset()
    {    
        if (SceneManagement.Instance.GamePaused) {return;}

        Vector3 mousePos = Input.mousePosition;
        Vector3 playerScreenPoint = Camera.main.WorldToScreenPoint(PlayerController.Instance.transform.position);

        // Taking the absolute X offset keeps the angle between -90 and 90 on both sides of the
        // player, and only the upper end is clamped. For example, a mouse 100 px to the side and
        // 100 px above gives 45, which is clamped to 15.
        float angle = Mathf.Atan2(mousePos.y - playerScreenPoint.y, Mathf.Abs(mousePos.x - playerScreenPoint.x)) * Mathf.Rad2Deg;
        if (PlayerController.Instance.FacingLeft) { angle = angle - 10;}
        if (angle > 15) { angle = 15; }

        // With the mouse left of the player, a -180 yaw mirrors the weapon, and the collider keeps
        // only that yaw without the aim tilt.
        if (mousePos.x < playerScreenPoint.x)
        {
            ActiveWeapon.Instance.transform.rotation = Quaternion.Euler(0, -180, angle);
            daggerCollider.transform.rotation = Quaternion.Euler(0, -180, 0);
        }
        else
        {
            ActiveWeapon.Instance.transform.rotation = Quaternion.Euler(0, 0, angle);
            daggerCollider.transform.rotation = Quaternion.Euler(0, 0, 0);
        }
    }
}
