/*
 * On each cast, turns three upgrade levels into a cooldown decrease, a damage percentage and a
 * life leech percentage, then spawns the curse prefab at the player and hands it those values.
 * UpdateUpgradeLevels copies the base class's upgradeOneLevel, upgradeTwoLevel and
 * upgradeThreeLevel into the three level fields. UseSkill then runs CheckForUpgradeLevels before
 * CurseNow, so the prefab gets values built from the levels held at cast time. Any level outside 0
 * to 3 gives zero for its value.
 */
using UnityEngine;

/// <summary>
/// Spawns a curse at the player's position whose source receives the damage, life leech and
/// cooldown-per-enemy values from the upgrade levels.
/// </summary>
public class VampiricCurse : Skill
{
    [SerializeField]
    private GameObject skillPrefab;
    [SerializeField]
    private int energyLeechLevel, systemChutdownLevel, bloodThirstLevel;

    private float cooldownDecrease;
    private float cursedDamagePercentage;
    private float cursedLifeLeechPercentage;

    protected override void Update() {
        base.Update();
        UpdateCooldownText("Daggers(Clone)");
    }

    public override void UseSkill()
    {
        base.UseSkill();
        // Values are re-read on every cast, so upgrades bought between casts apply at once.
        CheckForUpgradeLevels();
        CurseNow();
    }

    private void CurseNow() {
        // The prefab is spawned with no rotation. It needs both DecreaseCooldownPerEnemy and
        // VampiricCurseSource, because GetComponent returns null for a missing component and the
        // setter call that follows would then throw a NullReferenceException.
        GameObject skill = Instantiate(skillPrefab, PlayerController.Instance.transform.position, Quaternion.identity);
        // Each path adds a fixed step per level; level 3 of each gives 1 cooldown decrease, 15
        // percent damage and 15 percent leech.
        skill.GetComponent<DecreaseCooldownPerEnemy>().SetCooldownDecreaseAmount(cooldownDecrease);
        skill.GetComponent<VampiricCurseSource>().SetCursedDamagePercentage(cursedDamagePercentage);
        skill.GetComponent<VampiricCurseSource>().SetCursedLifeLeechPercentage(cursedLifeLeechPercentage);
    }

    private void CheckForUpgradeLevels() {
        // Maps the level to a value in steps of 0.33. Level 2 gives 0.66 and level 3 gives 1,
        // while a level of 4 or -1 hits the default case and gives 0, not the level 3 value.
        switch (energyLeechLevel) {
            case 0:
                cooldownDecrease = 0f;
                break;
            case 1:
                cooldownDecrease = 0.33f;
                break;
            case 2: 
                cooldownDecrease = 0.66f;
                break;
            case 3:
                cooldownDecrease = 1f;
                break;
            default:
                cooldownDecrease = 0f;
                break;
        }

        // The same mapping for damage, in steps of 5: level 1 gives 5, level 3 gives 15, and
        // anything else outside 0 to 3 gives 0.
        switch (systemChutdownLevel) {
            case 0:
                cursedDamagePercentage = 0f;
                break;
            case 1:
                cursedDamagePercentage = 5f;
                break;
            case 2: 
                cursedDamagePercentage = 10f;
                break;
            case 3:
                cursedDamagePercentage = 15f;
                break;
            default:
                cursedDamagePercentage = 0f;
                break;
        }

        switch (bloodThirstLevel) {
            case 0:
                cursedLifeLeechPercentage = 0f;
                break;
            case 1:
                cursedLifeLeechPercentage = 5f;
                break;
            case 2: 
                cursedLifeLeechPercentage = 10f;
                break;
            case 3:
                cursedLifeLeechPercentage = 15f;
                break;
            default:
                cursedLifeLeechPercentage = 0f;
                break;
        }
    }

    protected override void UpdateUpgradeLevels()
    {
        base.UpdateUpgradeLevels();
        // Upgrade one feeds the cooldown decrease, upgrade two the cursed damage, and upgrade
        // three the life leech.
        energyLeechLevel = upgradeOneLevel;
        systemChutdownLevel = upgradeTwoLevel;
        bloodThirstLevel = upgradeThreeLevel;
    }
}
