/*
 * A single shared instance holds the player's status flags. Those with private setters (skill
 * tree, stun, facing, dash, key binds tab) change only inside this class, while any caller can set
 * InSkill, InCombat, SkillsEnabled and ShopOpened. Every flag starts false, InSkill and InCombat
 * through the bool default.
 */
using UnityEngine;
using UnityEngine.Rendering.Universal;

public class PlayerController : Singleton<PlayerController>
{
    public bool IsSkillTreeOpened {get; private set;} = false;
    public bool IsStunned {get; private set;} = false;
    public bool FacingLeft {get; private set;} = false;
    public bool IsDashing {get; private set;} = false;
    public bool KeyBindsTabOpened {get; private set;} = false;
    public bool InSkill { get; set;}
    public bool InCombat { get; set;}
    public bool SkillsEnabled { get; set; } = false; // This one is for Q, E, F
    public bool ShopOpened { get; set; } = false;

    /// <summary>
    /// Runs OnDontDestroyOnceAwake, then base Awake, which sets Instance or destroys a later copy.
    /// </summary>
    protected override void Awake()
    {
        this.OnDontDestroyOnceAwake();
        base.Awake();
    }

    public Transform GetWeaponCollider()
    {
        return null;
    }

    public Transform GetDaggersCollider()
    {
        return null;
    }

    public Transform GetSlashAnimSpawnPoint()
    {
        return null;
    }

    public void OpenSkillTree()
    {

    }

    public void CloseSkillTree()
    {

    }

    public void DisableDashing()
    {

    }

    public void EnableDashing()
    {

    }

    public void StunPlayer (float duration)
    {

    }

    public void StopPlayerForDuration(float duration)
    {

    }

    public void ResetMana()
    {

    }
}
