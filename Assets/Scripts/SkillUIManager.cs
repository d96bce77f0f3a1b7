/*
 * Singleton that rewrites the skill screen every frame from PlayerXPManager and SkillsManager. It
 * shows the free skill points, a per-weapon total of three skill levels out of 27, and each of
 * twelve skill levels out of 9. Text slots are positional, so inspector order decides which value
 * goes into which text; null entries and slots past the array's end are skipped. ForceUIUpdate
 * runs the same refresh on demand.
 */
using UnityEngine;
using TMPro;

public class SkillUIManager : Singleton<SkillUIManager>
{
    [SerializeField] private TMP_Text[] weaponSkillsLevelTexts; // Texts for sums of skills for each weapon
    [SerializeField] private TMP_Text[] individualSkillLevelTexts; // 12 Texts for individual skill levels
    [SerializeField] private TMP_Text skillPointsText; // Text for skill points

    /// <summary>
    /// Name of the scene object used as a fallback when the points text is not assigned in the
    /// inspector.
    /// </summary>
    private const string SKILLPOINT_AMOUNT_TEXT = "SPAmountText";

    protected override void Awake()
    {
        base.Awake();

        // Find skill points text if not assigned
        if (skillPointsText == null)
        {
            // The null-conditional leaves skillPointsText null when no object has that name, and
            // the refresh then skips the points text.
            skillPointsText = GameObject.Find(SKILLPOINT_AMOUNT_TEXT)?.GetComponent<TMP_Text>();
        }

    }

    /// <summary>
    /// Refreshing every frame means the texts follow any change in skill levels or points without a
    /// notification from those managers.
    /// </summary>
    private void Update()
    {
        UpdateAllSkillTexts();
    }

    private void UpdateAllSkillTexts()
    {
        // Update skill points
        if (skillPointsText != null)
        {
            skillPointsText.text = Singleton<PlayerXPManager>.Instance.SkillPoints.ToString();
        }

        // Update weapon skill level texts
        UpdateWeaponSkillLevelTexts();

        // Update individual skill level texts
        UpdateIndividualSkillLevelTexts();
    }

    private void UpdateWeaponSkillLevelTexts()
    {
        // Weapon slots are fixed: 0 sword, 1 bow, 2 staff, 3 daggers. A shorter array simply skips
        // the later weapons.
        if (weaponSkillsLevelTexts.Length == 0) return;

        // Sword Weapon
        int swordTotal = Singleton<SkillsManager>.Instance.SwordSpin.SkillUpgradeLevel +
                         Singleton<SkillsManager>.Instance.OrangeExplosion.SkillUpgradeLevel +
                         Singleton<SkillsManager>.Instance.FlameDash.SkillUpgradeLevel;
        // Example: SwordSpin 3, OrangeExplosion 2 and FlameDash 0 show 5/27; 27 equals three
        // skills each shown out of 9.
        if (weaponSkillsLevelTexts[0] != null)
        {
            weaponSkillsLevelTexts[0].text = $"{swordTotal}/27";
        }

        // Bow Weapon
        if (weaponSkillsLevelTexts.Length > 1)
        {
            int bowTotal = Singleton<SkillsManager>.Instance.Salvo.SkillUpgradeLevel +
                           Singleton<SkillsManager>.Instance.Snipe.SkillUpgradeLevel +
                           Singleton<SkillsManager>.Instance.Trap.SkillUpgradeLevel;
            if (weaponSkillsLevelTexts[1] != null)
            {
                weaponSkillsLevelTexts[1].text = $"{bowTotal}/27";
            }
        }

        // Staff Weapon
        if (weaponSkillsLevelTexts.Length > 2)
        {
            int staffTotal = Singleton<SkillsManager>.Instance.Vortex.SkillUpgradeLevel +
                               Singleton<SkillsManager>.Instance.Storm.SkillUpgradeLevel +
                               Singleton<SkillsManager>.Instance.StormStep.SkillUpgradeLevel;
            if (weaponSkillsLevelTexts[2] != null)
            {
                weaponSkillsLevelTexts[2].text = $"{staffTotal}/27";
            }
        }

        // Daggers Weapon
        if (weaponSkillsLevelTexts.Length > 3)
        {
            int daggersTotal = Singleton<SkillsManager>.Instance.VampiricCurse.SkillUpgradeLevel +
                           Singleton<SkillsManager>.Instance.BloodMist.SkillUpgradeLevel +
                           Singleton<SkillsManager>.Instance.ChainDash.SkillUpgradeLevel;
            if (weaponSkillsLevelTexts[3] != null)
            {
                weaponSkillsLevelTexts[3].text = $"{daggersTotal}/27";
            }
        }
    }

    private void UpdateIndividualSkillLevelTexts()
    {
        // Unlike the weapon array, this array is also guarded against being null.
        if (individualSkillLevelTexts == null || individualSkillLevelTexts.Length == 0) return;

        for (int i = 0; i < individualSkillLevelTexts.Length; i++)
        {
            if (individualSkillLevelTexts[i] != null)
            {
                // Index selects the skill: 0-2 sword, 3-5 bow, 6-8 staff, 9-11 daggers, in the
                // same order as the weapon totals; indexes from 12 on match no case and keep their
                // text.
                switch (i)
                {
                    // Sword Skills
                    case 0: individualSkillLevelTexts[i].text = $"{Singleton<SkillsManager>.Instance.SwordSpin.SkillUpgradeLevel}/9"; break;
                    case 1: individualSkillLevelTexts[i].text = $"{Singleton<SkillsManager>.Instance.OrangeExplosion.SkillUpgradeLevel}/9"; break;
                    case 2: individualSkillLevelTexts[i].text = $"{Singleton<SkillsManager>.Instance.FlameDash.SkillUpgradeLevel}/9"; break;

                    // Bow Skills
                    case 3: individualSkillLevelTexts[i].text = $"{Singleton<SkillsManager>.Instance.Salvo.SkillUpgradeLevel}/9"; break;
                    case 4: individualSkillLevelTexts[i].text = $"{Singleton<SkillsManager>.Instance.Snipe.SkillUpgradeLevel}/9"; break;
                    case 5: individualSkillLevelTexts[i].text = $"{Singleton<SkillsManager>.Instance.Trap.SkillUpgradeLevel}/9"; break;

                    // Staff Skills
                    case 6: individualSkillLevelTexts[i].text = $"{Singleton<SkillsManager>.Instance.Vortex.SkillUpgradeLevel}/9"; break;
                    case 7: individualSkillLevelTexts[i].text = $"{Singleton<SkillsManager>.Instance.Storm.SkillUpgradeLevel}/9"; break;
                    case 8: individualSkillLevelTexts[i].text = $"{Singleton<SkillsManager>.Instance.StormStep.SkillUpgradeLevel}/9"; break;

                    // Daggers Skills
                    case 9: individualSkillLevelTexts[i].text = $"{Singleton<SkillsManager>.Instance.VampiricCurse.SkillUpgradeLevel}/9"; break;
                    case 10: individualSkillLevelTexts[i].text = $"{Singleton<SkillsManager>.Instance.BloodMist.SkillUpgradeLevel}/9"; break;
                    case 11: individualSkillLevelTexts[i].text = $"{Singleton<SkillsManager>.Instance.ChainDash.SkillUpgradeLevel}/9"; break;
                }
            }
        }
    }

    // Manual update of all skill texts
    public void ForceUIUpdate()
    {
        // Same refresh that Update performs, for callers that need the texts correct before the
        // next frame.
        UpdateAllSkillTexts();
    }
}
