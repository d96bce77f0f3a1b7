/*
 * GrapeProjectile spawns this at the landing point and passes Initialize the thrower's EnemyHealth
 * and Grape.
 */
using UnityEngine;

public class GrapeSplatter : MonoBehaviour
{
    public void Initialize(EnemyHealth enemy, Grape grape)
    {
    }
}
