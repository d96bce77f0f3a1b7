/*
 * Fires a three-arrow volley on the Q key, one StandardArrow every 0.25 s from just behind the
 * player. Each arrow is given the bow sound, the caster's transform, and upgrade-based lifesteal
 * and speed before Init launches it.
 */
using System.Collections;
using UnityEngine;

public partial class Salvo : Skill
{
    protected override void Update()
    {
        base.Update();

        if (Input.GetKeyDown(KeyCode.Q) && CanUseSkill())
            UseSkill();
    }

    public override void UseSkill()
    {
        base.UseSkill();
        StartCoroutine(FireArrows());
        PlaySkillAudio("SkillSound", 0);
    }

    IEnumerator FireArrows()
    {
        // Sets the shared count to 3 rather than adding to it, so a cast started while another
        // volley runs refills the count that both loops draw from.
        chargeCount = 3;
        while (chargeCount > 0)
        {
            // Spawns 0.5 behind and 0.5 above the player; a flipped player (negative x scale)
            // moves the point to the other side.
            Vector2 startPosition = new Vector2(transform.position.x - 0.5f, transform.position.y + 0.5f);
            Quaternion startRotation = transform.rotation;
            if (transform.localScale.x < 0)
            {
                startPosition = new Vector2(transform.position.x + 0.5f, transform.position.y + 0.5f);
            }
            GameObject arrow = Instantiate(Resources.Load("StandardArrow", typeof(GameObject)), startPosition, startRotation) as GameObject;
            ArrowController arrowController = arrow.GetComponent<ArrowController>();
            arrowController.arrow = Resources.Load<AudioClip>("Audio/Others/Bow/ArrowSound");
            arrowController.playSound = true;
            arrowController.char_transform = gameObject.transform;
            if (upgradeTwoLevel >= 1)
            {
                // At level 1 this gives 12 lifesteal.
                arrowController.lifestealAmount = 12 * upgradeTwoLevel;
            }
            if (upgradeOneLevel >= 1)
            {
                // Upgrade one raises the arrow speed from 16 to 18.
                arrowController.projectileSpeed = 18;
            }
            else
            {
                arrowController.projectileSpeed = 16;
            }
            // The direction is (localScale.x, 0), so the arrow flies the way the player faces.
            arrowController.Init(new Vector2(transform.localScale.x, 0), gameObject);
            arrow.transform.localScale = new Vector2(arrow.transform.localScale.x * transform.localScale.x, arrow.transform.localScale.y);
            chargeCount--;
            yield return new WaitForSeconds(0.25f);
        }
    }

    /// <summary>
    /// Uses the same scene mapping as the other skills: T2 sets the base tier, T3 to T5 set upgrade
    /// two.
    /// </summary>
    protected override void UpdateUpgradeLevels()
    {
        sceneName = gameObject.scene.name;

        switch (sceneName)
        {
            case "T1SkillTreeScene":
                break;
            case "T2SkillTreeScene":
                SkillsManager.Instance.Salvo.UpgradeSkill(1);
                break;
            case "T3SkillTreeScene":
                SkillsManager.Instance.Salvo.UpgradeSkill(3);
                break;
            case "T4SkillTreeScene":
                SkillsManager.Instance.Salvo.UpgradeSkill(3);
                break;
            case "T5SkillTreeScene":
                SkillsManager.Instance.Salvo.UpgradeSkill(3);
                break;
            default:
                Debug.LogWarning("Unknown scene: " + sceneName);
                break;
        }
    }
}
