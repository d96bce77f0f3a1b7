/*
 * Holds an electrical damage value, 1 unless set in the inspector, which SetDamage replaces.
 */
using UnityEngine;

public class StaticElectricityStatusEffectSource : MonoBehaviour
{
    [SerializeField] private float electricalDamage = 1;

    public void SetDamage(float newDamage)
    {
        electricalDamage = newDamage;
    }
}
