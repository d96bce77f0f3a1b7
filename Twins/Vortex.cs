/*
 * Casts a tornado on U when the base Skill allows it: UseSkill runs the base logic, then a
 * coroutine spawns the prefab beside the player, mirrored to the side they face. The skill-tree
 * scene name sets the upgrade level, and upgrade one changes the tornado's freeze time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Vortex : Skill
{
    /// <summary>
    /// Serialized from the Inspector but not read by the code shown.
    /// </summary>
    [SerializeField] public float duration;
    /// <summary>
    /// Fires on U.
    /// </summary>
    protected override void Update()
    {
        base.Update();
        if (Input.GetKeyDown(KeyCode.U) && CanUseSkill())
            UseSkill();
    }

    public override void UseSkill()
    {
        base.UseSkill();
        StartCoroutine(TornadoSpawn());
    }

    protected override void UpdateUpgradeLevels()
    {
        sceneName = gameObject.scene.name;

        // T1 leaves the levels unchanged, T2 passes 1 and T3 to T5 all pass 3 to the manager's
        // Vortex; any other scene only logs a warning.
        switch (sceneName)
        {
            case "T1SkillTreeScene":
                break;
            case "T2SkillTreeScene":
                SkillsManager.Instance.Vortex.UpgradeSkill(1);
                break;
            case "T3SkillTreeScene":
                SkillsManager.Instance.Vortex.UpgradeSkill(3);
                break;
            case "T4SkillTreeScene":
                SkillsManager.Instance.Vortex.UpgradeSkill(3);
                break;
            case "T5SkillTreeScene":
                SkillsManager.Instance.Vortex.UpgradeSkill(3);
                break;
            default:
                Debug.LogWarning("Unknown scene: " + sceneName);
                break;
        }
    }

    /// <summary>
    /// Spawns the tornado 1.5 units to the right (subtracting -1.5 adds 1.5), or 1.5 units to the
    /// left when flipped.
    /// </summary>
    IEnumerator TornadoSpawn()
    {
        Vector2 startPosition = transform.position;
        startPosition.x -= -1.5f;
        Quaternion startRotation = transform.rotation;
        if (transform.localScale.x < 0)
        {
            startPosition.x -= 3f;
        }
        GameObject spell = Instantiate(Resources.Load("SpellStaff/VortexSpellStaff/Tornado", typeof(GameObject)), startPosition, startRotation) as GameObject;
        // Multiplying by the player's x scale mirrors the tornado when facing left; for example, a
        // prefab scale of 2 with a player scale of -1 becomes -2.
        spell.transform.localScale = new Vector2(spell.transform.localScale.x * transform.localScale.x, spell.transform.localScale.y);
        TornadoController tornado = spell.GetComponent<TornadoController>();
        if (upgradeOneLevel >= 1)
        {
            // Upgrade one sets the tornado's freeze time to 3 s.
            tornado.freezeTime = 3.0f;
        }
        // Nothing follows this wait, so this coroutine never destroys the tornado.
        yield return new WaitForSeconds(0.2f);
    }
}
