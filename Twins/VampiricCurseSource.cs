/*
 * Holds a life-leech percentage of 50 and a cursed-damage percentage of 100 by default. Each has
 * its own setter, and inspector values replace these defaults.
 */
using UnityEngine;

public class VampiricCurseSource : MonoBehaviour
{
    [SerializeField] private float lifeLeechPercentage = 50f;

    [SerializeField] private float cursedDamagePercentage = 100f;

    public void SetCursedDamagePercentage(float newDamagePercentage)
    {
        cursedDamagePercentage = newDamagePercentage;
    }

    public void SetCursedLifeLeechPercentage(float newLifeLeechPercentage)
    {
        lifeLeechPercentage = newLifeLeechPercentage;
    }
}
