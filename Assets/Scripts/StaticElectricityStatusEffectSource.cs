/*
 * Applies the static electricity effect with the set damage to each EnemyHealth collider that
 * enters; a damage of zero or less applies nothing.
 */
using UnityEngine;

public class StaticElectricityStatusEffectSource : MonoBehaviour
{
    [SerializeField] private float damage;

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.GetComponent<EnemyHealth>() && damage > 0)
        {
            other.GetComponent<EnemyHealth>().StaticElectricityStatusEffect(damage);
        }
    }

    public void SetDamage(float newDamage) {damage = newDamage;}
}
