/*
 * Drops a random number of pickups at this object's position, picking each one by a roll weighted
 * toward gold, then stamina, then health.
 */
using UnityEngine;

public class PickupSpawner : MonoBehaviour
{

    #region Serialized Fields
    [SerializeField] private GameObject goldCoin;
    [SerializeField] private GameObject healthHeart;
    [SerializeField] private GameObject staminaGlobe;
    [SerializeField] private int randomRangeMin; 
    [SerializeField] private int randomRangeMax; 
    #endregion 


    public void DropItems()
    {
        // Integer Random.Range excludes its max, so the +1 makes randomRangeMax reachable; min 0
        // and max 2 give 0, 1 or 2 items, and a roll of zero drops nothing.
        int randomNum = Random.Range(randomRangeMin, randomRangeMax + 1);

        if (randomNum > 0)
            PickRandomItems(randomNum);
    }

    private void PickRandomItems(int numberOfItems)
    {
        for (int i = 0; i < numberOfItems; i++)
        {
            // Integer Random.Range(1, 10) yields 1 to 9, so gold has 6 in 9 odds, stamina 2 in 9
            // and health 1 in 9.
            int chance = Random.Range(1, 10);
            if(chance == 1 || chance == 2 || chance == 3 || chance == 4 || chance == 5 || chance == 6)
            {
                Instantiate(goldCoin, transform.position, Quaternion.identity);
                continue;   
            }
            if (chance == 7 || chance == 8)
            {
                Instantiate(staminaGlobe, transform.position, Quaternion.identity);
                continue;
            }
            if (chance == 9)
            {
                Instantiate(healthHeart, transform.position, Quaternion.identity);
                continue;
            }
            else
                return;
        }
    }
}
