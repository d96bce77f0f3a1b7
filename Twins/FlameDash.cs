using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FlameDash : Skill
{
    /// <summary>
    /// Which key fires depends on facing: R when flipped, E when not.
    /// </summary>
    protected override void Update()
    {
        base.Update();

        if (Input.GetKeyDown(KeyCode.R) && transform.GetComponent<PlayerMovement>().flipped == true && CanUseSkill())
            UseSkill();
        else if (Input.GetKeyDown(KeyCode.E) && transform.GetComponent<PlayerMovement>().flipped == false && CanUseSkill())
            UseSkill();
    }

    public override void UseSkill()
    {
        base.UseSkill();
        StartCoroutine(Flame());
    }

    protected override void UpdateUpgradeLevels()
    {
        sceneName = gameObject.scene.name;

        switch (sceneName)
        {
            case "T1SkillTreeScene":
                break;
            case "T2SkillTreeScene":
                SkillsManager.Instance.FlameDash.UpgradeSkill(1);
                break;
            case "T3SkillTreeScene":
                SkillsManager.Instance.FlameDash.UpgradeSkill(3);
                break;
            case "T4SkillTreeScene":
                SkillsManager.Instance.FlameDash.UpgradeSkill(3);
                break;
            case "T5SkillTreeScene":
                SkillsManager.Instance.FlameDash.UpgradeSkill(3);
                break;
            default:
                Debug.LogWarning("Unknown scene: " + sceneName);
                break;
        }
    }

    /// <summary>
    /// Spawns a flame 2 units ahead 0.5 s after the key press.
    /// </summary>
    IEnumerator Flame()
    {
        // The increment happens before the wait, so a second press within 0.5 s makes the count 2
        // when the first coroutine checks it.
        chargeCount++;
        yield return new WaitForSeconds(0.5f);

        Vector2 startPosition = transform.position;
        startPosition.x += 2f; // Setting it to 2 because the base of the sprite is 1 unit long, so 1 + 1 = 2, get the units from last digit of the Pixels Per Unit divide
        Quaternion startRotation = transform.rotation;
        if (transform.localScale.x < 0)
        {
            startPosition.x -= 4f; // 2 x 2
        }
        GameObject spell = Instantiate(Resources.Load("SpellStaff/SpellStaffSkill", typeof(GameObject)), startPosition, startRotation) as GameObject;
        spell.transform.localScale = new Vector2(spell.transform.localScale.x * transform.localScale.x, spell.transform.localScale.y);
        yield return new WaitForSeconds(0.25f);

        chargeCount--;

        // With upgrade one, a pending second charge is spent on one automatic follow-up cast.
        if (upgradeOneLevel >= 1 && chargeCount == 1)
        {
            chargeCount--;
            UseSkill();
        }

        yield return new WaitForSeconds(1f); // Wait for the skill to finish its animated burning
    }
}
