/*
 * A single shared holder of the player's death, berserk and god mode flags. Only InBerserk can be
 * set from outside; IsDead and GodModeOn change only within this class, and all three start false.
 */
using UnityEngine;

public class PlayerHealth : Singleton<PlayerHealth>
{
    public bool IsDead { get; private set; } = false;
    public bool InBerserk { get; set; } = false;
    public bool GodModeOn { get; private set; } = false;

    protected override void Awake()
    {
        this.OnDontDestroyOnceAwake();
        base.Awake();
    }

    public void PlayerLifeLeech(float healAmount)
    {
    }

    public void HealPlayer(float healAmount)
    {
    }

    public void TakeDamage(float damageAmount, bool withKnockBack, Transform hitTransform)
    {
    }

    public void DeflectDamage(EnemyHealth enemyHealth, float damageToPlayer)
    {
    }

    public void GodMode(bool active)
    {
    }
}
