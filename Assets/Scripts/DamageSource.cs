using UnityEngine;

public class DamageSource : MonoBehaviour
{
    [SerializeField] private bool isSkill = false;
    [SerializeField] private float skillDamagePercentage = 0f;
    [SerializeField] private float nonSkillDamage = 0f;

    private float damageAmount;

    private void OnValidate()
    {
        if (!isSkill)
        {
            skillDamagePercentage = 0f;
        }
        else
        {
            nonSkillDamage = 0f;
        }
    }
    private void OnEnable()
    {
        // The player's weapon colliders live the whole run and are switched on for each swing,
        // so their damage is worked out again from the weapon held each time.
        if (!isSkill) Start();
    }
    private void Start()
    {
        // A skill's damage is fixed here from the weapon equipped at spawn. The current weapon
        // must implement IWeapon.
        var weapon = Singleton<ActiveWeapon>.Instance.CurrentActiveWeapon;
        if (isSkill)
        {
            float weaponDamage = (Singleton<ActiveWeapon>.Instance.CurrentActiveWeapon as IWeapon).GetWeaponInfo().weaponDamage;
            // Example: weapon damage 20 at 150 percent gives 30.
            damageAmount = (weaponDamage / 100f) * skillDamagePercentage;
            Debug.Log("Skill Damage: " + damageAmount.ToString());
        }
        else
        {
            // nonSkillDamage is a flat bonus, so 20 plus 5 gives 25.
            damageAmount = (weapon as IWeapon).GetWeaponInfo().weaponDamage + nonSkillDamage;
        }
    }
    private void OnTriggerEnter2D(Collider2D other)
    {
        EnemyHealth enemyHealth = other.gameObject.GetComponent<EnemyHealth>();
        Destructible destructible = other.gameObject.GetComponent<Destructible>();
        if (enemyHealth && name == "SnipeArrow(Clone)")
        {
            // Knockback is raised to 15 for this hit only and then restored. The return means
            // these arrows never break destructibles.
            float originalKnockbackThrust = enemyHealth.knockBackThrust;
            enemyHealth.knockBackThrust = 15f;
            enemyHealth.TakeDamage(damageAmount, true);
            enemyHealth.knockBackThrust = originalKnockbackThrust;
            return;
        }
        else
        {
            enemyHealth?.TakeDamage(damageAmount, true);
        }
        destructible?.DestroyDestructibleObject(other.gameObject);
    }
    /// <summary>
    /// Replaces the computed damage for later hits.
    /// </summary>
    public void SetDamage(float damage)
    {
        damageAmount = damage;
    }
}
