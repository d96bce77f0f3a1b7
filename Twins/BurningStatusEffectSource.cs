/*
 * Keeps a burn chance that SetChance replaces. Duration and burn damage per second are fixed
 * private values.
 */
using UnityEngine;

public class BurningStatusEffectSource : MonoBehaviour
{
    [SerializeField] private float chance = 0;
    private float duration = 2;
    private float burnDamagePerSecond = 2;

    public void SetChance(float newChance)
    {
        this.chance = newChance;
    }

}
