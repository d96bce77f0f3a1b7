using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class BloodMist : Skill
{
    protected override void Update()
    {
        base.Update();

        if (Input.GetKeyDown(KeyCode.I) && CanUseSkill())
            UseSkill();
    }

    public override void UseSkill()
    {
        base.UseSkill();
        StartCoroutine(ExtendSword());
        PlaySkillAudio("SkillSound", 0);
    }

    /// <summary>
    /// Skill.Update calls this every frame. Because UpgradeSkill sets a slot to 1 rather than
    /// adding, repeating it changes nothing: T2 sets the base tier, T3 to T5 set upgrade two, and
    /// other scenes log a warning each frame.
    /// </summary>
    protected override void UpdateUpgradeLevels()
    {
        sceneName = gameObject.scene.name;

        switch (sceneName)
        {
            case "T1SkillTreeScene":
                break;
            case "T2SkillTreeScene":
                SkillsManager.Instance.BloodMist.UpgradeSkill(1);
                break;
            case "T3SkillTreeScene":
                SkillsManager.Instance.BloodMist.UpgradeSkill(3);
                break;
            case "T4SkillTreeScene":
                SkillsManager.Instance.BloodMist.UpgradeSkill(3);
                break;
            case "T5SkillTreeScene":
                SkillsManager.Instance.BloodMist.UpgradeSkill(3);
                break;
            default:
                Debug.LogWarning("Unknown scene: " + sceneName);
                break;
        }
    }

    IEnumerator ExtendSword()
    {
        Vector3 bloodMistPosition = transform.position + new Vector3(0.2f, 0, 0);
        GameObject bloodMist = Instantiate(Resources.Load("SpellSword/SwordArt/BloodMist", typeof(GameObject)), bloodMistPosition, Quaternion.identity) as GameObject;
        bloodMist.SetActive(true);
        // Each recast goes through UseSkill, which restarts the cooldown and starts another
        // ExtendSword. This method reads chargeCount but never changes it.
        if (chargeCount > 0)
        {
            UseSkill();
            yield return new WaitForSeconds(0.5f);
            if (chargeCount > 0)
            {
                UseSkill();
                yield return new WaitForSeconds(0.5f);
            }
        }
        yield return new WaitForSeconds(1.5f);
        Destroy(bloodMist);
    }
}
