/*
 * Shortens one skill's cooldown each time this trigger touches a collider with an EnemyAI
 * component. The serialized SkillType picks which component on the SkillsManager singleton
 * receives the reduction, and the component is fetched again on every hit. The amount comes from
 * the inspector or from SetCooldownDecreaseAmount.
 */
using UnityEngine;

public class DecreaseCooldownPerEnemy : MonoBehaviour
{
    [SerializeField] private float cooldownDecreaseAmount = 0.5f;
    [SerializeField] private SkillType skillType;
    private Skill skill;

    /// <summary>
    /// Unity serializes this enum by its int value, so inserting or reordering entries changes
    /// which skill existing inspector settings select.
    /// </summary>
    public enum SkillType
    {
        Cyclone,
        Explosion,
        FlameDash,
        Salvo,
        Snipe,
        Trap,
        Vortex,
        LightningStorm,
        StormStep,
        VampiricCurse,
        ChainDash,
        BloodMist
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        // Each enemy collider that enters counts once. Three entering at the default 0.5 give
        // three calls, for 1.5 in total.
        if (other.GetComponent<EnemyAI>())
        {
            CheckSelectedSkill();
            skill.DecreaseCooldown(cooldownDecreaseAmount);
        }
    }

    /// <summary>
    /// Replaces the inspector value for all later hits.
    /// </summary>
    public void SetCooldownDecreaseAmount(float amount)
    {
        cooldownDecreaseAmount = amount;
    }

    private void CheckSelectedSkill()
    {
        switch (skillType)
        {
            case SkillType.Cyclone:
                skill = SkillsManager.Instance.GetComponent<SwordSpin>();
                break;
            case SkillType.Explosion:
                skill = SkillsManager.Instance.GetComponent<OrangeExplosion>();
                break;
            case SkillType.FlameDash:
                skill = SkillsManager.Instance.GetComponent<FlameDash>();
                break;
            case SkillType.Salvo:
                skill = SkillsManager.Instance.GetComponent<Salvo>();
                break;
            case SkillType.Snipe:
                skill = SkillsManager.Instance.GetComponent<Snipe>();
                break;
            case SkillType.Trap:
                skill = SkillsManager.Instance.GetComponent<Trap>();
                break;
            case SkillType.Vortex:
                skill = SkillsManager.Instance.GetComponent<Vortex>();
                break;
            case SkillType.LightningStorm:
                // LightningStorm maps to the Storm component.
                skill = SkillsManager.Instance.GetComponent<Storm>();
                break;
            case SkillType.StormStep:
                skill = SkillsManager.Instance.GetComponent<StormStep>();
                break;
            case SkillType.VampiricCurse:
                skill = SkillsManager.Instance.GetComponent<VampiricCurse>();
                break;
            case SkillType.ChainDash:
                skill = SkillsManager.Instance.GetComponent<ChainDash>();
                break;
            case SkillType.BloodMist:
                skill = SkillsManager.Instance.GetComponent<BloodMist>();
                break;
        }
    }
}
