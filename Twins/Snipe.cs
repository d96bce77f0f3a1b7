/*
 * Fires one StandardArrow on the F key from just behind the player. The arrow is given the bow
 * sound, the caster's transform, and upgrade-based lifesteal and speed, then launched in the
 * facing direction by Init. chargeCount is 1 for the shot and drops back to 0 right after launch.
 */
using System.Collections;
using UnityEngine;

public partial class Snipe : Skill
{
    protected override void Update()
    {
        base.Update();

        if (Input.GetKeyDown(KeyCode.F) && CanUseSkill())
            UseSkill();
    }

    public override void UseSkill()
    {
        base.UseSkill();
        StartCoroutine(Charge());
        PlaySkillAudio("SkillSound", 0);
    }

    IEnumerator Charge()
    {
        chargeCount = 1;
        Vector2 startPosition = new Vector2(transform.position.x - 0.5f, transform.position.y + 0.5f);
        Quaternion startRotation = transform.rotation;
        if (transform.localScale.x < 0)
        {
            // A flipped player (negative x scale) moves the spawn point from 0.5 left to 0.5
            // right.
            startPosition = new Vector2(transform.position.x + 0.5f, transform.position.y + 0.5f);
        }

        GameObject arrow = Instantiate(Resources.Load("StandardArrow", typeof(GameObject)), startPosition, startRotation) as GameObject;
        ArrowController arrowController = arrow.GetComponent<ArrowController>();
        arrowController.arrow = Resources.Load<AudioClip>("Audio/Others/Bow/ArrowSound");
        arrowController.playSound = true;
        arrowController.char_transform = gameObject.transform;
        if (upgradeTwoLevel >= 1)
        {
            // Level 1 gives 12 lifesteal, the same amount as Salvo.
            arrowController.lifestealAmount = 12 * upgradeTwoLevel;
        }
        if (upgradeOneLevel >= 1)
        {
            // Upgrade one raises the speed from 20 to 24, faster than Salvo's 16 or 18.
            arrowController.projectileSpeed = 24;
        }
        else
        {
            arrowController.projectileSpeed = 20;
        }
        arrowController.Init(new Vector2(transform.localScale.x, 0), gameObject);
        // Mirrors the arrow sprite to match the player's facing.
        arrow.transform.localScale = new Vector2(arrow.transform.localScale.x * transform.localScale.x, arrow.transform.localScale.y);
        chargeCount--;
        yield return new WaitForSeconds(0.25f);
    }

    /// <summary>
    /// Uses the same scene mapping as the other skills: T2 sets the base tier, T3 to T5 set upgrade
    /// two, and anything else logs a warning.
    /// </summary>
    protected override void UpdateUpgradeLevels()
    {
        sceneName = gameObject.scene.name;

        switch (sceneName)
        {
            case "T1SkillTreeScene":
                break;
            case "T2SkillTreeScene":
                SkillsManager.Instance.Snipe.UpgradeSkill(1);
                break;
            case "T3SkillTreeScene":
                SkillsManager.Instance.Snipe.UpgradeSkill(3);
                break;
            case "T4SkillTreeScene":
                SkillsManager.Instance.Snipe.UpgradeSkill(3);
                break;
            case "T5SkillTreeScene":
                SkillsManager.Instance.Snipe.UpgradeSkill(3);
                break;
            default:
                Debug.LogWarning("Unknown scene: " + sceneName);
                break;
        }
    }
}
