using UnityEngine;

/// <summary>
/// Has two SetHealAmount overloads: one takes a fixed amount, the other a flag and a percentage.
/// </summary>
public class HealPlayerOnDeath : MonoBehaviour
{
    public void SetHealAmount(float healAmount)
    {

    }

    public void SetHealAmount(bool healBasedOnEnemyHealth, float healPercentage)
    {

    }
}
