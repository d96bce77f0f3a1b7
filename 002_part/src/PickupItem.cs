using UnityEngine;

public class PickupItem : MonoBehaviour
{
    /// <summary>
    /// Kinds of pickup this component can represent; the enum is private to the class.
    /// </summary>
    private enum PickupType { GoldCoin, StaminaGlobe, HealthHeart }
}
