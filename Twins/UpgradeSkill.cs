/*
 * Names the skill upgrade choices: three for each of twelve skills, 36 values in all. Upgrade has
 * an empty body.
 */
using UnityEngine;
using UnityEngine.Rendering.Universal;

public class UpgradeSkill : MonoBehaviour
{
    public enum SkillUpgrade
    {
        /// <summary>
        /// The underlying values follow declaration order, from Cyclone_OneManArmy = 0 to
        /// ChainDash_BloodBath = 35. Inserting or reordering members shifts the numbers of every
        /// member after the change, which matters wherever these values are kept as ints.
        /// </summary>
        Cyclone_OneManArmy, Cyclone_BeautifulDance, Cyclone_EmpoweredStrikes,
        Explosion_IgnitionBurst, Explosion_LingeringFlames, Explosion_EchoBlast,
        FlameDash_MoltenGuard, FlameDash_InfernoTrail, FlameDash_EndlessBurn,
        Salvo_WidenedSpread, Salvo_InfiniteQuiver, Salvo_ExhaustingVolley,
        Snipe_Precision, Snipe_PiercingArrowhead, Snipe_DebilitatingShot,
        Trap_MuddyGround, Trap_ZoneOfControl, Trap_GoodHunt,
        Vortex_ExhaustingPull, Vortex_StrongGravity, Vortex_CrushingPressure,
        LigthtningStorm_IntensifiedTempest, LigthtningStorm_Thunderstruck, LigthtningStorm_Overcharge,
        StormStep_Recharge, StormStep_MasterOfLightning, StormStep_Overcharge,
        VampiricCurse_EnergyLeech, VampiricCurse_SystemShutdown, VampiricCurse_BloodThirst,
        BloodMist_BlindingDensity, BloodMist_BloodlettingTouch, BloodMist_SharpSurprise,
        ChainDash_MomentumReserve, ChainDash_Longstride, ChainDash_BloodBath
    }


    public void Upgrade()
    {

    }
}
