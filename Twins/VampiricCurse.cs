/*
 * Casts a curse sweep one unit ahead of the player on the J key, mirrored to the player's facing.
 * While chargeCount is above 0 it recasts through UseSkill with 0.5 s pauses, then destroys the
 * sweep 1.5 s later. Upgrade slots follow the current scene name on every frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class VampiricCurse : Skill
{
    protected override void Update()
    {
        base.Update();

        if (Input.GetKeyDown(KeyCode.J) && CanUseSkill())
            UseSkill();
    }

    public override void UseSkill()
    {
        base.UseSkill();
        StartCoroutine(Sweep());
    }

    /// <summary>
    /// T2 sets the base tier and T3 to T5 set upgrade two; other scenes log a warning every frame.
    /// </summary>
    protected override void UpdateUpgradeLevels()
    {
        sceneName = gameObject.scene.name;

        switch (sceneName)
        {
            case "T1SkillTreeScene":
                break;
            case "T2SkillTreeScene":
                SkillsManager.Instance.VampiricCurse.UpgradeSkill(1);
                break;
            case "T3SkillTreeScene":
                SkillsManager.Instance.VampiricCurse.UpgradeSkill(3);
                break;
            case "T4SkillTreeScene":
                SkillsManager.Instance.VampiricCurse.UpgradeSkill(3);
                break;
            case "T5SkillTreeScene":
                SkillsManager.Instance.VampiricCurse.UpgradeSkill(3);
                break;
            default:
                Debug.LogWarning("Unknown scene: " + sceneName);
                break;
        }
    }

    IEnumerator Sweep()
    {
        Vector3 startPosition = transform.position;
        startPosition.x += 1;
        Quaternion startRotation = transform.rotation;
        /// Note: If you had an offset, consider it here, based on the direction the player is facing ///
        if (transform.localScale.x < 0)
        {
            // A flipped player (negative x scale) moves the spawn from 1 right to 1 left.
            startPosition.x -= 2;
        }
        GameObject spell = Instantiate(Resources.Load("SpellSword/SwordArt/VampiricCurse", typeof(GameObject)), startPosition, startRotation) as GameObject;

        spell.transform.localScale = new Vector2(spell.transform.localScale.x * transform.localScale.x, spell.transform.localScale.y);
        if (chargeCount > 0)
        {
            // UseSkill restarts the cooldown and starts another Sweep; this method reads
            // chargeCount without changing it.
            UseSkill();
            yield return new WaitForSeconds(0.5f);
            if (chargeCount > 0)
            {
                UseSkill();
                yield return new WaitForSeconds(0.5f);
            }
        }
        yield return new WaitForSeconds(1.5f);
        Destroy(spell);
    }
}
