/*
 * Contract for enemies: attack, and take a weak status for a duration.
 */
using UnityEngine;

public interface IEnemy
{
    void Attack();
    void ApplyWeakStatus(float duration);
}
