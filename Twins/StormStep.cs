/*
 * Strikes a dark lightning bolt on the O key at a random x within the player's BoxCollider2D, 15
 * units above, and removes it 1.5 s after the coroutine's last wait. A run recasts itself once
 * through UseSkill, so one key press gives two bolts 0.2 s apart.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class StormStep : Skill
{
    protected override void Update()
    {
        base.Update();

        if (Input.GetKeyDown(KeyCode.O) && CanUseSkill())
            UseSkill();
    }

    public override void UseSkill()
    {
        base.UseSkill();
        StartCoroutine(Lightning());
    }

    protected override void UpdateUpgradeLevels()
    {
        sceneName = gameObject.scene.name;

        switch (sceneName)
        {
            case "T1SkillTreeScene":
                break;
            case "T2SkillTreeScene":
                SkillsManager.Instance.StormStep.UpgradeSkill(1);
                break;
            case "T3SkillTreeScene":
                SkillsManager.Instance.StormStep.UpgradeSkill(3);
                break;
            case "T4SkillTreeScene":
                SkillsManager.Instance.StormStep.UpgradeSkill(3);
                break;
            case "T5SkillTreeScene":
                SkillsManager.Instance.StormStep.UpgradeSkill(3);
                break;
            default:
                Debug.LogWarning("Unknown scene: " + sceneName);
                break;
        }
    }

    IEnumerator Lightning()
    {
        Bounds bounds = transform.GetComponent<BoxCollider2D>().bounds;

        // Random.Range with floats can return either bound, so the bolt can land anywhere across
        // the collider's width.
        float randomPositionX = Random.Range(bounds.min.x, bounds.max.x);
        Vector2 spawnPos = new Vector2(randomPositionX, transform.position.y + 15f);
        Quaternion spawnRot = transform.rotation;
        GameObject lightning = Instantiate(Resources.Load("SpellStaff/StormStepSpellStaff/LightningDarkTrans", typeof(GameObject)), spawnPos, spawnRot) as GameObject;

        // Each run sets the charge to 1, and a recast spends it right after starting, so a recast
        // does not recast again and the chain ends.
        chargeCount = 1;
        yield return new WaitForSeconds(0.2f);
        if (chargeCount > 0)
        {
            // StartCoroutine runs the recast up to its first wait at once, so the recast spawns
            // and sets chargeCount to 1 before the decrement here brings it to 0. UseSkill also
            // restarts the cooldown from this moment.
            UseSkill();
            chargeCount--;
            yield return new WaitForSeconds(0.5f);
            if (chargeCount > 0)
            {
                UseSkill();
                chargeCount--;
                yield return new WaitForSeconds(0.5f);
            }
        }
        /// Note: Let the effect play out so you don't see them pop

        Destroy(lightning, 1.5f);
    }
}
