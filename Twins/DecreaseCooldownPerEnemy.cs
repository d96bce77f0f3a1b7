/*
 * Declares a SkillType enum naming twelve skills, and a SetCooldownDecreaseAmount method that
 * takes a float amount.
 */
using UnityEngine;

public class DecreaseCooldownPerEnemy : MonoBehaviour
{
    public enum SkillType
    {
        Cyclone,
        Explosion,
        FlameDash,
        Salvo,
        Snipe,
        Trap,
        Vortex,
        LightningStorm,
        StormStep,
        VampiricCurse,
        ChainDash,
        BloodMist
    }

    public void SetCooldownDecreaseAmount(float amount)
    {
    }
}
