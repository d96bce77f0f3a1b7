/*
 * Deals a set damage amount to EnemyHealth targets that touch this object's trigger collider, but
 * only when the parent is not tagged NPC. Start disables the collider, so hits register only while
 * it is re-enabled; SetDamage sets the amount.
 */
using UnityEngine;
using UnityEngine.Serialization;

public class DamageSource : MonoBehaviour
{
    Collider2D _handle;
    private float _damage;

    void Start ()
    {
        _handle = GetComponent<Collider2D>();

        if (_handle != null)
        {
            _handle.enabled = false;
        }
        else
        {
            Debug.LogWarning($"Hey {transform.parent.name}, you gotta add a <Collider2D> component!");
        }
    }

    void OnTriggerEnter2D(Collider2D col)
    {
        if (!transform.parent.CompareTag("NPC")) // its the player
        {
            if(col.GetComponent<EnemyHealth>())
            {
                 col.GetComponent<EnemyHealth>().TakeDamage(transform, _damage, col, false, false);
            }
        }
    }

    public void SetDamage(float damage)
    {   
        _damage = damage;
    }
}
