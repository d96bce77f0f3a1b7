using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class Flash : MonoBehaviour
{
    public float GetRestoreMaxTime()
    {
        return 0;
    }

    public IEnumerator FlashRoutine()
    {
        float currentFlashAmount = 0f;
        float restoreMaxTimer = 0f;

        // Waits restoreMaxTime seconds before the flash starts.
        while (restoreMaxTimer < restoreMaxTime)
        {
            restoreMaxTimer += Time.deltaTime;
            yield return null;
        }

        while (currentFlashAmount < maxFlashAmount)
        {
            // The ramp up is scaled by flashIntensity, but the ramp down is not. With basic 0.25,
            // intensity 2 and max 1, the ramp up takes 2 steps and the ramp down takes 4.
            currentFlashAmount += basicFlashAmount * flashIntensity;
            material.SetFloat("_FlashAmount", currentFlashAmount);
            yield return new WaitForSeconds(flashTime);
        }

        while (currentFlashAmount > 0)
        {
            // The last step can go below zero. For example, 1.0 with a basic of 0.3 ends at -0.2,
            // and that value is written.
            currentFlashAmount -= basicFlashAmount;
            material.SetFloat("_FlashAmount", currentFlashAmount);
            yield return new WaitForSeconds(flashTime);

        }
    }
}
