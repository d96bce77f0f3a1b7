using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Records the objects a single bolt has already hit, so each is counted only once.
/// </summary>
public class Lightning : MonoBehaviour
{
    // Lista para almacenar los enemigos que ya han sido golpeados por este rayo
    private List<GameObject> hitEnemies = new List<GameObject>();

    // Método para comprobar si el rayo ha golpeado un enemigo
    public bool HasHitEnemy(GameObject enemy)
    {
        // Linear search, which is fine for the few hits one bolt collects.
        return hitEnemies.Contains(enemy);
    }

    // Método para registrar que el rayo ha golpeado un enemigo
    public void RegisterHitEnemy(GameObject enemy)
    {
        hitEnemies.Add(enemy);
    }
}
