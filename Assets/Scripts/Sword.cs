using UnityEngine;

/// <summary>
/// Animator is taken from this object or its children in Awake.
/// </summary>
public class Sword : MonoBehaviour, IWeapon
{
    [SerializeField] private WeaponInfo weaponInfo;
    [SerializeField] private GameObject slashAnimPrefab;

    private Animator anim;
    private Transform weaponCollider;
    private Transform slashAnimSpawnPoint;
    private GameObject slashAnim;

    private void Awake()
    {
        anim = GetComponentInChildren<Animator>();
    }

    private void Start()
    {
        weaponCollider = PlayerController.Instance.GetWeaponCollider();
        slashAnimSpawnPoint = PlayerController.Instance.GetSlashAnimSpawnPoint();
    }

    private void Update()
    {
        MouseFollowWithOffset();
    }

    public WeaponInfo GetWeaponInfo()
    {
        return weaponInfo;
    }

    /// <summary>
    /// Turns on the player's weapon collider until DoneAttackingAnimEvent and spawns the slash at
    /// the slash spawn point, parented like the daggers' slashes so it outlives this weapon.
    /// </summary>
    public void Attack()
    {
        anim.SetTrigger(Animator.StringToHash("Attack"));
        weaponCollider.gameObject.SetActive(true);
        slashAnim = Instantiate(slashAnimPrefab, slashAnimSpawnPoint.position, Quaternion.identity);
        slashAnim.transform.parent = transform.parent;
    }

    public void DoneAttackingAnimEvent()
    {
        weaponCollider.gameObject.SetActive(false);
    }

    /// <summary>
    /// The upward swing turns the slash over on x; facing left mirrors it.
    /// </summary>
    public void SwingUpFlipAnimEvent()
    {
        slashAnim.transform.rotation = Quaternion.Euler(-180, 0, 0);
        if (PlayerController.Instance.FacingLeft) { slashAnim.GetComponent<SpriteRenderer>().flipX = true; }
    }

    public void SwingDownFlipAnimEvent()
    {
        slashAnim.transform.rotation = Quaternion.Euler(0, 0, 0);
        if (PlayerController.Instance.FacingLeft) { slashAnim.GetComponent<SpriteRenderer>().flipX = true; }
    }

    /// <summary>
    /// Aims as the daggers do: the weapon turns to the mouse's side and the collider takes the same
    /// side without the tilt.
    /// </summary>
    private void MouseFollowWithOffset()
    {
        if (SceneManagement.Instance.GamePaused) {return;}

        Vector3 mousePos = Input.mousePosition;
        Vector3 playerScreenPoint = Camera.main.WorldToScreenPoint(PlayerController.Instance.transform.position);

        float angle = Mathf.Atan2(mousePos.y - playerScreenPoint.y, Mathf.Abs(mousePos.x - playerScreenPoint.x)) * Mathf.Rad2Deg;

        if (mousePos.x < playerScreenPoint.x)
        {
            ActiveWeapon.Instance.transform.rotation = Quaternion.Euler(0, -180, angle);
            weaponCollider.transform.rotation = Quaternion.Euler(0, -180, 0);
        }
        else
        {
            ActiveWeapon.Instance.transform.rotation = Quaternion.Euler(0, 0, angle);
            weaponCollider.transform.rotation = Quaternion.Euler(0, 0, 0);
        }
    }
}
