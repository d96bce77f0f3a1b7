/*
 * Casts two scythe stands on the K key, the second 0.1 s after the first and further along the
 * facing direction. The caster itself is not moved; only prefabs are spawned. chargeCount is
 * cleared 0.2 s after the second spawn, and upgrade slots follow the current scene name on every
 * frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ChainDash : Skill
{
    protected override void Update()
    {
        base.Update();

        if (Input.GetKeyDown(KeyCode.K) && CanUseSkill())
            UseSkill();
    }

    public override void UseSkill()
    {
        base.UseSkill();
        StartCoroutine(ScytheSpellBowStand());
    }

    /// <summary>
    /// Upgrades go through SkillsManager.Instance, which holds the ChainDash found on the manager's
    /// own GameObject. T2 sets the base tier and T3 to T5 set upgrade two.
    /// </summary>
    protected override void UpdateUpgradeLevels()
    {
        sceneName = gameObject.scene.name;

        switch (sceneName)
        {
            case "T1SkillTreeScene":
                break;
            case "T2SkillTreeScene":
                SkillsManager.Instance.ChainDash.UpgradeSkill(1);
                break;
            case "T3SkillTreeScene":
                SkillsManager.Instance.ChainDash.UpgradeSkill(3);
                break;
            case "T4SkillTreeScene":
                SkillsManager.Instance.ChainDash.UpgradeSkill(3);
                break;
            case "T5SkillTreeScene":
                SkillsManager.Instance.ChainDash.UpgradeSkill(3);
                break;
            default:
                Debug.LogWarning("Unknown scene: " + sceneName);
                break;
        }
    }

    IEnumerator ScytheSpellBowStand()
    {
        Vector2 startPosition = transform.position;
        startPosition.y += 2.5f;
        // Subtracting -2 moves the first spawn 2 units to the right of the player.
        startPosition.x -= -2;
        Quaternion startRotation = transform.rotation;
        if (transform.localScale.x < 0)
        {
            startPosition.x += 4.5f;
        }
        GameObject spell = Instantiate(Resources.Load("SpellBow/ScytheSpellBowStand", typeof(GameObject)), startPosition, startRotation) as GameObject;

        yield return new WaitForSeconds(0.1f);

        // Adds localScale.x × 2 to x, so a scale of 1 moves the second stand 2 right and a scale
        // of -1 moves it 2 left.
        startPosition = startPosition + new Vector2(transform.localScale.x * 2, 0);

        spell = Instantiate(Resources.Load("SpellBow/ScytheSpellBowStand", typeof(GameObject)), startPosition, startRotation) as GameObject;

        // Only the second stand has its x scale multiplied by the player's, so only it is mirrored
        // to the facing.
        spell.transform.localScale = new Vector2(spell.transform.localScale.x * transform.localScale.x, spell.transform.localScale.y);
        yield return new WaitForSeconds(0.2f);
        chargeCount = 0;
    }
}
