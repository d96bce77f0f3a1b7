/*
 * Wipes the upgrades of the three skills tied to one weapon and resets the skill-tree labels for
 * that weapon. The weapon type is set per component, so each weapon's refund button gets its own
 * instance. After the skills return their points, the label texts are rewritten to show zero
 * levels. Each label's maximum follows the caps in Skill: 3 per upgrade, 9 per skill, 27 per
 * weapon.
 */
using TMPro;
using UnityEngine;

public class RefundSkillPoints : MonoBehaviour
{
    public enum WeaponType { Sword, Bow, Staff, Daggers }
    [SerializeField] private WeaponType weaponType;
    [SerializeField] private TMP_Text weaponSkillsLevelText;
    [SerializeField] private TMP_Text[] upgradeLevelTexts;
    [SerializeField] private TMP_Text[] levelTexts;

    public void Refund()
    {
        // Each case refunds exactly three skills, read from the SkillsManager singleton. The
        // caller has to run after SkillsManager.Start has filled these references.
        switch (weaponType)
        {
            case WeaponType.Sword:
                Singleton<SkillsManager>.Instance.SwordSpin.RefundSkillUpgrades();
                Singleton<SkillsManager>.Instance.OrangeExplosion.RefundSkillUpgrades();
                Singleton<SkillsManager>.Instance.FlameDash.RefundSkillUpgrades();
                break;
            case WeaponType.Bow:
                Singleton<SkillsManager>.Instance.Salvo.RefundSkillUpgrades();
                Singleton<SkillsManager>.Instance.Snipe.RefundSkillUpgrades();
                Singleton<SkillsManager>.Instance.Trap.RefundSkillUpgrades();
                break;
            case WeaponType.Staff:
                Singleton<SkillsManager>.Instance.Vortex.RefundSkillUpgrades();
                Singleton<SkillsManager>.Instance.Storm.RefundSkillUpgrades();
                Singleton<SkillsManager>.Instance.StormStep.RefundSkillUpgrades();
                break;
            case WeaponType.Daggers:
                Singleton<SkillsManager>.Instance.VampiricCurse.RefundSkillUpgrades();
                Singleton<SkillsManager>.Instance.BloodMist.RefundSkillUpgrades();
                Singleton<SkillsManager>.Instance.ChainDash.RefundSkillUpgrades();
                break;
        }
        
        // Finds the label by object name on every call. The count shown is read after the refunds,
        // so it already includes the returned points.
        TMP_Text textTMP = GameObject.Find("SPAmountText").GetComponent<TMP_Text>();
        int amount = Singleton<PlayerXPManager>.Instance.SkillPoints;
        textTMP.text = amount.ToString();

        foreach (TMP_Text upgradeText in upgradeLevelTexts)
        {
            // 9 is one skill's maximum: three upgrades, each capped at 3.
            upgradeText.text = "0/9";
        }

        foreach (TMP_Text levelText in levelTexts)
        {
            levelText.text = "0/3";
        }

        // 27 is three skills at 9 each.
        weaponSkillsLevelText.text = "0/27";
    }
}
