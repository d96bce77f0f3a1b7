/*
 * An equippable torch with no attack. Each frame it tilts the shared ActiveWeapon toward the mouse
 * with the same angle math as the daggers, clamped at 30 degrees instead of 15. Unlike the
 * daggers, it does not check for a paused game, and it moves the weapon half a unit to whichever
 * side the mouse is on.
 */
using UnityEngine;

public class TorchEquippable : MonoBehaviour, IWeapon
{
    [SerializeField] private WeaponInfo weaponInfo;

    private void Update()
    {
        MouseFollowWithOffset();
    }

    public void Attack()
    {
        // nothing to be done here since the torch has no attack, only aims
    }

    public WeaponInfo GetWeaponInfo()
    {
        return weaponInfo;
    }

    private void MouseFollowWithOffset()
    {
        Vector3 mousePos = Input.mousePosition;
        Vector3 playerScreenPoint = Camera.main.WorldToScreenPoint(PlayerController.Instance.transform.position);

        // For example, a mouse 100 px to the side and 173 px above gives about 60 degrees. Facing
        // left lowers that to about 50, and the clamp cuts it to 30.
        float angle = Mathf.Atan2(mousePos.y - playerScreenPoint.y, Mathf.Abs(mousePos.x - playerScreenPoint.x)) * Mathf.Rad2Deg;

        if (PlayerController.Instance.FacingLeft) { angle -= 10; }
        if (angle > 30) { angle = 30; }

        if (mousePos.x < playerScreenPoint.x)
        {
            ActiveWeapon.Instance.transform.rotation = Quaternion.Euler(0, -180, angle);
            // The torch is shifted to the left of the player while aiming left, and to the right
            // while aiming right.
            ActiveWeapon.Instance.transform.localPosition = new Vector3(-0.5f, 0f, 0f);
        }
        else
        {
            ActiveWeapon.Instance.transform.rotation = Quaternion.Euler(0, 0, angle);
            ActiveWeapon.Instance.transform.localPosition = new Vector3(0.5f, 0f, 0f);
        }
    }
}
