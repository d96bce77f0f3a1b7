/*
 * Records which enemies one lightning object has already hit; the hash set ignores repeat
 * registrations.
 */
using System.Collections.Generic;
using UnityEngine;

public class Lightning : MonoBehaviour
{
    private HashSet<GameObject> hitEnemies = new HashSet<GameObject>();

    public bool HasHitEnemy(GameObject enemy)
    {
        return hitEnemies.Contains(enemy);
    }

    public void RegisterHitEnemy(GameObject enemy)
    {
        hitEnemies.Add(enemy);
    }
}
