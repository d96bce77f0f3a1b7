using UnityEngine;

public class PickupItem : MonoBehaviour
{
    /// <summary>
    /// Kinds of pickup this component can represent; the enum is private to the class.
    /// </summary>
    private enum PickupType { GoldCoin, StaminaGlobe, HealthHeart }

    [SerializeField] private PickupType pickupType;
    /// <summary>
    /// Gold a coin gives or health a heart restores; a stamina globe always gives one point.
    /// </summary>
    [SerializeField] private int amount = 1;

    /// <summary>
    /// Picked up when the player walks over it: the effect of its kind, then it is removed.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.GetComponent<PlayerController>())
        {
            switch (pickupType)
            {
                case PickupType.GoldCoin:
                    EconomyManager.Instance.AddGold(amount);
                    break;
                case PickupType.StaminaGlobe:
                    Singleton<Stamina>.Instance.RegainStamina();
                    break;
                case PickupType.HealthHeart:
                    Singleton<PlayerHealth>.Instance.HealPlayer(amount);
                    break;
            }
            Destroy(gameObject);
        }
    }
}
