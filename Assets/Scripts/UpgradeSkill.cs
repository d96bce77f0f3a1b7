/*
 * Lets a skill-tree control raise one upgrade slot of one skill and shows that slot's level as
 * "level/3". The serialized skillUpgrade value picks both the skill on SkillsManager and the slot
 * number. Upgrade first checks the player's SkillPoints. ChooseUpgrade then calls the matching
 * skill's UpgradeSkill with 1, 2 or 3, and UpdateUpgradeLevelText reads the level back through
 * GetUpgradeLevel and writes it to the child text. Finally SkillUIManager is asked to refresh. The
 * two switches must stay in step, case for case.
 */
using TMPro;
using UnityEngine;

public class UpgradeSkill : MonoBehaviour
{
    /// <summary>
    /// Twelve skills with three slots each give 36 values, and the order of each skill's trio gives
    /// slots 1, 2 and 3 in both switches. Unity stores a serialized enum as its integer value, so
    /// inserting or reordering members changes which upgrade every placed component refers to.
    /// </summary>
    public enum SkillUpgrade
    {
        /// <summary>
        /// Cyclone_ values drive SkillsManager.SwordSpin, Explosion_ drives OrangeExplosion and
        /// LigthtningStorm_ drives Storm; the other prefixes match their SkillsManager member
        /// names.
        /// </summary>
        Cyclone_OneManArmy,
        Cyclone_BeautifulDance,
        Cyclone_EmpoweredStrikes,
        Explosion_IgnitionBurst,
        Explosion_LingeringFlames,
        Explosion_EchoBlast,
        FlameDash_MoltenGuard,
        FlameDash_InfernoTrail,
        FlameDash_EndlessBurn,
        Salvo_WidenedSpread,
        Salvo_InfiniteQuiver,
        Salvo_ExhaustingVolley,
        Snipe_Precision,
        Snipe_PiercingArrowhead,
        Snipe_DebilitatingShot,
        Trap_MuddyGround,
        Trap_ZoneOfControl,
        Trap_GoodHunt,
        Vortex_ExhaustingPull,
        Vortex_StrongGravity,
        Vortex_CrushingPressure,
        LigthtningStorm_IntensifiedTempest,
        LigthtningStorm_Thunderstruck,
        LigthtningStorm_Overcharge,
        StormStep_Recharge,
        StormStep_MasterOfLightning,
        StormStep_Overcharge,
        VampiricCurse_EnergyLeech,
        VampiricCurse_SystemShutdown,
        VampiricCurse_BloodThirst,
        BloodMist_BlindingDensity,
        BloodMist_BloodlettingTouch,
        BloodMist_SharpSurprise,
        ChainDash_MomentumReserve,
        ChainDash_Longstride,
        ChainDash_BloodBath,
    }

    /// <summary>
    /// Set per component in the Inspector; it selects the single case used by both ChooseUpgrade
    /// and GetUpgradeLevel.
    /// </summary>
    [SerializeField] private SkillUpgrade skillUpgrade;

    /// <summary>
    /// Text on the first child of this object. The "/3" shown after the level is a literal and is
    /// not read from the skill.
    /// </summary>
    private TMP_Text upgradeLevelText;
    /// <summary>
    /// Holds the last level read by GetUpgradeLevel and is used only to build the label. It starts
    /// at 0 and keeps its old value if the switch falls to default.
    /// </summary>
    private int upgradeLevel;

    private void Awake()
    {
        // Needs a first child that carries a TMP_Text; GetChild(0) throws when the object has no
        // children.
        upgradeLevelText = transform.GetChild(0).GetComponent<TMP_Text>();
    }

    /// <summary>
    /// The label is filled in Start instead of Awake, so the Awake calls of objects loaded with the
    /// scene have run by then, including each Singleton setting its Instance.
    /// </summary>
    private void Start()
    {
        UpdateUpgradeLevelText();
    }

    /// <summary>
    /// Public entry point. It changes no skill when the player has no skill points.
    /// </summary>
    public void Upgrade()
    {
        // Zero or negative points both block the upgrade. This method only reads SkillPoints and
        // never changes it.
        if (Singleton<PlayerXPManager>.Instance.SkillPoints <= 0)
        {
            // A message already on screen is left to finish and not restarted. The routine runs on
            // this component, so deactivating or destroying this object stops it.
            if (!Singleton<InfoText>.Instance.IsCoroutineRunning)
            {
                StartCoroutine(Singleton<InfoText>.Instance.InfoTextRoutine("You don't have skill points!"));
            }
            return;
        }

        // Order matters: the level changes first, is then read back for the label, and only then
        // is the shared skill UI refreshed. Swapping the first two steps would show the old level.
        ChooseUpgrade();
        UpdateUpgradeLevelText();
        Singleton<SkillUIManager>.Instance.ForceUIUpdate();
    }

    /// <summary>
    /// Maps the selected value to one skill on SkillsManager and one slot number. For example,
    /// Salvo_InfiniteQuiver is the second Salvo member, so it calls Salvo.UpgradeSkill(2).
    /// </summary>
    private void ChooseUpgrade()
    {
        switch (skillUpgrade)
        {
            // The Cyclone trio upgrades SwordSpin, not a member named after Cyclone.
            case SkillUpgrade.Cyclone_OneManArmy:
                Singleton<SkillsManager>.Instance.SwordSpin.UpgradeSkill(1);
                break;

            case SkillUpgrade.Cyclone_BeautifulDance:
                Singleton<SkillsManager>.Instance.SwordSpin.UpgradeSkill(2);
                break;

            case SkillUpgrade.Cyclone_EmpoweredStrikes:
                Singleton<SkillsManager>.Instance.SwordSpin.UpgradeSkill(3);
                break;

            // The Explosion trio upgrades OrangeExplosion.
            case SkillUpgrade.Explosion_IgnitionBurst:
                Singleton<SkillsManager>.Instance.OrangeExplosion.UpgradeSkill(1);
                break;

            case SkillUpgrade.Explosion_LingeringFlames:
                Singleton<SkillsManager>.Instance.OrangeExplosion.UpgradeSkill(2);
                break;

            case SkillUpgrade.Explosion_EchoBlast:
                Singleton<SkillsManager>.Instance.OrangeExplosion.UpgradeSkill(3);
                break;

            // FlameDash slots in member order: MoltenGuard is 1, InfernoTrail is 2 and EndlessBurn
            // is 3.
            case SkillUpgrade.FlameDash_MoltenGuard:
                Singleton<SkillsManager>.Instance.FlameDash.UpgradeSkill(1);
                break;

            case SkillUpgrade.FlameDash_InfernoTrail:
                Singleton<SkillsManager>.Instance.FlameDash.UpgradeSkill(2);
                break;

            case SkillUpgrade.FlameDash_EndlessBurn:
                Singleton<SkillsManager>.Instance.FlameDash.UpgradeSkill(3);
                break;

            // Salvo slots: WidenedSpread is 1, InfiniteQuiver is 2 and ExhaustingVolley is 3.
            case SkillUpgrade.Salvo_WidenedSpread:
                Singleton<SkillsManager>.Instance.Salvo.UpgradeSkill(1);
                break;

            case SkillUpgrade.Salvo_InfiniteQuiver:
                Singleton<SkillsManager>.Instance.Salvo.UpgradeSkill(2);
                break;

            case SkillUpgrade.Salvo_ExhaustingVolley:
                Singleton<SkillsManager>.Instance.Salvo.UpgradeSkill(3);
                break;

            case SkillUpgrade.Snipe_Precision:
                Singleton<SkillsManager>.Instance.Snipe.UpgradeSkill(1);
                break;

            case SkillUpgrade.Snipe_PiercingArrowhead:
                Singleton<SkillsManager>.Instance.Snipe.UpgradeSkill(2);
                break;

            case SkillUpgrade.Snipe_DebilitatingShot:
                Singleton<SkillsManager>.Instance.Snipe.UpgradeSkill(3);
                break;

            // Trap slots: MuddyGround is 1, ZoneOfControl is 2 and GoodHunt is 3.
            case SkillUpgrade.Trap_MuddyGround:
                Singleton<SkillsManager>.Instance.Trap.UpgradeSkill(1);
                break;

            case SkillUpgrade.Trap_ZoneOfControl:
                Singleton<SkillsManager>.Instance.Trap.UpgradeSkill(2);
                break;

            case SkillUpgrade.Trap_GoodHunt:
                Singleton<SkillsManager>.Instance.Trap.UpgradeSkill(3);
                break;

            case SkillUpgrade.Vortex_ExhaustingPull:
                Singleton<SkillsManager>.Instance.Vortex.UpgradeSkill(1);
                break;

            case SkillUpgrade.Vortex_StrongGravity:
                Singleton<SkillsManager>.Instance.Vortex.UpgradeSkill(2);
                break;

            case SkillUpgrade.Vortex_CrushingPressure:
                Singleton<SkillsManager>.Instance.Vortex.UpgradeSkill(3);
                break;

            // The LigthtningStorm trio upgrades SkillsManager.Storm.
            case SkillUpgrade.LigthtningStorm_IntensifiedTempest:
                Singleton<SkillsManager>.Instance.Storm.UpgradeSkill(1);
                break;

            case SkillUpgrade.LigthtningStorm_Thunderstruck:
                Singleton<SkillsManager>.Instance.Storm.UpgradeSkill(2);
                break;

            case SkillUpgrade.LigthtningStorm_Overcharge:
                Singleton<SkillsManager>.Instance.Storm.UpgradeSkill(3);
                break;

            // StormStep has its own member, separate from Storm, even though both have an
            // Overcharge as slot 3.
            case SkillUpgrade.StormStep_Recharge:
                Singleton<SkillsManager>.Instance.StormStep.UpgradeSkill(1);
                break;

            case SkillUpgrade.StormStep_MasterOfLightning:
                Singleton<SkillsManager>.Instance.StormStep.UpgradeSkill(2);
                break;

            case SkillUpgrade.StormStep_Overcharge:
                Singleton<SkillsManager>.Instance.StormStep.UpgradeSkill(3);
                break;

            case SkillUpgrade.VampiricCurse_EnergyLeech:
                Singleton<SkillsManager>.Instance.VampiricCurse.UpgradeSkill(1);
                break;

            case SkillUpgrade.VampiricCurse_SystemShutdown:
                Singleton<SkillsManager>.Instance.VampiricCurse.UpgradeSkill(2);
                break;

            case SkillUpgrade.VampiricCurse_BloodThirst:
                Singleton<SkillsManager>.Instance.VampiricCurse.UpgradeSkill(3);
                break;

            case SkillUpgrade.BloodMist_BlindingDensity:
                Singleton<SkillsManager>.Instance.BloodMist.UpgradeSkill(1);
                break;

            case SkillUpgrade.BloodMist_BloodlettingTouch:
                Singleton<SkillsManager>.Instance.BloodMist.UpgradeSkill(2);
                break;

            case SkillUpgrade.BloodMist_SharpSurprise:
                Singleton<SkillsManager>.Instance.BloodMist.UpgradeSkill(3);
                break;

            // ChainDash is the last trio. A new skill needs three members after it and matching
            // cases here and in GetUpgradeLevel.
            case SkillUpgrade.ChainDash_MomentumReserve:
                Singleton<SkillsManager>.Instance.ChainDash.UpgradeSkill(1);
                break;

            case SkillUpgrade.ChainDash_Longstride:
                Singleton<SkillsManager>.Instance.ChainDash.UpgradeSkill(2);
                break;

            case SkillUpgrade.ChainDash_BloodBath:
                Singleton<SkillsManager>.Instance.ChainDash.UpgradeSkill(3);
                break;

            // Reached only by a value outside the 36 named members, such as an integer cast into
            // the enum. Nothing is upgraded, but Upgrade still refreshes the label and the skill
            // UI afterwards.
            default:
                Debug.LogError("Invalid skill upgrade");
                break;
        }
    }

    /// <summary>
    /// For example, a slot at level 2 produces the label "2/3".
    /// </summary>
    private void UpdateUpgradeLevelText()
    {
        // Must run first, because it refreshes the upgradeLevel field that the next line reads.
        GetUpgradeLevel();
        upgradeLevelText.text = upgradeLevel.ToString() + "/3";
    }

    /// <summary>
    /// Uses the same case list as ChooseUpgrade, but reads UpgradeOneLevel, UpgradeTwoLevel or
    /// UpgradeThreeLevel for slot 1, 2 or 3 instead of upgrading.
    /// </summary>
    private void GetUpgradeLevel()
    {
        switch (skillUpgrade)
        {
            // The Cyclone trio reads its levels from SwordSpin, the same skill ChooseUpgrade
            // upgrades.
            case SkillUpgrade.Cyclone_OneManArmy:
                upgradeLevel = Singleton<SkillsManager>.Instance.SwordSpin.UpgradeOneLevel;
                break;

            case SkillUpgrade.Cyclone_BeautifulDance:
                upgradeLevel = Singleton<SkillsManager>.Instance.SwordSpin.UpgradeTwoLevel;
                break;

            case SkillUpgrade.Cyclone_EmpoweredStrikes:
                upgradeLevel = Singleton<SkillsManager>.Instance.SwordSpin.UpgradeThreeLevel;
                break;

            // The Explosion trio reads from OrangeExplosion.
            case SkillUpgrade.Explosion_IgnitionBurst:
                upgradeLevel = Singleton<SkillsManager>.Instance.OrangeExplosion.UpgradeOneLevel;
                break;

            case SkillUpgrade.Explosion_LingeringFlames:
                upgradeLevel = Singleton<SkillsManager>.Instance.OrangeExplosion.UpgradeTwoLevel;
                break;

            case SkillUpgrade.Explosion_EchoBlast:
                upgradeLevel = Singleton<SkillsManager>.Instance.OrangeExplosion.UpgradeThreeLevel;
                break;

            case SkillUpgrade.FlameDash_MoltenGuard:
                upgradeLevel = Singleton<SkillsManager>.Instance.FlameDash.UpgradeOneLevel;
                break;

            case SkillUpgrade.FlameDash_InfernoTrail:
                upgradeLevel = Singleton<SkillsManager>.Instance.FlameDash.UpgradeTwoLevel;
                break;

            case SkillUpgrade.FlameDash_EndlessBurn:
                upgradeLevel = Singleton<SkillsManager>.Instance.FlameDash.UpgradeThreeLevel;
                break;

            case SkillUpgrade.Salvo_WidenedSpread:
                upgradeLevel = Singleton<SkillsManager>.Instance.Salvo.UpgradeOneLevel;
                break;

            case SkillUpgrade.Salvo_InfiniteQuiver:
                upgradeLevel = Singleton<SkillsManager>.Instance.Salvo.UpgradeTwoLevel;
                break;

            case SkillUpgrade.Salvo_ExhaustingVolley:
                upgradeLevel = Singleton<SkillsManager>.Instance.Salvo.UpgradeThreeLevel;
                break;

            case SkillUpgrade.Snipe_Precision:
                upgradeLevel = Singleton<SkillsManager>.Instance.Snipe.UpgradeOneLevel;
                break;

            case SkillUpgrade.Snipe_PiercingArrowhead:
                upgradeLevel = Singleton<SkillsManager>.Instance.Snipe.UpgradeTwoLevel;
                break;

            case SkillUpgrade.Snipe_DebilitatingShot:
                upgradeLevel = Singleton<SkillsManager>.Instance.Snipe.UpgradeThreeLevel;
                break;

            case SkillUpgrade.Trap_MuddyGround:
                upgradeLevel = Singleton<SkillsManager>.Instance.Trap.UpgradeOneLevel;
                break;

            case SkillUpgrade.Trap_ZoneOfControl:
                upgradeLevel = Singleton<SkillsManager>.Instance.Trap.UpgradeTwoLevel;
                break;

            case SkillUpgrade.Trap_GoodHunt:
                upgradeLevel = Singleton<SkillsManager>.Instance.Trap.UpgradeThreeLevel;
                break;

            case SkillUpgrade.Vortex_ExhaustingPull:
                upgradeLevel = Singleton<SkillsManager>.Instance.Vortex.UpgradeOneLevel;
                break;

            case SkillUpgrade.Vortex_StrongGravity:
                upgradeLevel = Singleton<SkillsManager>.Instance.Vortex.UpgradeTwoLevel;
                break;

            case SkillUpgrade.Vortex_CrushingPressure:
                upgradeLevel = Singleton<SkillsManager>.Instance.Vortex.UpgradeThreeLevel;
                break;

            // The LigthtningStorm trio reads from Storm.
            case SkillUpgrade.LigthtningStorm_IntensifiedTempest:
                upgradeLevel = Singleton<SkillsManager>.Instance.Storm.UpgradeOneLevel;
                break;

            case SkillUpgrade.LigthtningStorm_Thunderstruck:
                upgradeLevel = Singleton<SkillsManager>.Instance.Storm.UpgradeTwoLevel;
                break;

            case SkillUpgrade.LigthtningStorm_Overcharge:
                upgradeLevel = Singleton<SkillsManager>.Instance.Storm.UpgradeThreeLevel;
                break;

            case SkillUpgrade.StormStep_Recharge:
                upgradeLevel = Singleton<SkillsManager>.Instance.StormStep.UpgradeOneLevel;
                break;

            case SkillUpgrade.StormStep_MasterOfLightning:
                upgradeLevel = Singleton<SkillsManager>.Instance.StormStep.UpgradeTwoLevel;
                break;

            // StormStep_Overcharge reads StormStep, while LigthtningStorm_Overcharge above reads
            // Storm; the two share a suffix but not a skill.
            case SkillUpgrade.StormStep_Overcharge:
                upgradeLevel = Singleton<SkillsManager>.Instance.StormStep.UpgradeThreeLevel;
                break;

            case SkillUpgrade.VampiricCurse_EnergyLeech:
                upgradeLevel = Singleton<SkillsManager>.Instance.VampiricCurse.UpgradeOneLevel;
                break;

            case SkillUpgrade.VampiricCurse_SystemShutdown:
                upgradeLevel = Singleton<SkillsManager>.Instance.VampiricCurse.UpgradeTwoLevel;
                break;

            case SkillUpgrade.VampiricCurse_BloodThirst:
                upgradeLevel = Singleton<SkillsManager>.Instance.VampiricCurse.UpgradeThreeLevel;
                break;

            case SkillUpgrade.BloodMist_BlindingDensity:
                upgradeLevel = Singleton<SkillsManager>.Instance.BloodMist.UpgradeOneLevel;
                break;

            case SkillUpgrade.BloodMist_BloodlettingTouch:
                upgradeLevel = Singleton<SkillsManager>.Instance.BloodMist.UpgradeTwoLevel;
                break;

            case SkillUpgrade.BloodMist_SharpSurprise:
                upgradeLevel = Singleton<SkillsManager>.Instance.BloodMist.UpgradeThreeLevel;
                break;

            case SkillUpgrade.ChainDash_MomentumReserve:
                upgradeLevel = Singleton<SkillsManager>.Instance.ChainDash.UpgradeOneLevel;
                break;

            case SkillUpgrade.ChainDash_Longstride:
                upgradeLevel = Singleton<SkillsManager>.Instance.ChainDash.UpgradeTwoLevel;
                break;

            case SkillUpgrade.ChainDash_BloodBath:
                upgradeLevel = Singleton<SkillsManager>.Instance.ChainDash.UpgradeThreeLevel;
                break;

            // Leaves upgradeLevel unchanged, so after the error is logged the label repeats the
            // previous number, which is 0 before any read.
            default:
                Debug.LogError("Invalid skill upgrade");
                break;
        }
    }
}
