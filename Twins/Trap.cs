/*
 * Places a sting trap beside the player on the W key, plays a sting sound on the caster's own
 * AudioSource, and removes the trap after 10 s. Upgrade slots follow the current scene name on
 * every frame.
 */
using System.Collections;
using UnityEngine;

public partial class Trap : Skill
{
    [SerializeField] public float duration;
    protected override void Update()
    {
        base.Update();

        if (Input.GetKeyDown(KeyCode.W) && CanUseSkill())
            UseSkill();
    }

    public override void UseSkill()
    {
        base.UseSkill();
        StartCoroutine(TrapSpell());
        PlaySkillAudio("SkillSound", 0);
    }

    IEnumerator TrapSpell()
    {
        Vector2 startPosition = transform.position;
        // Subtracting -1 moves the trap one unit to the right; when the player is flipped, the -2
        // below puts it one unit to the left.
        startPosition.x -= -1f;
        if (transform.localScale.x < 0)
        {
            startPosition.x -= 2f;
        }
        GameObject spell = Instantiate(Resources.Load("SpellBow/Trap/Trap", typeof(GameObject)), startPosition, Quaternion.identity) as GameObject;

        // Replaces the clip and pitch of the AudioSource on the caster, so this GameObject needs
        // one.
        AudioSource audioSource = gameObject.GetComponent<AudioSource>();
        audioSource.clip = Resources.Load<AudioClip>("Audio/SkillBow/Trap/Trap/StingTrap");
        audioSource.pitch = Random.Range(1.0f, 1.2f); // adds a bit of variety to sfx

        audioSource.Play();

        TrapController trap = spell.GetComponent<TrapController>();
        // Damage is set to 10 only when upgradeOneLevel is 2 or more; otherwise the prefab's
        // TrapController value stays.
        if (upgradeOneLevel >= 2)
        {
            trap.damage = 10.0f;
        }
        // A delayed Destroy schedules the removal, so the trap lasts 10 s even though the
        // coroutine ends 0.2 s later.
        Destroy(spell, 10);
        yield return new WaitForSeconds(0.2f);
    }

    /// <summary>
    /// T2 sets the base tier and T3 to T5 set upgrade two.
    /// </summary>
    protected override void UpdateUpgradeLevels()
    {
        sceneName = gameObject.scene.name;

        switch (sceneName)
        {
            case "T1SkillTreeScene":
                break;
            case "T2SkillTreeScene":
                SkillsManager.Instance.Trap.UpgradeSkill(1);
                break;
            case "T3SkillTreeScene":
                SkillsManager.Instance.Trap.UpgradeSkill(3);
                break;
            case "T4SkillTreeScene":
                SkillsManager.Instance.Trap.UpgradeSkill(3);
                break;
            case "T5SkillTreeScene":
                SkillsManager.Instance.Trap.UpgradeSkill(3);
                break;
            default:
                Debug.LogWarning("Unknown scene: " + sceneName);
                break;
        }
    }
}
