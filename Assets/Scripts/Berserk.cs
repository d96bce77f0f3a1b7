/*
 * Berserk is a timed passive buff on the four weapon infos. When used, it boosts damage and move
 * speed on all four, waits for the duration, then writes the saved values back. The restore
 * happens inside one coroutine, so each activation keeps its own copy of the earlier values.
 * Cooldown is handled by the shared Skill logic.
 */
using System.Collections;
using System.Collections.Generic;
using Unity.Profiling;
using UnityEngine;

public class Berserk : Skill
{
    [SerializeField] private WeaponInfo swordWeaponInfo;
    [SerializeField] private WeaponInfo bowWeaponInfo;
    [SerializeField] private WeaponInfo staffWeaponInfo;
    [SerializeField] private WeaponInfo daggersWeaponInfo;
    [SerializeField] private Material berserkMaterial;
    [SerializeField] private float duration = 5f;

    /// <summary>
    /// Passes "Passive" so the cooldown number shows whatever weapon is held.
    /// </summary>
    protected override void Update()
    {
        base.Update();
        UpdateCooldownText("Passive");
    }

    public override void UseSkill()
    {
        base.UseSkill();
        StartCoroutine(ActivateBerserk());      
    }

    /// <summary>
    /// Example: damage 10 becomes 12 (×1.2) and move speed 4 becomes 5.5 (+1.5) for the whole
    /// duration, then returns to 10 and 4.
    /// </summary>
    private IEnumerator ActivateBerserk()
    {
        // The message is shown only when no info text is already running, so it is skipped rather
        // than queued.
        if (!Singleton<InfoText>.Instance.IsCoroutineRunning) StartCoroutine(Singleton<InfoText>.Instance.InfoTextRoutine("You are in BERSERK mode!"));

        // These values are captured before any change so they can be written back after the wait.
        // They line up with weaponInfos by list position.
        List<float> originalDamageValues = new List<float>
        {
            swordWeaponInfo.weaponDamage,
            bowWeaponInfo.weaponDamage,
            staffWeaponInfo.weaponDamage,
            daggersWeaponInfo.weaponDamage,
        };

        List<float> originalMoveSpeedValues = new List<float>
        {
            swordWeaponInfo.playerMoveSpeed,
            bowWeaponInfo.playerMoveSpeed,
            staffWeaponInfo.playerMoveSpeed,
            daggersWeaponInfo.playerMoveSpeed,
        };

        List<WeaponInfo> weaponInfos = new List<WeaponInfo>
        {
            swordWeaponInfo,
            bowWeaponInfo,
            staffWeaponInfo,
            daggersWeaponInfo,
        };

         // AddModifier is paired with RemoveModifier in the restore loop below, one call per
         // weapon each way.
         foreach (WeaponInfo weaponInfo in weaponInfos)
        {
            weaponInfo.AddModifier();
            weaponInfo.weaponDamage = weaponInfo.weaponDamage * 1.2f;
            weaponInfo.playerMoveSpeed = weaponInfo.playerMoveSpeed + 1.5f;
        }

        yield return new WaitForSeconds(duration);

        // Clears the player's berserk flag when the buff ends, before the weapon values are
        // restored.
        Singleton<PlayerHealth>.Instance.InBerserk = false;

        foreach (WeaponInfo w in weaponInfos)
        {
            // IndexOf finds each info's position in weaponInfos, which is the same position its
            // saved values have in the two lists above.
            w.weaponDamage = originalDamageValues[weaponInfos.IndexOf(w)];
            w.playerMoveSpeed = originalMoveSpeedValues[weaponInfos.IndexOf(w)];
            w.RemoveModifier();
        }
        
    }
}
