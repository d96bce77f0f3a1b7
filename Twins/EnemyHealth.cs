/*
 * Holds an enemy's armor, knockback thrust, mark and status flags, plus methods for damage, health
 * queries and timed status effects. EnemyAI's weak status calls ShowMarkForDuration with "Weak".
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public partial class EnemyHealth : MonoBehaviour
{
    /// <summary>
    /// Public so EnemyAI's weak status can halve it and, when the duration ends, double it back.
    /// </summary>
    [SerializeField] public float armor = 0;
    [SerializeField] public float knockBackThrust = 0;
    [SerializeField] private string mark = "";

    /// <summary>
    /// Read-write count of salvo arrow hits, backed by salvoArrowHits.
    /// </summary>
    public int SalvoArrowHits
    {
        get
        {
            return salvoArrowHits;
        }

        set
        {
            salvoArrowHits = value;
        }
    }

    /// <summary>
    /// Read-only; StaticElectricityStatusEffect takes the damage amount for this status.
    /// </summary>
    public bool HasStaticElectricity
    {
        get
        {
            return hasStaticElectricity;
        }
    }


    /// <summary>
    /// Read-write, so callers can both check and set the cursed state.
    /// </summary>
    public bool IsCursed
    {
        get
        {
            return isCursed;
        }

        set
        {
            isCursed = value;
        }

    }

    public void TakeDamage(float damage, bool withKnockBack)
    {

    }

    public float GetCurrentHealth()
    {
        return 0;
    }

    public float GetStartingHealth()
    {
        return 0;
    }
    /// <summary>
    /// EnemyAI passes "Weak" with the weak duration.
    /// </summary>
    public void ShowMarkForDuration(string markName, float duration)
    {

    }

    public void BurningStatusEffect(float burnDuration, float damageAmount, float damageFrequency)
    {

    }

    public void BleedingStatusEffect(float bleedDuration, float damageAmount, float damageFrequency)
    {

    }

    public void SlowStatusEffect(float duration)
    {

    }



    public void StaticElectricityStatusEffect(float damageAmount)
    {

    }


    public void SetCursedDamagePercentage(float newDamagePercentage)
    {

    }

    public void SetCursedLifeLeechPercentage(float newLifeLeechPercentage)
    {

    }

    private void DieAfterSeconds(float seconds)
    {

    }

    private void Die()
    {

    }
}
