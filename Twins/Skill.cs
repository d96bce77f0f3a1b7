/*
 * Base for every key-cast skill. Each frame, Update refreshes upgrade slots through the
 * overridable UpdateUpgradeLevels, writes the remaining cooldown to a UI text while it is
 * positive, and counts the timer down. Subclasses read a key, ask CanUseSkill, and call UseSkill,
 * whose base sets the timer to the full cooldown.
 */
using UnityEngine;
using TMPro;
using UnityEngine.SceneManagement;

public class Skill : MonoBehaviour
{
    /// <summary>
    /// Seconds put on the timer by each UseSkill; set in the Inspector.
    /// </summary>
    [SerializeField] protected float cooldown;
    /// <summary>
    /// UpgradeSkill sets each slot to 1, and SaveSystem stores the slots through the public getters
    /// below.
    /// </summary>
    protected int skillUpgradeLevel = 0;
    protected int upgradeOneLevel = 0;
    protected int upgradeTwoLevel = 0;
    protected int upgradeThreeLevel = 0;
    /// <summary>
    /// Starts at 0, so a skill is ready until UseSkill sets the cooldown and it counts down.
    /// </summary>
    protected float cooldownTimer = 0;
    protected string sceneName;
    public int SkillUpgradeLevel { get { return skillUpgradeLevel; } }
    public int UpgradeOneLevel { get { return upgradeOneLevel; } }
    public int UpgradeTwoLevel { get { return upgradeTwoLevel; } }
    public int UpgradeThreeLevel { get { return upgradeThreeLevel; } }
    /// <summary>
    /// Shared by the subclasses' coroutines, so concurrent runs on the same component read and
    /// change the same value.
    /// </summary>
    protected int chargeCount = 0;

    protected virtual void Update()
    {
        UpdateUpgradeLevels();
        if (cooldownTimer > 0)
        {
            UpdateCooldownText(gameObject.name);
        }

        // Keeps falling below 0 after the cooldown ends; CanUseSkill only needs it at or under 0.
        cooldownTimer -= Time.deltaTime;
    }

    public void UpdateCooldownText(string name)
    {
        // Looks up Skill, then Background, then the child named after this skill's GameObject; any
        // missing link leaves the text untouched. Update calls this only while the timer is
        // positive, so the last number written stays shown afterwards: 0.4 s left shows 0.
        GameObject skillObject = GameObject.Find("Skill");

        if (skillObject != null)
        {
            Transform background = skillObject.transform.Find("Background");

            if (background != null)
            {
                Transform nameTransform = background.Find(name);

                if (nameTransform != null)
                {
                    TMP_Text textComponent = nameTransform.GetComponent<TMP_Text>();

                    if (textComponent != null)
                    {
                        // Only the displayed text is rounded; the stored timer keeps its fraction.
                        textComponent.text = Mathf.RoundToInt(cooldownTimer).ToString();
                    }
                }
            }
        }
    }

    /// <summary>
    /// The key handlers call this before UseSkill.
    /// </summary>
    public virtual bool CanUseSkill()
    {
        return cooldownTimer <= 0f;
    }

    public void DecreaseCooldown(float time)
    {
        cooldownTimer -= time;
    }

    public void UpgradeSkill(int upgradeNumber)
    {
        // Sets a slot to 1 rather than adding, so repeated calls are harmless. 1 is the base tier,
        // 2 to 4 are upgrades one to three, 0 does nothing, and any other number logs an error.
        switch (upgradeNumber)
        {
            case 0:
                return;
            case 1:
                skillUpgradeLevel = 1;
                break;
            case 2:
                upgradeOneLevel = 1;
                break;
            case 3:
                upgradeTwoLevel = 1;
                break;
            case 4:
                upgradeThreeLevel = 1;
                break;
            default:
                Debug.LogError("Invalid upgrade number.");
                break;
        }
    }

    public void RefundSkillUpgrades()
    {
        skillUpgradeLevel = 0;
        upgradeOneLevel = 0;
        upgradeTwoLevel = 0;
        upgradeThreeLevel = 0;

        Debug.Log("Skill refunded");
    }

    protected virtual void UpdateUpgradeLevels()
    {

    }

    public virtual void UseSkill()
    {
        cooldownTimer = cooldown;
    }
}
