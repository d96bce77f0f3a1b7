/*
 * Base class for every skill. It covers cooldown or charge gating, the cooldown label, and three
 * upgrade tracks capped at 3 each. Callers go through CanUseSkill, which checks the gate, calls
 * the overridden UseSkill and starts the cooldown. UpgradeSkill and RefundSkillUpgrades change the
 * levels and then call UpdateUpgradeLevels, so subclasses can copy them into their own fields.
 * cooldownTimer counts down every frame, including while the game is in town.
 */
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Skill : MonoBehaviour
{
    [SerializeField] private TMP_Text cooldownText;
    [SerializeField] protected float cooldown;
    [SerializeField] private bool hasCharges;
    [SerializeField] private bool hasDuration;
    [SerializeField] private bool isPassive;

    /// <summary>
    /// Running total of upgrades bought across all three tracks, at most 9. RefundSkillUpgrades
    /// uses it as the number of points to give back.
    /// </summary>
    protected int skillUpgradeLevel;
    protected int upgradeOneLevel;
    public int SkillUpgradeLevel { get => skillUpgradeLevel;}
    public int UpgradeOneLevel { get => upgradeOneLevel;}
    protected int upgradeTwoLevel;
    public int UpgradeTwoLevel { get => upgradeTwoLevel;}
    protected int upgradeThreeLevel;
    public int UpgradeThreeLevel { get => upgradeThreeLevel;}
    /// <summary>
    /// Never clamped by Update, so it keeps going further below zero while idle. Any value below
    /// zero means the skill is ready.
    /// </summary>
    protected float cooldownTimer;
    protected string sceneName;

    protected int chargeCount;

    /// <summary>
    /// Subclasses that override Update must call this base version, or the timer stops and the
    /// scene name goes stale.
    /// </summary>
    protected virtual void Update()
    {
        sceneName = SceneManager.GetActiveScene().name;
        cooldownTimer -= Time.deltaTime;
    }

    /// <summary>
    /// Passing "Passive" updates the label no matter which weapon is held. Any other name updates
    /// it only while the current weapon's object name matches. Example: 2.4 seconds left shows "2",
    /// and 0 or less shows nothing.
    /// </summary>
    public void UpdateCooldownText(string name)
    {
        if (cooldownText == null) return;
        // In the Town scene the label always reads "X", whatever the timer says.
        if (sceneName == "Town") {cooldownText.text = "X"; return;}
        if (Singleton<PlayerHealth>.Instance == null) return;
        if (Singleton<PlayerHealth>.Instance.IsDead) return;

        if (name != "Passive")
        {
            if (Singleton<ActiveWeapon>.Instance != null) if (Singleton<ActiveWeapon>.Instance.CurrentActiveWeapon != null) if (Singleton<ActiveWeapon>.Instance.CurrentActiveWeapon.name == name)
            {
                if (cooldownTimer <= 0)
                {
                    cooldownText.text = "";                
                    return;
                }

                cooldownText.text = (Mathf.RoundToInt(cooldownTimer)).ToString();
                return;
            }
        }

        else
        {
            if (name == "Passive")
            {
                if (cooldownTimer <= 0)
                {
                    cooldownText.text = "";
                    return;
                }

                cooldownText.text = (Mathf.RoundToInt(cooldownTimer)).ToString();
            }
        }
    }

    /// <summary>
    /// Skills with charges spend one charge per use and never look at the cooldown. Other skills
    /// need cooldownTimer strictly below zero, then reset it to the full cooldown after UseSkill
    /// returns.
    /// </summary>
    public virtual bool CanUseSkill()
    {
        if (!Singleton<PlayerController>.Instance.SkillsEnabled)
        {
            if (!Singleton<InfoText>.Instance.IsCoroutineRunning) StartCoroutine(Singleton<InfoText>.Instance.InfoTextRoutine("You are in skill!"));
            return false;
        }

        if (hasCharges)
        {
            if (chargeCount > 0)
            {
                chargeCount--;
                UseSkill();
                return true;
            }

            else
            {
                Debug.Log("No Dash Charges!");
                if (!Singleton<InfoText>.Instance.IsCoroutineRunning) StartCoroutine(Singleton<InfoText>.Instance.InfoTextRoutine("No Dash Charges!"));
                return false;
            }
        }

        else
        {
            // A timer of exactly 0 (for example after DecreaseCooldown clamps it) does not yet
            // count as ready. The next Update subtracts deltaTime and makes it negative.
            if (cooldownTimer < 0)
            {
                // Set before UseSkill so the override can clear it when it is done.
                if (hasDuration) Singleton<PlayerController>.Instance.InSkill = true;
                UseSkill();
                cooldownTimer = cooldown;
                return true;
            }

            else
            {
                // Passive skills fail without a message.
                if (!isPassive)
                {
                    Debug.Log("Skill on Cooldown!");
                    if (!Singleton<InfoText>.Instance.IsCoroutineRunning) StartCoroutine(Singleton<InfoText>.Instance.InfoTextRoutine("Skill on Cooldown!"));
                }
                return false;
            }
        }
    }

    /// <summary>
    /// Does nothing while the skill is ready, and clamps at 0. Example: 0.3 left minus 0.5 gives 0.
    /// </summary>
    public void DecreaseCooldown(float time)
    {
        if (cooldownTimer > 0)
        {
            cooldownTimer -= time;
            if (cooldownTimer < 0)
            {
                cooldownTimer = 0f;
            }
        }
    }

    /// <summary>
    /// Each upgrade costs one point, up to level 3. At the cap no point is spent and the total is
    /// unchanged. Subclass levels are refreshed before the total goes up.
    /// </summary>
    public void UpgradeSkill(int upgradeNumber)
    {
        switch (upgradeNumber)
        {
            case 1:
                if (upgradeOneLevel < 3)
                {
                    upgradeOneLevel++;
                    Singleton<PlayerXPManager>.Instance.SpendSkillPoint();
                }
                else
                {
                    MaxLevelInfoText();
                    return;
                }
                break;
            case 2:
                if (upgradeTwoLevel < 3)
                {
                    upgradeTwoLevel++;
                    Singleton<PlayerXPManager>.Instance.SpendSkillPoint();
                }
                else
                {
                    MaxLevelInfoText();
                    return;
                }
                break;
            case 3:
                if (upgradeThreeLevel < 3)
                {
                    upgradeThreeLevel++;
                    Singleton<PlayerXPManager>.Instance.SpendSkillPoint();
                }
                else
                {
                    MaxLevelInfoText();
                    return;
                }
                break;
        }

        UpdateUpgradeLevels();
        skillUpgradeLevel++;
    }

    private void MaxLevelInfoText()
    {
        if (!Singleton<InfoText>.Instance.IsCoroutineRunning) StartCoroutine(Singleton<InfoText>.Instance.InfoTextRoutine("Upgrade is at max level!"));
    }

    /// <summary>
    /// Points are returned before the counters are zeroed, because the amount comes from
    /// skillUpgradeLevel.
    /// </summary>
    public void RefundSkillUpgrades()
    {
        Singleton<PlayerXPManager>.Instance.AddSkillPoints(skillUpgradeLevel);
        Singleton<PlayerXPManager>.Instance.UpdateSkillPointAmountText();
        if (!Singleton<InfoText>.Instance.IsCoroutineRunning) StartCoroutine(Singleton<InfoText>.Instance.InfoTextRoutine("Skill points refunded!"));
        skillUpgradeLevel = 0;
        upgradeOneLevel = 0;
        upgradeTwoLevel = 0;
        upgradeThreeLevel = 0;
        UpdateUpgradeLevels();
    }

    /// <summary>
    /// Hook for subclasses to copy upgradeOne/Two/ThreeLevel into their own fields. The base
    /// version does nothing.
    /// </summary>
    protected virtual void UpdateUpgradeLevels()
    {
    }

    public virtual void UseSkill()
    {
        // this is where the skill will be used
    }
}
